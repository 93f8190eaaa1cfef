/*
 * Shows a card's star rating as one sprite picked from starSpriteNames by the item's CardStar, or
 * hides it. The setters call Start themselves, so they still find the sprite before Unity has run
 * Start.
 */
using UnityEngine;

using Dravonix;
using Dravonix.Unity;

public class GUICardItemStars : MonoBehaviour
{
	public string[] starSpriteNames;
	
	private UISprite uiStarsSprite;
	
	private bool isStarted = false;
	
	private void Start()
	{
		if (isStarted)
		{
			return;
		}
		isStarted = true;
		uiStarsSprite = gameObject.GetComponentEx<UISprite>(ErrorBehaviour.LogError);
	}
	
	public void UpdateByDisplayIcon(IDisplayIcon item)
	{
		Start();
		if (item != null)
		{
			int cardStar = item.CardStar;
			// Index 0 means no stars. With four names, CardStar 2 shows starSpriteNames[2], while
			// 0, negatives and 4 or more hide the sprite.
			bool visible = cardStar > 0 && cardStar < starSpriteNames.Length; 
			uiStarsSprite.SetActiveEx(visible);	
			if (visible)
				uiStarsSprite.spriteName = starSpriteNames[cardStar];
			
		}
		else
		{
			uiStarsSprite.SetActiveEx(false);
		}
	}
	
	public void SetDarken(bool darken)
	{
		Start();
		uiStarsSprite.SetDarkenEx(darken);
	}
	
	public void SetTransparent(float alpha)
	{
		Start();
		uiStarsSprite.SetAlphaEx(alpha);
	}
	
	public void SetHighlighted(bool isHighlight)
	{
	}
}
