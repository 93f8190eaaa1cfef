/*
 * Shows one buff icon. Init remembers the buff id and the current fight player, and the hover and
 * click handlers look the buff up again by that id in the player's live buff list, so the tip
 * shows current data. The tip is hidden when the buff is no longer in the list.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIBuff : MonoBehaviour
{
	public GameObject icon;
	GUICardIcon guiIcon;

	public int BuffId {get {return buffid;}}
	int buffid;
	DataFightPlayer player;

	void Awake ()
	{
		this.guiIcon = icon.GetComponentEx<GUICardIcon>();
	}

	public void Init (DataBuff buff)
	{
		// load icon
		if (this.guiIcon != null)
		{
			this.guiIcon.SetVisible (true);
			this.guiIcon.SetAtlasAndSprite (buff.Icon);
		}

		// record player to show info later
		this.player =  Bean<FightServer>.Instance.GetFightPlayer ();
		// Only the id is kept, not the DataBuff object, so later lookups read the player's list.
		this.buffid = buff.id;
	}

	/// <summary>
	/// Stopping the hover, or missing player data, hides the tip.
	/// </summary>
	protected void OnHoldHover (bool isHover)
	{
		if (isHover && this.player != null && this.player.buffList != null)
		{
			// If several buffs share the id, the first match is shown.
			var buff = player.buffList.Find(o => o.id == buffid);
			if (buff != null)
			{
				Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(buff), false, false, UIFollowTouchPosition.Direction.All);
			}
			else
			{
				Bean<UITipMan>.Instance.HideIconTip();
			}
		}
		else
		{
			Bean<UITipMan>.Instance.HideIconTip();
		}
	}

	protected void OnClick ()
	{
		if (this.player != null && this.player.buffList != null)
		{
			var buff = player.buffList.Find(o => o.id == buffid);
			if (buff != null)
			{
				Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(buff), true, false, UIFollowTouchPosition.Direction.All);
			}
			else
			{
				Bean<UITipMan>.Instance.HideIconTip();
			}
		}
		else
		{
			Bean<UITipMan>.Instance.HideIconTip();
		}
	}
}
