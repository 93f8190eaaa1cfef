/*
 * Fills one list row from a TextListMenuItem and routes the row's button clicks and hold to that
 * item's callbacks. DataUpdate runs the one-time Start, which caches the icon components and hooks
 * the OK, cancel and hold inputs to private handlers. Those handlers call whichever delegates the
 * last item stored, so a reused row follows its newest data. Data of any other type leaves the row
 * unchanged.
 */
using System;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

// A generic temp class (wich means we should use the templated one) for list item UI.
public class GUITextListIconItem : UIListItem {
	public GameObject		backgroundRoot;
	public GameObject		contentRoot;
	public GameObject		icon;
	public GameObject		iconInfoBg;
	public UILabel			iconInfo;
	public UILabel			title;
	public GameObject		tip1;
	public GameObject		tip2;
	public GameObject		additionInfo;
	public GameObject		newIcon;
	public GameObject		attachmentIcon;
	public UILabel			attachmentLabel;
	public GameObject		mailAttachment;
    public GameObject       textInfo1;
    public GameObject       textInfo2;
	public Collider			btnOK;
	public Collider 		btnCancel;

	// Icon.
	private GUICardItemNormal uiIcon;
	private GUICardIcon uiMailAttachmentIcon;

	// Is it initialized ?
	private bool started;
	
	// Action of 'ok' button click.
	private Action onClickOK;
	
	// Action of 'cancel' button click.
	private Action onClickCancel;
	
	// Action of 'hold' button.
	private Func<bool> onHold;

	/// <summary>
	/// Raises the data update event.
	/// </summary>
	/// <param name='conf'>
	/// Data.
	/// </param>
	public override void DataUpdate(object conf)
	{
		Start();
		if (conf is TextListMenuItem) {
			UpdateAsMenuItem(conf as TextListMenuItem);
		}
	}

	private void UpdateAsMenuItem(TextListMenuItem item)
	{
		UIStatus.SetStatus(contentRoot, (int)item.layout, false);
		// A negative status falls back to the available state; zero or above is used directly as
		// the status index.
		UIStatus.SetStatus(backgroundRoot, (item.status >= 0) ? (int)item.status : (int)TextListMenuItem.Status.STATUS_AVAILIABLE, false);

		title.text	= item.Title;

		// Icon.
		if (item.Icon == null) {
			uiIcon.SetEmpty();
		} else {
			uiIcon.SetIcon(item.Icon);
		}
		// Mail rows put the first two tips in textInfo1 and textInfo2, other layouts in tip1 and
		// tip2. Each line is hidden when there are too few tips; for example, one tip shows the
		// first line and hides the second.
		if(item.layout != TextListMenuItem.Layout.LAYOUT_MAIL)
		{
			tip1.SetActiveEx(!(item.tips == null || item.tips.Length < 1));
			if(item.tips != null && item.tips.Length >= 1)
			{
				tip1.GetComponentInChildrenEx<UILabel>().SetTextEx(item.tips[0]);
			}

			tip2.SetActiveEx(!(item.tips == null || item.tips.Length < 2));
			if(item.tips != null && item.tips.Length >= 2)
	        {
				tip2.GetComponentInChildrenEx<UILabel>().SetTextEx(item.tips[1]);
	        }
        }
        else
        {
            textInfo1.SetActiveEx(!(item.tips == null || item.tips.Length < 1));
            if(item.tips != null && item.tips.Length >= 1)
            {
                textInfo1.GetComponentInChildrenEx<UILabel>().SetTextEx(item.tips[0]);
            }

            textInfo2.SetActiveEx(!(item.tips == null || item.tips.Length < 2));
            if(item.tips != null && item.tips.Length >= 2)
            {
                textInfo2.GetComponentInChildrenEx<UILabel>().SetTextEx(item.tips[1]);
            }
        }

		// Addition Info.
		additionInfo.SetActiveEx(item.AdditionInfo != null);
		if (item.AdditionInfo != null) {
			additionInfo.GetComponentInChildrenEx<UILabel>().SetTextEx(item.AdditionInfo);
		}

		// Buttons.
		onClickOK		= item.onClickOK;
		onClickCancel	= item.onClickCancel;
		// The callbacks are copied even when null, which clears any left over from a previous item
		// in this row.
		onHold			= item.onHold;

		// Icon.
		if (item.Icon != null) {
			// Without an icon the label keeps its earlier text, but the next two lines hide it and
			// its background.
			iconInfo.SetTextEx(item.Icon.BottomInfo);
		}
		iconInfo.gameObject.SetActiveEx((item.Icon != null) && (item.Icon.BottomInfo != null));
		iconInfoBg.SetActiveEx((item.Icon != null) && (item.Icon.BottomInfo != null));
		
		newIcon.SetActiveEx(!string.IsNullOrEmpty(item.NewInfo));

		// Mail Attachments.
		mailAttachment.SetActiveEx(!string.IsNullOrEmpty(item.MailAttachIcon));
		if ((item.MailAttachIcon != string.Empty) && (uiMailAttachmentIcon != null)) {
			uiMailAttachmentIcon.SetAtlasAndSprite(item.MailAttachIcon, false, null);
			attachmentLabel.SetActiveEx(false);
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		if (started) {
			return;
		}
		started		= true;
		uiIcon		= icon.GetComponentEx<GUICardItemNormal>();
		// attachmentIcon is optional; without it uiMailAttachmentIcon stays null and the
		// attachment sprite update is skipped.
		if (attachmentIcon != null) {
			uiMailAttachmentIcon = attachmentIcon.GetComponentEx<GUICardIcon>();
		}
		btnOK.OnClick(OnClickOK);
		btnCancel.OnClick(OnClickCancel);
		// Hold is hooked on the OK button only; btnCancel gets no hold.
		btnOK.OnHold(OnHold);
	}
	
	/// <summary>
	/// Raises the <c>OK</c> button click event.
	/// </summary>
	private void OnClickOK()
	{
		// Each handler does nothing until an item with that callback has been applied.
		if (onClickOK != null) {
			onClickOK();
		}
	}

	/// <summary>
	/// Raises the <c>CANCEL</c> button click event.
	/// </summary>
	private void OnClickCancel()
	{
		if (onClickCancel != null) {
			onClickCancel();
		}
	}

	/// <summary>
	/// Raises the hold event.
	/// </summary>
	private void OnHold()
	{
		if (onHold != null) {
			// The bool returned by onHold is discarded here.
			onHold();
		}
	}
}
