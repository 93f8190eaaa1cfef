/*
 * A general text list row used by menus. It holds display strings, an icon, a price and
 * mail-attachment data. Status and layout enums select how the row is presented. Clicks and holds
 * go to optional delegates.
 */
using System;
using Dravonix.Unity;

public class TextListMenuItem : IUIListDataItem, ITextListItem
{
    public enum Status
    {
        STATUS_NOTSET = -1,
        STATUS_CLEARED,
        STATUS_LOCKED,
        STATUS_AVAILIABLE,
        STATUS_NEW,
    }

    public enum Layout
    {
        LAYOUT_NOTSET = -1,
        LAYOUT_PATNER,
        LAYOUT_FRIEND,
        LAYOUT_FRIEND_REQUEST,
        LAYOUT_MAIL,        //邮件
    }

    public  string[] tips;
    public  Layout layout;
    /// <summary>
    /// Status and layout both have a -1 "not set" value, and status defaults to it. Layout has no
    /// initializer, so it starts at 0, which is LAYOUT_PATNER.
    /// </summary>
    public Status status = Status.STATUS_NOTSET;
    public bool enabled = true; 
    public IDisplayIcon Icon { get; set; }

    public string EventInfo { get; set; }
    public string TimeInfo { get; set; }
    public string NewInfo  { get; set; }
    public string AdditionInfo { get; set; }

    public string MailAttachIcon { get; set; }  // icon of attachment
    public int MailAttachNum { get; set; }      // num  of attachment

    public int Price { get; set; }


    public object Item { get; set; }
    public string Title { get; set; }

    public Action onClick = null;
    public Action onClickOK = null;
    public Action onClickCancel = null;

    public Func<bool> onHold = null;

    public void OnClick()
    {
        if (onClick != null) {
            onClick();
        }
    }

    public bool OnHold()
    {
        // Returns false when no onHold delegate is set.
        return (onHold != null) && onHold();
    }

    public bool OnHoldHover(bool isHover)
    {
        // Always returns false, whatever the hover state.
        return false;
    }
}
