/*
 * Shows one gallery group entry: its icon, a highlight background unless the group is darkened,
 * and either a completed flag once the group award is got or a new flag. Clicks are passed to the
 * group object itself.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIGalleryGroupListItem : MonoBehaviour
{
    public GameObject groupIcon;
	public GameObject groupFrame;

    public GameObject chooseBg;
    public UISprite   newFlag;

	public UISprite	  completeFlag;

    private GUICardIcon uiIcon;
    private GUICardItemFrame uiIconFrame;

	private bool started = false;

    private CmdGallery.CardGalleryGroup item;

    public GUIGalleryGroupListItem()
    {
    }

    public void DataUpdate(object conf)
    {
        Start();
        item = conf as CmdGallery.CardGalleryGroup;
        // The frame is hidden on every update, whether or not there is data.
        uiIconFrame.SetActiveEx(false);
        if (item == null || item.Icon == null)
        {
            uiIcon.SetNullCard();
            chooseBg.SetActiveEx(false);
            completeFlag.SetActiveEx(false);
            newFlag.SetActiveEx(false);
        }
        else
        {
            uiIcon.SetAtlasAndSprite(item.Icon, false);
            // The background shows only when the Darken bit is clear in Status.
            bool active = (item.Status & DisplayIconStatus.Darken) == 0;
            chooseBg.SetActiveEx(active);
            if (item.GetAwardState() == DataCardGallery.CardGalleryAwardState.Got)
            {
                completeFlag.SetActiveEx(true);
                newFlag.SetActiveEx(false);
            }
            else
            {
                completeFlag.SetActiveEx(false);
				// The new flag shows when the group's got count equals its max count, or when
				// local new-state marks the group id as new.
				newFlag.SetActiveEx(item.GroupGotCount() == item.GroupMaxCount() || Bean<GameData>.Instance.local.newState.IsGalleryGroupNew(item.Conf.id));
            }
        }
    }

    void Start()
    {
        if (started) return;
        started = true;

        this.uiIcon = groupIcon.GetComponentEx<GUICardIcon>(ErrorBehaviour.LogError);
        this.uiIconFrame = groupFrame.GetComponentEx<GUICardItemFrame>(ErrorBehaviour.LogError);
    }

    protected void OnClick()
    {
        if (item != null)
        {
            item.OnClick();
        }
    }
}
