/*
 * Shows at most one of the new, select and equipable badges, matching the item's single CardFlag
 * value, while the stone badge follows the ShowStoneFlag status bit on its own. A null item hides
 * all four badges. Darken and alpha go to every badge, and highlight does nothing.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardItemFlag : MonoBehaviour 
{
    public UISprite newFlag;
    public UISprite selectFlag;
    public UISprite stoneFlag;
    public UISprite equipFlag;

    public GUICardItemFlag()
    {
    }

    public void UpdateByDisplayIcon(IDisplayIcon item)
    {
        if (item != null)
        {
            CardFlag flag = item.CardFlag;
            newFlag.SetActiveEx(flag == CardFlag.CARD_FLAG_NEW);
            selectFlag.SetActiveEx(flag == CardFlag.CARD_FLAG_SELECT);
            // The stone badge comes from Status, so it can appear next to any CardFlag badge.
            stoneFlag.SetActiveEx(0 != (item.Status & DisplayIconStatus.ShowStoneFlag));
            equipFlag.SetActiveEx(flag == CardFlag.CARD_FLAG_EQUIPABLE);
        }
        else
        {
            newFlag.SetActiveEx(false);
            selectFlag.SetActiveEx(false);
            stoneFlag.SetActiveEx(false);
            equipFlag.SetActiveEx(false);
        }
    }

    public void SetDarken(bool darken)
    {
        newFlag.SetDarkenEx(darken);
        selectFlag.SetDarkenEx(darken);
        stoneFlag.SetDarkenEx(darken);
        equipFlag.SetDarkenEx(darken);
    }

    public void SetTransparent(float alpha)
    {
        newFlag.SetAlphaEx(alpha);
        selectFlag.SetAlphaEx(alpha);
        stoneFlag.SetAlphaEx(alpha);
        equipFlag.SetAlphaEx(alpha);
    }


    public void SetHighlighted(bool isHighlight)
    {
    }
}
