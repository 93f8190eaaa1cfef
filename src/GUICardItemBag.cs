/*
 * List cell that draws an IDisplayIcon as a card made of a back sprite, icon, frame, stars, flags,
 * center text and bottom text, each handled by its own child component. DataUpdate, SetIcon and
 * DataClear all lead to UpdateAsIcon. UpdateAsIcon reads the item's Status flags to set
 * visibility, darkening, transparency, highlight and the old-frame back sprite, then lets each
 * child update from the same item. Touch events go to the stored item.
 */
using System;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardItemBag : UIListItem 
{
    
    [HasComponent(typeof(UISprite))]public GameObject back;
    [HasComponent(typeof(GUICardIcon), typeof(UISprite))]public GameObject card;
    [HasComponent(typeof(GUICardItemFrame))]public GameObject frame;
    [HasComponent(typeof(GUICardItemStars))]public GameObject stars;
    [HasComponent(typeof(GUICardItemFlag))]public GameObject flag;
    [HasComponent(typeof(GUICardItemCenter))]public GameObject center;
    [HasComponent(typeof(GUICardItemBottom))] public GameObject bottom;

    /// <summary>
    /// Set to the item's OnClick on each update and cleared when the cell is empty; this class only
    /// assigns it.
    /// </summary>
    [NonSerialized]public Action ClickItem;

    private bool isStarted;
    private GUICardIcon uiCard;
    private IDisplayIcon displayItem;
    private UISprite uiBackSprite;
    private GUICardItemFrame uiFrame;
    private GUICardItemStars uiStars;
    private GUICardItemFlag uiFlag;
    private GUICardItemCenter uiCenter;
    private GUICardItemBottom uiBottom;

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


    public GUICardItemBag()
    {
    }

    void Start()
    {
        if (isStarted)
        {
            return;
        }
        isStarted = true;

        uiCard = card.GetComponentEx<GUICardIcon>();
        uiBackSprite = back.GetComponentEx<UISprite>();
        uiFrame = frame.GetComponentEx<GUICardItemFrame>();
        uiFlag = flag.GetComponentEx<GUICardItemFlag>();
        uiStars = stars.GetComponentEx<GUICardItemStars>();
        uiCenter = center.GetComponentEx<GUICardItemCenter>();
        uiBottom = bottom.GetComponentEx<GUICardItemBottom>();
    }

    public override void DataUpdate(object data)
    {
        Start();
        UpdateAsIcon(data as IDisplayIcon);
    }

    public void OnHold()
    {
        Start();
		// When OnHold returns true the item has used the hold, so the touch's click notification
		// is set to None and releasing does not also click.
		if(displayItem!=null && displayItem.OnHold() && UICamera.currentTouch!= null)
		{
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
		}
    }

    public void OnHoldHover(bool isHover)
    {
        Start();
        if (displayItem != null && displayItem.OnHoldHover(isHover) && UICamera.currentTouch != null)
        {
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
        }
    }

    public void OnClick()
    {
        Start();
        if(displayItem!=null)
        {
            displayItem.OnClick();
        }
    }

    public override void DataClear()
    {
        Start();
        UpdateAsIcon(null);
    }

    /// <summary>
    /// A null item resets every part: no click handler, hidden icon, darkened and opaque,
    /// unhighlighted, back sprite hidden.
    /// </summary>
    void UpdateAsIcon(IDisplayIcon item)
    {
		if(item==null)
		{
			ClickItem = null;
		}else
		{
			ClickItem = item.OnClick;
		}
		displayItem = item;
		if(item!=null)
		{
            DisplayIconStatus status = item.Status;
			uiCard.SetAtlasAndSprite(item.Icon,false);
			// The icon is visible only when it has an Icon string and the Invisible flag is clear;
			// for example, Darken|Transparent keeps it shown but dimmed at alpha 0.3.
			uiCard.SetVisible(item.Icon!=null && 0==(status & DisplayIconStatus.Invisible) );
            // DarkenOnlyIcon darkens just the card picture, while Darken darkens the picture and
            // every overlay.
            SetDarken( 0 != (status & DisplayIconStatus.Darken), 0 != (status & DisplayIconStatus.DarkenOnlyIcon));
			SetTransparent(0 != (status & DisplayIconStatus.Transparent));
            SetHighlighted(0 != (status & DisplayIconStatus.Highlighted), status);
            uiBackSprite.SetActiveEx(0 != (status & DisplayIconStatus.ShowOldFrame));
		}else
		{
			uiCard.SetAtlasAndSprite(null);
			uiCard.SetVisible(false);
			// An empty slot is drawn darkened.
			SetDarken(true, false);
			SetTransparent(false);
            SetHighlighted(false);
            uiBackSprite.SetActiveEx(false);
		}

        // Children update after the shared states above, and each one handles a null item itself.
        uiCenter.UpdateByDisplayIcon(item);
        uiBottom.UpdateByDisplayIcon(item);
        uiFlag.UpdateByDisplayIcon(item);
        uiFrame.UpdateByDisplayIcon(item);
        uiStars.UpdateByDisplayIcon(item);
    }

    void SetDarken(bool darkenAll, bool darkenOnlyIcon)
    {
        uiCard.SetDarkenEx(darkenAll || darkenOnlyIcon);
        uiFrame.SetDarken(darkenAll);
        uiStars.SetDarken(darkenAll);
        uiCenter.SetDarken(darkenAll);
        uiBottom.SetDarken(darkenAll);
        uiFlag.SetDarken(darkenAll);
    }

	void SetTransparent(bool transparent)
	{
        // Alpha 0.3 when transparent, otherwise fully opaque, applied to the icon and every
        // overlay.
        float ta = transparent ? 0.3f : 1.0f;
        uiCard.SetAlpha(ta);
        uiFrame.SetTransparent(ta);
        uiStars.SetTransparent(ta);
        uiCenter.SetTransparent(ta);
        uiBottom.SetTransparent(ta);
        uiFlag.SetTransparent(ta);
	}

    void SetHighlighted(bool isHighlight,DisplayIconStatus iconStatus = DisplayIconStatus.Normal)
    {
        uiFrame.SetHighlighted(isHighlight);
        uiStars.SetHighlighted(isHighlight);
        uiCenter.SetHighlighted(isHighlight);
        // Only the bottom part receives the status, which it needs for its can-evolve highlight.
        uiBottom.SetHighlighted(isHighlight, iconStatus);
        uiFlag.SetHighlighted(isHighlight);
    }
}
