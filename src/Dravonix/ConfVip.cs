/*
 * One VIP level read from XML: the cash needed, localized rights text, reward ratios and purchase
 * or entry counts (each kept non-negative by MinAttribute), plus an optional shown bonus and a
 * list of Bonus items. FreeLotteryInterval turns the free-roll time string into a TimeSpan.
 */
namespace Dravonix
{
   	[System.SerializableAttribute,System.Xml.Serialization.XmlType("vip")]
	public class ConfVip {
		[IDAttribute] 		
		 public  int id;
		[MinAttribute(0)]
		 public  int needCash;
		[LocaleAttribute] 		
		 public  string[] vipRights;
		[MinAttribute(0)]
		 public  float add_money_ratio;
		[MinAttribute(0)]
		 public  float add_exp_ratio;
		[MinAttribute(0)]
		 public  float add_pve_money_ratio;
		[MinAttribute(0)]
		 public  int add_friend_num;
		[OptionalAttribute] 
		 public  ConfVip.Bonus vip_bonus_show;
		[OptionalAttribute] 
		 public  string vip_bonus_show_name;
		 public  string cash_lottery_free_roll_time;
		 public  int cash_lottery_free_roll_count;
		[MinAttribute(0)]
		 public  int buy_spirit_count;
		[MinAttribute(0)]
		 public  int buy_money_count;
		[MinAttribute(0)]
		 public  int enter_dungeon_count;
		[MinAttribute(0)]
		 public  int refresh_market_count;
		 public  ConfVip.Bonus[] vip_bonuses = new ConfVip.Bonus[0];

		/// <summary>
		/// Parsed on every read: null or empty gives TimeSpan.Zero, "01:30:00" gives 90 minutes,
		/// and text that TimeSpan.Parse cannot read throws FormatException.
		/// </summary>
		public System.TimeSpan FreeLotteryInterval {
			get {
				return string.IsNullOrEmpty(cash_lottery_free_roll_time) ? System.TimeSpan.Zero : System.TimeSpan.Parse(cash_lottery_free_roll_time);
			}
		}

		[System.SerializableAttribute,System.Xml.Serialization.XmlType("vip_bonus")]
		public class Bonus{
			public int id;
			 public  BonusType gift_item_bonus_type;
			 public  int bonusid;
			[MinAttribute(0)]
			 public  int count;
			[MinAttribute(1)]
			 public  int card_level;
		}
	}
}
