/*
 * Static card definition looked up by id, with derived values computed on each call. Base stats
 * scale the per-level standard values from ConfCardStandardGrow by percentage factors. Skills are
 * resolved through Config.Get, and the star cap comes from the card's suite through CardMan.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
    [XmlType("card"), Serializable]
    public class ConfCard {
        [ID]
        public int       id;
        [Icon]
        public string    icon;
        [Prefab]
        public string    model;
        public int       card_number;
        [Locale]
        public string    name;
        public int       star;
        public CellType  cell_type;
        [Min(1), Max(5)]
        public int       lottery_rareness;
        [RefID(dict = typeof(ConfRace))]
        public int       race_id;
        public int       rareness;
        [RefID(dict = typeof(ConfExpType), ignoreZero = true)]
        public int       exp_type_id;
        public int       atk_factor;
        public int       hp_factor;
        public int       heal_factor;
        [RefID(dict = typeof(ConfCardSkill), ignoreZero = true)]
        public int       card_skill_id;
        [RefID(dict = typeof(ConfLeaderSkill), ignoreZero = true)]
        public int       leader_skill_id;
        [Locale]
        public string    description;
        // Locate obtainment method
        [Locale]
        public string    obtainment;


        /// <summary>
        /// Zero means the card has no leader skill, so null is returned without a lookup.
        /// </summary>
        public ConfLeaderSkill LeaderSkill
        {
            get
            {
                return leader_skill_id == 0 ? null : Config.Get<ConfLeaderSkill>(leader_skill_id, true);
            }
        }

		/// <summary>
		/// 卡牌主动技能
		/// </summary>
		/// <value>The card skill.</value>
		public ConfCardSkill CardSkill
        {
            get
            {
                //when it is 0 it means not specify one
                return card_skill_id == 0 ? null : Config.Get<ConfCardSkill>(card_skill_id, true);
            }
        }

        public string Name
        {
            get { return Locale.L(name); }
        }

		///- 卡牌星级封顶，从CardSuite那里取
        public int StarMax
		{
			get
			{
				// With a suite found, the cap is the star of its last card: base_star plus the
				// card count minus one, so base_star 3 with 4 cards gives 6. A card with no suite
				// is capped at 1.
				ConfCardSuite conf = Bean<CardMan>.Instance.GetCardSuite(id);
				if( conf != null )
				{
					return conf.base_star + conf.cards.Length - 1;
				}
				else
				{
					return 1;
				}
			}
        }

        /// <summary>
        /// Factors act as percentages: a standard atk of 500 with atk_factor 120 gives 500*120/100
        /// = 600. BaseHp and BaseHeal use the same formula, and a level with no growth row yields
        /// 0.
        /// </summary>
        public long BaseAtk(int lv)
        {
            long atk = GetStandardAtk(lv) * atk_factor;
            return atk / 100; 
        }

        public long BaseHp(int lv)
        {
			long hp = GetStandardHp(lv) * hp_factor;
			return hp / 100;
        }

        public long BaseHeal(int lv)
        {
			long heal = GetStandardHeal(lv) * heal_factor;
			return heal / 100;
        }

        /// <summary>
        /// Levels at or below zero are rejected without a lookup; otherwise a level exists exactly
        /// when a ConfCardStandardGrow row has that id.
        /// </summary>
        public bool HasLevel(int lv)
        {
            if( lv <= 0 )
            {
                return false;
            }
            ConfCardStandardGrow conf = Config.Get<ConfCardStandardGrow>(lv, true);
            return null != conf;
        }

        /// <summary>
        /// A missing growth row gives 0 instead of failing, and that 0 carries into BaseAtk.
        /// </summary>
        public int GetStandardAtk( int lv )
        {
            ConfCardStandardGrow conf = Config.Get<ConfCardStandardGrow>(lv, true);
            if (conf == null)
            {
                return 0;
            }
            else
            {
                return conf.atk;
            }
        }

        public int GetStandardHp( int lv )
        {
			ConfCardStandardGrow conf = Config.Get<ConfCardStandardGrow>(lv, true);
			if (conf == null)
			{
				return 0;
			}
			else
			{
				return conf.hp;
			}
        }

        public int GetStandardHeal( int lv )
        {
            ConfCardStandardGrow conf = Config.Get<ConfCardStandardGrow>(lv, true);
			if (conf == null)
			{
				return 0;
			}
			else
			{
				return conf.heal;
			}
        }

        public int FoodExp(int lv)
        {
            return 0;
        }

        public int SellMoney(int lv)
        {
            return 0;
        }
        
		/// <summary>
		/// 获取卡牌的颜色ID
		/// </summary>
		/// <returns>The card color.</returns>
		public CardColor GetCardColor()
		{
			// Only the five colored cell types map to a card color; any other type yields
			// CARD_COLOR_NULL.
			switch( cell_type )
			{
			case CellType.CELL_TYPE_BLUE:
				return CardColor.CARD_COLOR_BLUE;
			case CellType.CELL_TYPE_GREEN:
				return CardColor.CARD_COLOR_GREEN;
			case CellType.CELL_TYPE_PURPLE:
				return CardColor.CARD_COLOR_PURPLE;
			case CellType.CELL_TYPE_YELLOW:
				return CardColor.CARD_COLOR_YELLOW;
			case CellType.CELL_TYPE_RED:
				return CardColor.CARD_COLOR_RED;
			default:
				return CardColor.CARD_COLOR_NULL;
			}
		}
    }
}
