/*
 * Shows one gallery card or item as a display icon in a list. DataUpdate, SetIcon, SetEmpty and
 * DataClear all end in UpdateAsIcon. That method stores the icon, points ClickItem at the icon's
 * OnClick, and sets visibility, darkening and transparency from its Status bits. Clicks and holds
 * are forwarded to the stored icon.
 */
using UnityEngine;
using System;
using Dravonix;
using Dravonix.Unity;

public class GUIGalleryItemListItem : UIListItem
{
    public GameObject			itemIcon;
 
    [NonSerialized]
    public Action				ClickItem;

    private bool				started = false;

    private GUICardItemNormal	uiCard;

	private IDisplayIcon		displayItem;

    public void SetIcon(IDisplayIcon displayIcon)
    {
        Start();
        DataUpdate(displayIcon);
    }

    public void SetEmpty()
    {
        Start();
        SetIcon(null);
    }

    void Start()
    {
        if (started) return;
        started = true;

		uiCard = itemIcon.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError);
    }

    public override void DataUpdate(object data)
    {
        Start();
		// Any data that is not an IDisplayIcon, including null, clears the slot.
		if (data is IDisplayIcon)
		{
			UpdateAsIcon(data as Dravonix.Unity.IDisplayIcon);
		}
		else
		{
			UpdateAsIcon(null);
		}
    }

	public void OnHold()
	{
		Start();
		if (displayItem != null && displayItem.OnHold() && UICamera.currentTouch != null)
		{
			// Disable clicks until the touch-up event
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
		}
	}

	public void OnClick()
	{
		Start();
		if (displayItem != null)
		{
			displayItem.OnClick();
		}
	}

    public override void DataClear()
    {
        Start();
        UpdateAsIcon(null);
    }

    private void UpdateAsIcon(IDisplayIcon item)
    {
        if (item == null)
        {
            ClickItem = null;
        }
        else
        {
            ClickItem = item.OnClick;
        }

		displayItem = item;

		uiCard.SetIcon(item);
		// The card is hidden when there is no icon, no icon sprite, or the Invisible bit is set;
		// an empty slot is still darkened.
		uiCard.SetActiveEx(item != null && item.Icon != null && (item.Status & DisplayIconStatus.Invisible) == 0);
        SetDarken(item == null || (item.Status & DisplayIconStatus.Darken) != 0);
        SetTransparent(item != null && (item.Status & DisplayIconStatus.Transparent) != 0);
    }

    private void SetDarken(bool darken)
    {
        uiCard.SetDarken(darken);
    }

    private void SetTransparent(bool transparent)
    {
        uiCard.SetTransparent(transparent);
    }
}
