/*
 * Bottom strip of a card cell: a background sprite and a label that show the item's BottomInfo and
 * hide together when it is empty, plus slider parts that Start hides. Highlighting swaps the
 * background sprite, using a separate sprite when the status has CanEvovle.
 */
using System;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardItemBottom : MonoBehaviour 
{
    private const string INFOBG_NORMAL = "top_sprite_a47";
    private const string INFOBG_HIGHLIGHT_NORMAL = "top_sprite_a46";
    private const string INFOBG_HIGHLIGHT_CANEVOLVE = "top_sprite_a48";

	[HasComponent(typeof(UISlider))]public GameObject sliderInfo;
	public UISprite sliderFG;
 	public UISprite sliderBG;
 	public UISprite bg;
 	public UILabel bottomLabel;
 	[NonSerialized]public UISlider infoBar;
	bool isStarted;
	
 	public GUICardItemBottom()
    {
    }

	void Start()
	{
		if(isStarted)
		{
			return;
		}
		isStarted = true;
		
		// The slider and its foreground and background start hidden, and nothing in this class
		// shows them again.
		infoBar = sliderInfo.GetComponentEx<UISlider>(ErrorBehaviour.Ignore);
		infoBar.SetActiveEx(false);
		sliderBG.SetActiveEx(false);
		sliderFG.SetActiveEx(false);
	}
	
	public void UpdateByContent(string bottomInfo)
	{
		Start();
		
		// Null or empty text hides the background and the label, and the old label text is left in
		// place.
		bool visible = !string.IsNullOrEmpty(bottomInfo);
		bg.SetActiveEx(visible);
		bottomLabel.SetActiveEx(visible);
		if(visible)
		{
			bottomLabel.SetTextEx(bottomInfo);
		}
	}
	
	public void UpdateByDisplayIcon(IDisplayIcon item)
	{
		Start();
		if(item!=null)
		{
			UpdateByContent(item.BottomInfo);
		}else
		{
			bottomLabel.SetActiveEx(false);
            bg.SetActiveEx(false);
		}
	}
	public void SetDarken(bool darken)
	{
		Start();
		bottomLabel.SetDarkenEx(darken);
        bg.SetDarkenEx(darken);
	}

    public void SetTransparent(float alpha)
	{
		Start();
		bottomLabel.SetAlphaEx(alpha);
        bg.SetAlphaEx(alpha);
	}

    public void SetHighlighted(bool isHighlight, DisplayIconStatus iconStatus = DisplayIconStatus.Normal)
    { 
        // When not highlighted, the normal sprite is used whatever the status.
        bg.SetSpriteNameEx(isHighlight ? 
            ((iconStatus & DisplayIconStatus.CanEvovle)!=0? INFOBG_HIGHLIGHT_CANEVOLVE : INFOBG_HIGHLIGHT_NORMAL) 
            : INFOBG_NORMAL);
    }
}
