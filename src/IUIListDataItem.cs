/*
 * Callbacks for a list item's click, hold and hold-hover; the two hold callbacks return a bool.
 */
using UnityEngine;

public interface IUIListDataItem
{
    void OnClick();
    bool OnHold();
    bool OnHoldHover(bool isHover);
}
