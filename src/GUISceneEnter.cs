/*
 * Unity view for the enter scene: it registers with the SceneEnter singleton on Awake and
 * unregisters on destroy. Each frame it copies the scene's message and progress into the label and
 * slider. It also hides its widgets on request and can load and show a server list window.
 */
using UnityEngine;
using System.Collections;
using Dravonix;
using Dravonix.Unity;

public class GUISceneEnter : MonoBehaviour {

public Collider clickCollider; 
public GameObject clickNotice;
public GameObject btnSwitchUser;
public GameObject logo;
public GameObject website;
public GameObject wukong;
public UISlider progress;
public UILabel textProgress;
public UILabel textVersion;
public GameObject root;
public GameObject splash;

private SceneEnter scene;

protected void Awake(){
	scene = Bean<SceneEnter>.Instance;
	scene.SetUi(this);
}

protected void OnDestroy()
{
	scene.ClearUi(this);
}

protected void Update()
{
	var message = scene.Message;
	// With no message both widgets are hidden. With MaxProgress 0 the message is plain text;
	// otherwise it is a format string filled with the current and max progress, such as 3 and 10.
	if (string.IsNullOrEmpty(message)) {
		textProgress.SetActiveEx(false);
		progress.SetActiveEx(false);
	}
	else {
		textProgress.SetActiveEx(true);
		if (scene.MaxProgress == 0) {
			textProgress.SetTextEx(message);
			progress.SetActiveEx(false);
		}
		else {
			textProgress.SetTextEx(string.Format(message, scene.CurrentProgress, scene.MaxProgress));
			progress.SetActiveEx(true);
            // The slider is divided into MaxProgress steps before the current step is set.
            progress.numberOfSteps = scene.MaxProgress;
			progress.SetSliderStepEx(scene.CurrentProgress);
		}
	}
}

public void HideAll()
{
	clickNotice.SetActiveEx(false);
	btnSwitchUser.SetActiveEx(false);
	progress.SetActiveEx(false);
	textProgress.SetActiveEx(false);
	textVersion.SetActiveEx(false);
	logo.SetActiveEx(false);
    splash.SetActiveEx(false);
}

public IEnumerator ChooseServerList(int lastid)
{
    // UI resources are marked for release and the server list bundle with its dependencies for
    // loading; LoadAndUnload is then called once after both marks.
    Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.UI);

    ///load new window
    var file = BundlePath.GetByName(AppConfig.bootui.server_list_ui);
    Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(file, ResourceMan.Reason.UI);
    Bean<ResourceMan>.Instance.LoadAndUnload();

    GameObject ui = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(file);
    // If the clone or its GUIServerList component is missing, the coroutine ends without showing
    // anything.
    if(ui == null){ yield break; }

	GameObjectUtil.SetParent(ui, transform, true);

	GUIServerList serverList = ui.GetComponent<GUIServerList>();
	if (serverList == null) {
		yield break;
	}

	yield return serverList.Show(lastid);
}

}
