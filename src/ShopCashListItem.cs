/*
 * A shop list row holding price, discount, icon and text. Clicks and holds are forwarded to
 * optional delegates that callers assign.
 */
using System;
using Dravonix.Unity;
using UnityEngine;

public class ShopCashListItem : IUIListDataItem, ITextListItem
{
    // -----------------------------------
    // ITextListItem
    // -----------------------------------
    public int Discount { get; set; }
    public int Price { get; set; }
    public IDisplayIcon Icon { get; set; }
    public int CountOfNew { get; set; }
    public Action onClick = null;
    public Func<bool> onHold = null;

    // -----------------------------------
    // IUIListDataItem
    // -----------------------------------
    public object Item { get; set; }
    public string Title { get; set; }

    // -----------------------------------
    // IUIListItem
    // -----------------------------------
    public string Desc { get; set; }
    public string TopDesc { get; set; }
    public string CountDown { get; set; }

    public void OnClick()
    {
        // If no onClick delegate is set, a click does nothing.
        if (onClick != null) {
            onClick();
        }
    }

    public bool OnHold()
    {
        // Returns false when no onHold delegate is set; otherwise returns that delegate's own
        // result.
        return (onHold != null) && onHold();
    }

    public bool OnHoldHover(bool isHover)
    {
        return false;
    }
}
