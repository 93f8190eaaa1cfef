/*
 * Fills one shop list row from a ShopCashListItem, covering its texts, discount, price and buy
 * control, icon and new-count badge. Any other data type leaves the row unchanged.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIShopCoinListItem : UIListItem {

	public GameObject newInfo;
	public GameObject discount;
	public GameObject icon;
	public GameObject buy;
	public GameObject newCount;
	
	public UILabel labelDiscount;
	public UILabel labelPrice;
	public UILabel labelTitle;
	public UILabel labelDesc;
	public UILabel labelNewCount;
	public UILabel labelCountdown;
	public UILabel labelTopDesc;
	
	public override void DataUpdate(object dataItem) {
		if (dataItem is ShopCashListItem) {
			var item = dataItem as ShopCashListItem;

			labelTitle.SetTextEx(item.Title);
			// A discount shows only below 100. For example, 80 becomes "80%", while 100 or more
			// shows blank.
			labelDiscount.SetTextEx(item.Discount < 100 ? item.Discount + "%" : string.Empty);
			labelDesc.SetTextEx(item.Desc);
			labelTopDesc.SetTextEx(item.TopDesc ?? string.Empty);
			labelCountdown.SetTextEx(item.CountDown ?? string.Empty);
			// A price of zero or less hides both the buy control and the price label, though the
			// price text is still set.
			buy.SetActiveEx(item.Price > 0);
			labelPrice.SetActiveEx(item.Price > 0);
			labelPrice.SetTextEx(Locale.L("mainmenu.shop.price", item.Price));
			newInfo.SetActiveEx(false);
			
			var itemSimple = icon.GetComponentEx<GUICardItemSimple>();
			if (itemSimple != null) {
				itemSimple.SetIcon(item.Icon, true);
			}

			labelNewCount.SetTextEx(item.CountOfNew);
			newCount.SetActiveEx(item.CountOfNew > 0);
		}
	}
}
