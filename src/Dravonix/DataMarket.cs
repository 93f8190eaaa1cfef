/*
 * Holds market state: items keyed by sale position, per-item buy counts, and the last refresh
 * time. Daily refresh points come from Config.shopconst.refresh_market_time as time-of-day
 * strings. NeedRefreshMarketList compares the last refresh against the most recent refresh point
 * that has already passed. ForceRefreshNextTime builds the localized hint for the next refresh.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;

namespace Dravonix
{
	[Serializable]
	public class DataMarket
	{
		[XmlIgnore]
		public long last_refresh_market_time;
		public int today_refresh_market_count;

		public SerializableDictionary<int, DataMarketItem> marketItems = new SerializableDictionary<int, DataMarketItem>();

		[XmlIgnore]
		public IEnumerable<DataMarketItem> All
		{
			get { return marketItems.Values; }
		}

		[XmlIgnore]
		public string nextRefreshTime = "-";

		public DataMarket()
		{
		}

		/**
		 * 计算下次刷新时间的提示文字
		 */
		public void ForceRefreshNextTime()
		{
			// Takes the first configured time later than the current time of day, in list order,
			// and shows only its hour. Example: entries 06:00, 12:00, 18:00 at 13:30 give 18
			// today. When none is later, the first entry's hour is shown as tomorrow's.
			bool find = false;
			var msTimeNow = Bean<TimeMan>.Instance.CurTimeDate().TimeOfDay;
			foreach (string s_time in Config.shopconst.refresh_market_time)
			{
				var timeSpan = ToSpan(s_time);
				if (msTimeNow < timeSpan)
				{
					find = true;
					var span = TimeSpan.Parse(s_time);
					nextRefreshTime = Locale.L("mainmenu.market.refresh.time.today", new string[] { span.Hours.ToString() });
					break;
				}
			}

			// Reaches this only when no entry is later than now; the null and length checks guard
			// the indexing of entry 0.
			if (!find && Config.shopconst.refresh_market_time != null && Config.shopconst.refresh_market_time.Length > 0)
			{ 
				var span = TimeSpan.Parse(Config.shopconst.refresh_market_time[0]);
				nextRefreshTime = Locale.L("mainmenu.market.refresh.time.tommorrow", new string[] { span.Hours.ToString() });
			}
		}

		public bool NeedRefreshMarketList()
		{
			return last_refresh_market_time == 0 || NormalRefreshTimeArrived();
		}

		// 是否已经过了正常商店刷新时间点
		private bool NormalRefreshTimeArrived()
		{
			var last_refresh_time = TimeUtil.CTimeToDate(last_refresh_market_time);

			var now_time = Bean<TimeMan>.Instance.CurTimeDate();
			foreach (var s_time in Config.shopconst.refresh_market_time)
			{
				// Takes today's occurrence of each point, moved back a day unless it is strictly
				// before now. A refresh is needed if the last refresh predates any point. Example:
				// a 12:00 point at 10:00 becomes yesterday 12:00, so a refresh at yesterday 11:00
				// returns true.
				var protime = ToSpan(s_time);
				var point = now_time.Date + protime;
				if (point >= now_time)
				{
					point = point.AddDays(-1);
				}
				if (last_refresh_time < point)
				{
					return true;
				}
			}
			return false;
		}

		private TimeSpan ToSpan(string timeStr)
		{
			// Null or empty maps to midnight; other strings go to TimeSpan.Parse, which throws
			// FormatException on a bad format.
			if (string.IsNullOrEmpty(timeStr))
			{
				return TimeSpan.Zero;
			}
			return TimeSpan.Parse(timeStr);
		}

		/**
		 * 重置市场列表
		 */
		public void OnResetMarketList(IEnumerable<DataMarketItem> items)
		{
			// Replaced rather than cleared. Items sharing a SalePosition overwrite one another,
			// including those with no config, which all map to 0.
			marketItems = new SerializableDictionary<int, DataMarketItem>();
			foreach (DataMarketItem item in items)
			{
				marketItems[item.SalePosition] = item;
			}
		}

		/**
		 * 购买商品成功，修改当前物品的购买次数
		 */
		public void OnSellMarketItemBuyPosition(int pos)
		{
			// Unknown positions are ignored.
			if (marketItems.ContainsKey(pos))
			{
				marketItems[pos].buy_count++;
			}
		}
	}

	[Serializable]
	public class DataMarketItem
	{
		public int id;
		public int buy_count;
		public long buy_time;			//上次购买商品的时间

		public DataMarketItem()
		{
		}

		public DataMarketItem(int marketId, int buyCount, long buyTime)
		{
			id = marketId;
			buy_count = buyCount;
			buy_time = buyTime;
		}


		public ConfMarket Conf 
		{ 
			get { return Config.Get<ConfMarket>(id, false); }
		}

		// 出售的物品位置，必须大于0，否则首页不会展示
		public int SalePosition
		{
			get 
			 {
				ConfMarket market = Conf;
				// Falls back to 0 when Config.Get returns null.
				return market != null ? market.sale_position : 0;
			}
		}

		// 出售的物品数量，必须大于0，否则首页不会展示
		public int SaleCount
		{
			get 
			{
				ConfMarket market = Conf;
				return market != null ? market.sale_count : 0;
			}
		}
	}
}
