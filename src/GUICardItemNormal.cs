/*
 * List cell with a card icon, frame, stars and flag, but no back, center or bottom parts, and a
 * single darken flag. DataUpdate, SetIcon and DataClear go through UpdateAsIcon. UpdateAsIcon sets
 * the icon from the item's Icon string and Status bits, then has each child update from the same
 * item. Hold and click events go to the stored item, and a hold the item reports as handled clears
 * the touch's pending click.
 */
using System;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardItemNormal : UIListItem 
{
    
    [HasComponent(typeof(GUICardIcon), typeof(UISprite))]public GameObject card;
    [HasComponent(typeof(GUICardItemFrame))]public GameObject frame;
    [HasComponent(typeof(GUICardItemStars))]public GameObject stars;
    [HasComponent(typeof(GUICardItemFlag))]public GameObject flag;
	
    [NonSerialized]public Action ClickItem;
	
    /// <summary>
    /// Makes Start run once; the data and event methods call it so the child lookups exist before
    /// Unity starts the component.
    /// </summary>
    bool isStarted;
    GUICardIcon uiCard;
    IDisplayIcon displayItem;
    GUICardItemFrame uiFrame;
    GUICardItemStars uiStars;
    GUICardItemFlag uiFlag;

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


    public GUICardItemNormal()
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
        uiFrame = frame.GetComponentEx<GUICardItemFrame>();
        uiFlag = flag.GetComponentEx<GUICardItemFlag>();
        uiStars = stars.GetComponentEx<GUICardItemStars>();
    }

    public override void DataUpdate(object data)
    {
        Start();
        UpdateAsIcon(data as IDisplayIcon);
    }

    public void OnHold()
    {
        Start();
		// If the item handles the hold, the current touch's pending click is cancelled.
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
			// With needZoom false, the icon keeps its current scale.
			uiCard.SetAtlasAndSprite(item.Icon,false);
			uiCard.SetVisible(item.Icon!=null && 0==(status & DisplayIconStatus.Invisible) );
            // Only Darken counts here; DarkenOnlyIcon is ignored by this cell.
            SetDarken(0 != (status & DisplayIconStatus.Darken));
			SetTransparent(0 != (status & DisplayIconStatus.Transparent));
            SetHighlighted(0 != (status & DisplayIconStatus.Highlighted));
		}else
		{
			uiCard.SetAtlasAndSprite(null);
			uiCard.SetVisible(false);
			// An empty slot is darkened, opaque and unhighlighted, with the icon hidden.
			SetDarken(true);
			SetTransparent(false);
            SetHighlighted(false);
		}

        uiFlag.UpdateByDisplayIcon(item);
        uiFrame.UpdateByDisplayIcon(item);
        uiStars.UpdateByDisplayIcon(item);
    }

    /// <summary>
    /// This is public, so callers can darken the whole cell after an update; the next update
    /// overwrites it.
    /// </summary>
    public void SetDarken(bool darken)
    {
        uiCard.SetDarkenEx(darken);
        uiFrame.SetDarken(darken);
        uiStars.SetDarken(darken);
        uiFlag.SetDarken(darken);
	}

	public void SetTransparent(bool transparent)
	{
        // For example, transparent true gives alpha 0.3 on the icon, frame, stars and flags.
        float ta = transparent ? 0.3f : 1.0f;
        uiCard.SetAlpha(ta);
        uiFrame.SetTransparent(ta);
        uiStars.SetTransparent(ta);
        uiFlag.SetTransparent(ta);
	}

    void SetHighlighted(bool isHighlight)
    {
        uiFrame.SetHighlighted(isHighlight);
        uiStars.SetHighlighted(isHighlight);
        uiFlag.SetHighlighted(isHighlight);
    }
}
