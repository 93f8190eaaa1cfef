/*
 * List cell with only a card icon, filled either from an IDisplayIcon or directly from an atlas
 * and sprite. needZoom is stored by the IDisplayIcon SetIcon and passed to the icon each time an
 * item is shown, so it also holds for later DataUpdate calls. Hold and click events go to the
 * stored item, and the atlas overload clears that item, so afterwards those events do nothing.
 */
using System;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardItemSimple : UIListItem 
{
    
    [HasComponent(typeof(GUICardIcon), typeof(UISprite))]public GameObject card;

    [NonSerialized]public Action ClickItem;

    private bool isStarted;
    private GUICardIcon uiCard;
    private IDisplayIcon displayItem;
    private UISprite uiCardSprite;
    /// <summary>
    /// Kept between calls; SetEmpty calls SetIcon(null), which resets it to true.
    /// </summary>
    private bool needZoom = true;

    public void SetIcon(IDisplayIcon displayIcon, bool needZoom = true)
    {
        Start();
        this.needZoom = needZoom;
        DataUpdate(displayIcon);
    }

    public void SetEmpty()
    {
        Start();
        SetIcon(null);
    }

    public GUICardItemSimple()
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
        uiCardSprite = card.GetComponentEx<UISprite >();
    }

    public override void DataUpdate(object data)
    {
        Start();
        // Any data that is not an IDisplayIcon clears the cell.
        if (data is IDisplayIcon)
        {
            UpdateAsIcon(data as IDisplayIcon);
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
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
        }
    }

    public void OnHoldHover(bool isVisible)
    {
        Start();
        if (displayItem != null && displayItem.OnHoldHover(isVisible) && UICamera.currentTouch != null)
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
    /// Sets the sprite directly, bypassing GUICardIcon's atlas lookup, fallback and scale reset;
    /// only the Darken and Transparent status bits are read.
    /// </summary>
    public void SetIcon(UIAtlas atlas, string sprite, CellType cellType = CellType.CELL_TYPE_NULL, DisplayIconStatus status = DisplayIconStatus.Normal)
    {
        Start();
        // With the item cleared, hold and click do nothing for this cell.
        displayItem = null;
        ClickItem = null;
        if (null != uiCardSprite)
        {
            uiCardSprite.atlas = atlas;
            uiCardSprite.spriteName = sprite;
        }
        SetDarken(0 != (status & DisplayIconStatus.Darken));
        SetTransparent(0 != (status & DisplayIconStatus.Transparent));

        this.uiCard.SetVisible(true);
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
        if (item != null)
        {
            uiCard.SetAtlasAndSprite(item.Icon, needZoom);
        }
        else
        {
            uiCard.SetAtlasAndSprite(null, needZoom);
        }

        // Shown only for an item whose Icon is set and whose Invisible bit is clear.
        this.uiCard.SetVisible(item != null && item.Icon != null && 0 == (item.Status & DisplayIconStatus.Invisible));

        // An empty cell is darkened and opaque; for example, Status Transparent alone gives an
        // undarkened icon at alpha 0.3.
        SetDarken(item == null || 0 != (item.Status & DisplayIconStatus.Darken));
        SetTransparent(item!=null && (0 != (item.Status & DisplayIconStatus.Transparent)));
    }

    void SetDarken(bool darken)
    {
        uiCard.SetDarkenEx(darken);
	}

	void SetTransparent(bool transparent)
	{
        float ta = transparent ? 0.3f : 1.0f;
        uiCard.SetAlpha(ta);
	}
}
