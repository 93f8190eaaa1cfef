/*
 * Sets up the main menu scene's UI. It tells the SceneMainMenu bean about Awake and destroy, finds
 * each child panel's component once from the assigned GameObjects, and then inits status, the 3D
 * render and content. It also gives show and hide helpers for the top status bar, the bottom
 * navigator and the overlays. Every public method calls Start first so the components are found
 * even when called before Unity's Start.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIMainMenu : MonoBehaviour
{
    /// <summary>
    /// Each HasComponent attribute names the component its GameObject must carry; the matching ui
    /// field below is filled from it in Start.
    /// </summary>
    [HasComponent( typeof( GUIMainNavigator ) )]
    public GameObject navigator;
    [HasComponent( typeof( GUIMainTip ) )]
    public GameObject tip;
    [HasComponent( typeof( GUIMainIconFly ) )]
    public GameObject icon_fly;
    [HasComponent( typeof( GUIItemShowFly ) )]
    public GameObject item_show_fly;
    [HasComponent( typeof( GUIMainTopStatus ) )]
    public GameObject status;
    [HasComponent( typeof( GUIMainContent ) )]
    public GameObject content;
    [HasComponent(typeof(GUIMainDialogs))]
    public GameObject dialogs;
    [HasComponent(typeof(GUIRender3DToTexture))]
    public GameObject render_3d_to_texture;
    public GameObject bg;

    /// <summary>
    /// Not saved by Unity; these are filled at runtime by Start.
    /// </summary>
    [System.NonSerialized]
    public GUIMainNavigator uiNavigator;
    [System.NonSerialized]
    public GUIMainTip uiTip;
    [System.NonSerialized]
    public GUIMainIconFly uiIconFly;
    [System.NonSerialized]
    public GUIItemShowFly uiItemShowFly;
    [System.NonSerialized]
    public GUIMainTopStatus uiStatus;
    [System.NonSerialized]
    public GUIMainContent uiContent;
    [System.NonSerialized]
    public GUIMainDialogs uiDialogs;
    [System.NonSerialized]
    public GUIRender3DToTexture uiRender3dToTexture;

    private bool started;

	private void Awake()
	{
        // The scene is told of this menu before Start fills the ui fields; Start is then run right
        // away so they are ready when Awake returns.
        Bean<SceneMainMenu>.Instance.OnSceneAwake(this);
        Start();
	}

    void OnDestroy()
    {
        Bean<SceneMainMenu>.Instance.OnDestroyScene();
    }

    private void Start ()
    {
        if( started )
        {
            return;
        }
        // Set before the lookups so a second call returns early instead of running the inits
        // twice.
        started = true;

        uiNavigator = navigator.GetComponentEx<GUIMainNavigator>( ErrorBehaviour.LogError );
        uiTip = tip.GetComponentEx<GUIMainTip>( ErrorBehaviour.LogError );
        uiIconFly = icon_fly.GetComponentEx<GUIMainIconFly>( ErrorBehaviour.LogError );
        uiItemShowFly = item_show_fly.GetComponentEx<GUIItemShowFly>(ErrorBehaviour.LogError);
        uiStatus = status.GetComponentEx<GUIMainTopStatus>( ErrorBehaviour.LogError );
        uiContent = content.GetComponentEx<GUIMainContent>( ErrorBehaviour.LogError );
        uiDialogs = dialogs.GetComponentEx<GUIMainDialogs>( ErrorBehaviour.LogError );
        uiRender3dToTexture = render_3d_to_texture.GetComponentEx<GUIRender3DToTexture>( ErrorBehaviour.LogError );

        // Only status is null-checked; a missing component elsewhere is logged by GetComponentEx
        // and the init calls below then use it as is.
        if (uiStatus != null)
        {
            uiStatus.Init(uiContent);
        }

        uiRender3dToTexture.Init();
        // Content is set up last and gets this menu, after every ui field is set.
        uiContent.Init( this );
    }


    /// <summary>
    /// The background is left as it is; only SetBackgroundVisible changes it.
    /// </summary>
    public void HideAllNoneBg()
    {
        Start();
        uiNavigator.Show(false, true);
        uiTip.InitHide();
        uiIconFly.InitHide();
        uiStatus.Show(false, true);
        uiContent.Hide();
    }

    public void SetBackgroundVisible(bool show)
    {
        bg.SetActiveEx(show);
    }

    public void SetTip(bool visible, string text = null)
    {
        Start();
        if (visible)
        {
            uiTip.ShowToast(text, -1f);
        }
        else
        {
            uiTip.HideToast();
        }
    }

    public void HideTopAndBottom()
    {
        Start();
        uiNavigator.Show(false, true);
        uiStatus.Show(false, true);
        // Tip, item fly and icon fly are hidden here, but ShowTopAndBottom brings back only the
        // navigator and status bar.
        uiTip.gameObject.SetActive(false);
        uiItemShowFly.gameObject.SetActiveEx(false);
        uiIconFly.gameObject.SetActiveEx(false);
    }

    public void ShowTopAndBottom()
    {
        Start();
        uiNavigator.Show(true, true);
        uiStatus.Show(true, true);
    }

    public void HideTop()
    {
        Start();
        uiStatus.Show(false, true);
        uiItemShowFly.gameObject.SetActiveEx(false);
        // As with HideTopAndBottom, ShowTop does not turn these overlays back on.
        uiTip.gameObject.SetActive(false);
        uiIconFly.gameObject.SetActiveEx(false);
    }

    public void ShowTop()
    {
        Start();
        uiStatus.Show(true, true);
    }
}
