/*
 * Colors a card cell's frame sprite by the item's CardColor, building the sprite name from an
 * inspector prefix plus a color word. Card colors use cardFrame or cardStoneFrame and equip colors
 * use equipFrame or equipStoneFrame, taking the first of each pair when CardStar is above zero.
 * CARD_COLOR_NULL or a null item hides the frame.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardItemFrame : MonoBehaviour 
{
	public string cardFrame;
	public string cardStoneFrame;
	public string equipFrame;
	public string equipStoneFrame;
	UISprite uiFrameSprite;
	bool isStarted;
	
 	public GUICardItemFrame()
    {
    }

	void Start()
	{
		if(isStarted)
		{
			return;
		}
		isStarted = true;
		
		uiFrameSprite = gameObject.GetComponentEx<UISprite>();
	}
	
	public void UpdateByDisplayIcon(IDisplayIcon item)
	{
		Start();
		if(item!=null)
		{
			CardColor color = item.CardColor;
			if(CardColor.CARD_COLOR_NULL != color)
			{
				uiFrameSprite.SetActiveEx(true);
				// For example, a red card with CardStar 3 gets cardFrame+"red", and with CardStar
				// 0 it gets cardStoneFrame+"red".
				bool hasStar = item.CardStar > 0;
				// A color not listed here shows the frame with its previous sprite name.
				switch(color)
				{
				case CardColor.CARD_COLOR_BLUE:
					uiFrameSprite.spriteName = (hasStar ? cardFrame : cardStoneFrame)+"blue";
					break;
				case CardColor.CARD_COLOR_RED:
					uiFrameSprite.spriteName = (hasStar ? cardFrame : cardStoneFrame)+"red";
					break;
				case CardColor.CARD_COLOR_PURPLE:
					uiFrameSprite.spriteName = (hasStar ? cardFrame : cardStoneFrame)+"purple";
					break;
				case CardColor.CARD_COLOR_GREEN:
					uiFrameSprite.spriteName = (hasStar ? cardFrame : cardStoneFrame)+"green";
					break;
				case CardColor.CARD_COLOR_YELLOW:
					uiFrameSprite.spriteName = (hasStar ? cardFrame : cardStoneFrame)+"yellow";
					break;
				case CardColor.CARD_COLOR_EQUIP_WHITE:
					uiFrameSprite.spriteName = (hasStar ? equipFrame : equipStoneFrame)+"white";
					break;
				case CardColor.CARD_COLOR_EQUIP_GREEN:
					uiFrameSprite.spriteName = (hasStar ? equipFrame : equipStoneFrame)+"green";
					break;
				case CardColor.CARD_COLOR_EQUIP_BLUE:
					uiFrameSprite.spriteName = (hasStar ? equipFrame : equipStoneFrame)+"blue";
					break;
				case CardColor.CARD_COLOR_EQUIP_ORANGE:
					uiFrameSprite.spriteName = (hasStar ? equipFrame : equipStoneFrame)+"orange";
					break;
				case CardColor.CARD_COLOR_EQUIP_PURPLE:
					uiFrameSprite.spriteName = (hasStar ? equipFrame : equipStoneFrame)+"purple";
					break;
				}
			}else
			{
				uiFrameSprite.SetActiveEx(false);
			}
		}else
		{
			uiFrameSprite.SetActiveEx(false);
		}
	}
    
	public void SetDarken(bool darken)
	{
		Start();
		uiFrameSprite.SetDarkenEx(darken);
	}

    public void SetTransparent(float alpha)
	{
		Start();
		uiFrameSprite.SetAlphaEx(alpha);
	}


    public void SetHighlighted(bool isHighlight)
    {
    }
}
