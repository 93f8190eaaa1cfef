/*
 * Tunable card and card-screen defaults, each preset in code and open to override from the XML
 * element cardconst. They cover test id thresholds, stat weights, fallback atlases and icons,
 * animation names, chart ranges, the levels that get a stronger upgrade effect, and bar sprites.
 */
using System;
using System.Xml.Serialization;

namespace  Dravonix
{
    [XmlType("cardconst"), Serializable]
    public class ConfCardConst
    {
        #region // 创建测试卡ID起始标志
        public int max_test_card_id = 1000;
        #endregion
		#region // 创建测试卡组ID起始标志
		public int min_test_card_suite_id = 1000;
		#endregion
		#region 属性权重计算
		public float ability_weight_atk = 0.2f;
		public float ability_weight_hp = 0.1f;
		public float ability_weight_heal = 0.33f;
		#endregion
		#region // 道具图片图集 因为道具是一次性读入, 而非卡牌一样动态获取
		public string item_atlas = "Items";
		#endregion
		#region // 默认放在CardIconPerfab上的卡牌比例
		public int default_cardicon_perfab_piccard_localscale = 95;
		#endregion
		#region // 找不到卡牌图片的时候使用默认图片
		public string default_atlas_name = "AtlasMainMenu";
		public string default_sprite = "common_sprite_a87";
		/// <summary>
		/// Repeats default_atlas_name and default_sprite joined by a slash; nothing links the three
		/// fields, so change them together.
		/// </summary>
		public string default_atlas_and_sprite = "AtlasMainMenu/common_sprite_a87";
		[Icon]
		public string default_card_null_icon = "CardFrames/common_sprite_b86";
		#endregion
		#region // 默认队长技技能图标
		[Icon]
		public string default_card_skill_icon = "common_sprite_a181";
		[Icon]
		public string default_card_leader_skill_icon = "common_sprite_a100";
		#endregion
		#region // 默认邮件图片地址
		[Icon]
		public string default_system_notify_mail_icon = "Cards1/GM_0001";
		[Icon]
		public string default_system_welfare_mail_icon = "Cards1/GM_0001";
		[Icon]
		public string default_user_mail_icon = "Cards1/GM_0001";
		#endregion
        #region // 默认卡牌大图动画
		public string stand_animation = "stand_01";
		public string[] show_animations ={ "attack_01" };
		public string upgrade_animation = "attack_01";
        #endregion
		#region // 卡牌界面图表的纵向显示范围
		public long card_view_atk_low = 300;
		public long card_view_atk_high = 3000;
		public long card_view_hp_low = 1500;
		public long card_view_hp_high = 20000;
		public long card_view_rcv_low = 75;
		public long card_view_rcv_high = 750;
		#endregion
		#region // 卡牌升级界面需要特效的等级
		/// <summary>
		/// Every fifth level from 5 through 80.
		/// </summary>
		public int[] card_upgrade_levels_need_great_effect ={ 5, 10, 15, 20, 25, 30, 35, 40, 45, 50,
			55, 60, 65, 70, 75, 80, };
		#endregion
		#region // 卡牌升级界面经验条颜色
		public string default_card_view_bar_low = "square_bar_fg01";
		public string default_card_view_bar_bg_low = "square_bar_bg04";
		public string default_card_view_bar_high = "square_bar_fg03";
		public string default_card_view_bar_bg_high = "square_bar_bg05";
		#endregion
    }
}
