/*
 * Center text of a card cell: the label shows the item's CenterInfo and is hidden when the item is
 * null or the text is null or empty. Darken and alpha go to the label, and highlight has no
 * effect.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardItemCenter : MonoBehaviour
{
    public UILabel centerLabel;

    public GUICardItemCenter()
    {
    }

    public void UpdateByContent(string centerInfo)
	{
		bool visible = !string.IsNullOrEmpty(centerInfo);
		centerLabel.SetActiveEx(visible);
		if(visible)
		{
			centerLabel.SetTextEx(centerInfo);
		}
	}
    
    public void UpdateByDisplayIcon(IDisplayIcon item)
    {
        if (item != null)
        {
            UpdateByContent(item.CenterInfo);
        }
        else
        {
            centerLabel.SetActiveEx(false);
        }
    }

    public void SetDarken(bool darken)
    {
        centerLabel.SetDarkenEx(darken);
    }


    public void SetTransparent(float alpha)
    {
        centerLabel.SetAlphaEx(alpha);
    }


    public void SetHighlighted(bool isHighlight)
    {
    }
}
