using UnityEngine;
using Dravonix;
using Dravonix.Unity;

// A generic temp class (wich means we should use the templated one) for list item UI.
public class GUITextListItem : UIListItem
{
	public UISprite bg_new;
	public UILabel label_event;
	public UILabel label_main;
	public UILabel label_new;
	public UILabel label_time;
	public GameObject icon;
	public UIStatus status;

	// Icon.
	private GUICardItemSimple uiIcon;
	private Collider btnCollider;

	// Is it initialized ?
	private bool started;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		if (started) {
			return;
		}
		started		= true;
		uiIcon		= icon.GetComponentEx<GUICardItemSimple>();
		btnCollider	= gameObject.GetComponentEx<Collider>();
	}
	
	/// <summary>
	/// Raises the data update event.
	/// </summary>
	/// <param name='conf'>
	/// Config.
	/// </param>
	public override void DataUpdate(object conf)
	{
		Start();
		if (conf is TextListMenuItem) {
			UpdateAsMenuItem(conf as TextListMenuItem);
		}
	}

	private void UpdateAsMenuItem(TextListMenuItem conf)
	{
		label_main.text		= conf.Title;
		label_event.text	= conf.EventInfo;
		label_time.text		= conf.TimeInfo;

		label_new.SetActiveEx(false);
		bg_new.SetActiveEx(!string.IsNullOrEmpty(conf.NewInfo));

		// Not every row prefab carries a collider.
		if (btnCollider != null) {
			btnCollider.SetButtonEnabledEx(conf.enabled);
		}

		// Status 0 hides the icon; rows with no icon, or one flagged Invisible, use it.
		if (conf.Icon == null || (conf.Icon.Status & DisplayIconStatus.Invisible) != 0) {
			status.CurrentStatus = 0;
		} else if (conf.Icon != null) {
			uiIcon.SetIcon(conf.Icon, true);
			status.CurrentStatus = 1;
		} else {
			status.CurrentStatus = 0;
		}

	}
}
