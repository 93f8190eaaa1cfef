/*
 * Draws one list cell for a card or icon. DataUpdate and SetIcon(IDisplayIcon) route to
 * UpdateAsIcon, which stores the item and maps its icon, texts, flag and status bits onto the
 * child widgets. The atlas-and-sprite SetIcon fills the cell directly without an item. Clicks and
 * holds are forwarded to the stored item, and Start fetches the components lazily.
 */
using System;
using System.Linq;
using UnityEngine;

using Dravonix;
using Dravonix.Unity;

public class GUICardListItem : UIListItem 
{
	[HasComponent(typeof(GUICardIcon), typeof(UISprite))]
	public GameObject card;
	public UISprite infoBg;
	public UILabel info;
	public UILabel center;
	public UISprite newFlag;
	public UISprite selectFlag;
	public UISprite cardstars;

	/// <summary>
	/// Set from the item on every update and cleared when there is none.
	/// </summary>
	[NonSerialized]
	public Action ClickItem;
	
	private const string INFOBG_NORMAL = "top_sprite_a47";
	private const string INFOBG_HIGHLIGHT = "top_sprite_a46";
	
	/// <summary>
	/// Start may run from Unity or from the first public call, and started makes it run only once.
	/// </summary>
	private bool started = false;
	private GUICardIcon uiCard;
	private IDisplayIcon displayItem;
	private UISprite uiCardSprite;
	
	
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
	
	private void Start()
	{
		if (started)
		{
			return;
		}
		started = true;
		uiCard = card.GetComponentEx<GUICardIcon>(ErrorBehaviour.LogError);
		uiCardSprite = card.GetComponentEx<UISprite>(ErrorBehaviour.LogError);
	}

	public override void DataUpdate(System.Object data)
	{
		Start();
		// Anything that is not an IDisplayIcon, including null, renders as an empty cell.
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
		// When the item handles the hold (OnHold returns true), the pending click on the current
		// touch is cancelled so that releasing does not also click.
		if (displayItem != null && displayItem.OnHold())
		{
			//Prevent OnClick from being invoked until next Click.
			if (UICamera.currentTouch != null)
			{
				UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
			}
		}
	}
	
	public void OnHoldHover(bool isHover)
	{
	}
	
	public void OnClick()
	{
		Start();
		if (displayItem != null)
		{
			displayItem.OnClick();
		}
	}

	public override void DataClear()
	{
		Start();
		UpdateAsIcon(null);
	}
	
	public void SetIcon(
		UIAtlas atlas,
		string sprite,
		string centerInfo = null,
		string newInfo = null,
		string overlay = null,
		CellType cellType = default(CellType),
		DisplayIconStatus status = 0)
	{
		Start();
		// Dropping the item means OnClick and OnHold do nothing for a cell filled this way.
		displayItem = null;
		ClickItem = null;
		if (uiCardSprite != null)
		{
			uiCardSprite.atlas = atlas;
			uiCardSprite.spriteName = sprite;
		}
		// Status is a bit set: for example, Darken | Transparent darkens the cell and draws it at
		// 0.3 alpha.
		SetDarken((status & DisplayIconStatus.Darken) != 0);
		SetTransparent((status & DisplayIconStatus.Transparent) != 0);
		SetHighlighted((status & DisplayIconStatus.Highlighted) != 0);
		
		center.SetTextEx(centerInfo);
		info.SetTextEx(overlay);
		center.SetActiveEx(!string.IsNullOrEmpty(centerInfo));
		newFlag.SetActiveEx(false);
		selectFlag.SetActiveEx(false);
		info.SetActiveEx(!string.IsNullOrEmpty(overlay));
		infoBg.SetActiveEx(!string.IsNullOrEmpty(overlay));
		uiCard.SetVisible(true);
	}
	
	private void UpdateAsIcon(IDisplayIcon item)
	{
		if (item == null)
		{
			ClickItem = null;
		}
		else
		{
			ClickItem = item.OnClick;
		}
		
		this.displayItem = item;
		if (item != null)
		{
			var status = item.Status;
			string centerInfo = item.CenterInfo;
			string bottomInfo = item.BottomInfo;
			CardFlag cardFlag = item.CardFlag;
			
			uiCard.SetAtlasAndSprite(item.Icon, false);
			
			// The card image shows only when there is an icon and the Invisible bit is clear.
			uiCard.SetVisible(item.Icon != null && (status & DisplayIconStatus.Invisible) == 0);
			SetDarken((status & DisplayIconStatus.Darken) != 0);
			SetTransparent((status & DisplayIconStatus.Transparent) != 0);
			SetHighlighted((status & DisplayIconStatus.Highlighted) != 0);
			center.SetActiveEx(!string.IsNullOrEmpty(centerInfo));
			newFlag.SetActiveEx(cardFlag == CardFlag.CARD_FLAG_NEW);
			selectFlag.SetActiveEx(cardFlag == CardFlag.CARD_FLAG_SELECT);
			info.SetActiveEx(!string.IsNullOrEmpty(bottomInfo));
			infoBg.SetActiveEx(!string.IsNullOrEmpty(bottomInfo));
			
			center.SetTextEx(centerInfo);
			info.SetTextEx(bottomInfo);
		}
		else
		{
			uiCard.SetAtlasAndSprite(null, false);
			uiCard.SetVisible(false);
			// An empty cell is hidden and darkened, with no texts or flags.
			SetDarken(true);
			SetTransparent(false);
			SetHighlighted(false);
			center.SetActiveEx(false);
			newFlag.SetActiveEx(false);
			selectFlag.SetActiveEx(false);
			info.SetActiveEx(false);
			infoBg.SetActiveEx(false);
		}
	}
	
	private void SetDarken(bool darken)
	{
		uiCard.SetDarkenEx(darken);
		newFlag.SetDarkenEx(darken);
		selectFlag.SetDarkenEx(darken);
		info.SetDarkenEx(darken);
	}
	
	private void SetTransparent(bool transparent)
	{
		float alpha = transparent ? 0.3f : 1;
		uiCard.SetAlpha(alpha);
		newFlag.SetAlphaEx(alpha);
		selectFlag.SetAlphaEx(alpha);
		info.SetAlphaEx(alpha);
	}
	
	private void SetHighlighted(bool isHighlight)
	{
		// The info background switches between the two fixed sprite names to mark the highlight.
		infoBg.SetSpriteNameEx(isHighlight ? INFOBG_HIGHLIGHT : INFOBG_NORMAL, false);
	}
	
}
