using System;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIMarketItem : UIListItem
{
	//cache
	public UILabel nameLabel;
	[HasComponent(typeof(GUICardItemNormal))] public GameObject icon;
	public UILabel countLabel;
	public UISprite costSprite;
	public UILabel costLabel;
	public GameObject saleFlag;

	//state
	bool isStarted = false;

	DataMarketItem dataMarketItem;
	ConfMarket confMarket;
	Action<DataMarketItem> action;

	GUICardItemNormal uiIcon;

	//interface
	void Start()
	{
		if(isStarted)
		{
			return;
		}
		isStarted = true;

		uiIcon = icon.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError);

		InitEvents();
	}

	void InitEvents()
	{

	}

	public override void DataUpdate(object item)
	{
		Start();

		var d = item as MarketItem;
		dataMarketItem = d.item;
		action = d.action;
		if(dataMarketItem != null)
		{
			confMarket = dataMarketItem.Conf;
		}

		RefreshMarketItemNameAndIcon();
		RefreshMarketItemSaleState();
		RefreshMarketItemCost();
	}

	void RefreshMarketItemNameAndIcon()
	{
		if(confMarket != null)
		{		
			countLabel.SetTextEx("X"+confMarket.count.ToString());
	
			if(confMarket.sale_type == BonusType.GIFT_ITEM_BONUS_CARD)
			{
				ConfCard conf = Config.Get<ConfCard>(confMarket.saleid);
				uiIcon.SetIcon(conf.ToDisplayIconEx());
				nameLabel.SetTextEx((conf!=null)?conf.Name:string.Empty);
			}
			else if(confMarket.sale_type == BonusType.GIFT_ITEM_BONUS_ITEM)
			{
				ConfItem conf = Config.Get<ConfItem>(confMarket.saleid);
				uiIcon.SetIcon(conf.ToDisplayIconEx());
				nameLabel.SetTextEx((conf!=null)?conf.Name:string.Empty);
			}
			else
			{
				uiIcon.SetEmpty();
				nameLabel.SetTextEx(string.Empty);
			}
		}
		else
		{
			uiIcon.SetEmpty();
			nameLabel.SetTextEx(string.Empty);
			countLabel.SetTextEx(string.Empty);
		}
	}

	void RefreshMarketItemSaleState()
	{
		if(dataMarketItem != null && confMarket != null)
		{
			bool enable = dataMarketItem.buy_count < confMarket.sale_count;
			collider.SetEnabledEx(enable);
			uiIcon.SetDarken(!enable);
			saleFlag.SetActiveEx(!enable);
		}
	}

	void RefreshMarketItemCost()
	{
		if(confMarket != null)
		{
			costSprite.SetActiveEx(true);
			if(confMarket.need_cash > 0)
			{
				costSprite.SetSpriteNameEx("MainMenu_sprite_a31", false);
				costLabel.SetTextEx(confMarket.need_cash.ToString());
			}
			else if(confMarket.need_money > 0)
			{
				costSprite.SetSpriteNameEx("common_sprite_a16", false);
				costLabel.SetTextEx(confMarket.need_money.ToString());
			}
			else if(confMarket.need_friend_point > 0)
			{
				costSprite.SetSpriteNameEx("common_sprite_a114", false);
				costLabel.SetTextEx(confMarket.need_friend_point.ToString());
			}
			else if(confMarket.need_medal > 0)
			{
				costSprite.SetSpriteNameEx("MainMenu_sprite_a33", false);
				costLabel.SetTextEx(confMarket.need_medal.ToString());			
			}
			else 
			{
				costSprite.SetActiveEx(false);
				costLabel.SetTextEx(string.Empty);
			}
		}
		else
		{
			costSprite.SetActiveEx(false);
			costLabel.SetTextEx(string.Empty);
		}
	}

	public class MarketItem
	{
		public DataMarketItem item;
		public Action<DataMarketItem> action;
	}

	public void OnClick()
	{
		if(action != null)
		{
			action(dataMarketItem);
		}
	}

	public void OnHoldHover(bool isHover)
	{
		if(action != null)
		{
			action(dataMarketItem);
		}
	}
}
