/*
 * A card suite: an ordered chain of card ids in which each position is one star above the
 * previous, plus its soul stone item, source dungeons and equip evolve ids. Lookup helpers walk
 * cards by index to map an id to its star, the base card and the next evolution.
 * GetEquipedEquipAdd asks CardMan for equipment and evolve bonuses slot by slot.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix {
	[XmlType("cardsuite"), Serializable]
	public class ConfCardSuite
	{
		[ID]
        public int     id;
        public int     base_star;
        [Locale]
        public string  name;                  /// <name>幻世之章</name>
        [Icon]
        public string  icon;                  /// <icon>SuiteIcons/skin00101</icon>
        [RefID(dict = typeof(ConfItem))]
        public int     soul_stone_item_id;    /// <soul_stone_item_id>1000</soul_stone_item_id>
        public CellType cell_type;            /// <cell_type>CELL_TYPE_RED</cell_type>
        /// <summary>
        /// Order matters: index 0 is the base card at base_star, and each later card is one star
        /// higher, which GetCardStar and ConfCard.StarMax both rely on.
        /// </summary>
        [RefID(dict = typeof(ConfCard))]
		public int[]   cards;
		[RefID(dict = typeof(ConfDungeon))]
		public int[]   source_dungeons;		  /// <source_dungeons>308</source_dungeons>
		[Locale, Optional]
        public string  extra_source_text;     /// <extra_source_text>FATE_SOURCE</extra_source_text>
        [RefID(dict = typeof(ConfEquipEvolve))]
        public int[]    equip_evolves;
        
		/// <summary>
		/// 读出卡组里某张卡的图鉴编号
		/// </summary>
		/// <returns>The card star.</returns>
		/// <param name="cardid">Cardid.</param>
		public int GetCardStar( int cardid )
		{
			//简单实现，时间复杂度O(n)，好在这个函数调用次数很少
			for( int i = 0; i < cards.Length; i++ )
			{
				// Example: with base_star 2 and cards {a, b, c}, asking for c returns 4.
				if( cardid == cards[i] )
				{
					//在数组里第一个是卡组初始星级，一次往后加一
					return base_star + i;
				}
			}
			// An id outside the suite gives 0.
			return 0;
		}
        
		/// <summary>
		/// 获取卡组的基础卡
		/// </summary>
		/// <returns>The base card.</returns>
		public int GetBaseCardID()
		{
			if( cards.Length > 0 )
			{
				return cards[0];
			}
			else
			{
				return 0;
			}
		}
        
		/// <summary>
		/// 根据卡牌ID读下一个ID
		/// </summary>
		/// <returns>The evolve card I.</returns>
		public int GetEvolveCardID( int cardid )
		{
			// The loop stops one short of the end, so both the last card and unknown ids return 0.
			for( int i = 0 ; i < cards.Length - 1; i ++ )
			{
				if( cardid == cards[i] )
				{
					return cards[i+1];
				}
			}
			return 0;
		}
        
		public string GetBaseCardName()
		{
			if( cards.Length > 0 )
			{
				ConfCard confCard = Config.Get<ConfCard>(cards[0], true);
				if( null != confCard )
				{
					return confCard.Name;
				}
			}
			// Also returned when the base card id has no ConfCard.
			return "Not Exist";
		}

        /// <summary>
        /// Adds up one equipment property for this suite at evolve level nowEvolve. A slot argument
        /// counts only when it is above 0, and its value is fetched from CardMan by slot index 1 to
        /// 4.
        /// </summary>
        public int GetEquipedEquipAdd(EquipPropertyType propertyType, int nowEvolve, int slot1, int slot2, int slot3, int slot4)
        {
            // nowEvolve must lie between 0 and equip_evolves.Length inclusive; outside that range,
            // or with no evolves, the result is 0.
            if (null == equip_evolves || equip_evolves.Length == 0 || nowEvolve < 0 || nowEvolve > equip_evolves.Length)
            {
                return 0;
            }
            CardMan cardm = Bean<CardMan>.Instance;
            //读出各个装备等级
            int currentLevelSlot1ItemId;
            int currentLevelSlot2ItemId;
            int currentLevelSlot3ItemId;
            int currentLevelSlot4ItemId;

            cardm.GetSuiteRelatedEquipIdSetByNowEvolveLevel(id, nowEvolve, out currentLevelSlot1ItemId, out currentLevelSlot2ItemId, out currentLevelSlot3ItemId, out currentLevelSlot4ItemId);

            int add = 
                (slot1 > 0 ? cardm.GetSuiteRelatdOneEquipPropertyByEvolveLevelAndIndex(id, nowEvolve, 1, propertyType) : 0) +
                (slot2 > 0 ? cardm.GetSuiteRelatdOneEquipPropertyByEvolveLevelAndIndex(id, nowEvolve, 2, propertyType) : 0) +
                (slot3 > 0 ? cardm.GetSuiteRelatdOneEquipPropertyByEvolveLevelAndIndex(id, nowEvolve, 3, propertyType) : 0) +
                (slot4 > 0 ? cardm.GetSuiteRelatdOneEquipPropertyByEvolveLevelAndIndex(id, nowEvolve, 4, propertyType) : 0);

            bool isEnergyStore = false;

            // && binds tighter than ||, so each line is one color pair. The property counts as an
            // energy store only when it is the init store of the suite's own color, for example
            // RED_INIT on a red suite but not on a green one.
            if( cell_type == CellType.CELL_TYPE_RED &&propertyType == EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_RED_INIT || 
                cell_type == CellType.CELL_TYPE_GREEN&&propertyType == EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_GREEN_INIT||
                cell_type == CellType.CELL_TYPE_BLUE&&propertyType == EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_BLUE_INIT||
                cell_type == CellType.CELL_TYPE_YELLOW&&propertyType == EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_YELLOW_INIT||
                cell_type == CellType.CELL_TYPE_PURPLE&&propertyType == EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_PURPLE_INIT)
            {
                isEnergyStore = true;
            }

            // Energy store properties also collect the shared EXTRA_ADD bonus from the same
            // counted slots.
            if(isEnergyStore)
            {
                //calculate current dram universal extra energy store max bonus
                add += 
                    (slot1 > 0 ?cardm.GetSuiteRelatdOneEquipPropertyByEvolveLevelAndIndex(id, nowEvolve, 1, EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_INIT_EXTRA_ADD) : 0) + 
                    (slot2 > 0 ?cardm.GetSuiteRelatdOneEquipPropertyByEvolveLevelAndIndex(id, nowEvolve, 2, EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_INIT_EXTRA_ADD) : 0) +
                    (slot3 > 0 ?cardm.GetSuiteRelatdOneEquipPropertyByEvolveLevelAndIndex(id, nowEvolve, 3, EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_INIT_EXTRA_ADD) : 0) +
                    (slot4 > 0 ?cardm.GetSuiteRelatdOneEquipPropertyByEvolveLevelAndIndex(id, nowEvolve, 4, EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_INIT_EXTRA_ADD) : 0);
            }

            // Evolve level 0 adds no evolve-level bonus. Example: a red suite asked for RED_INIT
            // with slots 1 and 3 set and nowEvolve 2 sums two slot lookups, two slot EXTRA_ADD
            // lookups and two evolve-level lookups.
            if (nowEvolve > 0)
            {
                add += cardm.GetSuiteRelatedPropertyByOnlyEvolveLevel(id, nowEvolve, propertyType);

                if (isEnergyStore)
                {
                    //calculate current dram universal extra energy store max bonus
                    add += cardm.GetSuiteRelatedPropertyByOnlyEvolveLevel(id, nowEvolve, EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_INIT_EXTRA_ADD);
                }
            }
            return add;
        }

        /// <summary>
        /// Returns the value of the first property of that type on the equip item. The result is 0
        /// when itemId is not positive, the item is missing or it has no such property.
        /// </summary>
        public int GetEquipAdd(EquipPropertyType propertyType, int itemId)
        {
            int add = 0;
            if(itemId > 0)
            {
                ConfEquipItem conf = Config.Get<ConfEquipItem>(itemId, true);
                if (null != conf )
                {
                    foreach (ConfEquipItem.Property interProperty in conf.properties)
                    {
                        if (interProperty.type == propertyType)
                        {
                            add = interProperty.value;
                            break;
                        }
                    }
                }
            }

            return add;
        }

        /// <summary>
        /// Scans the suite cards in star order and, for each, the whole bag, so the lowest-star
        /// owned card of the suite is returned. The cost grows with suite size times bag size.
        /// </summary>
        public DataCard TryFindCardInBag(DataCardSystem system)
        {
            foreach( int cardId in cards )
            {
                foreach( DataCard interDataCard in system.cards.Values )
                {
                    if( interDataCard.id == cardId )
                    {
                        return interDataCard;
                    }
                }
            }
            //如果没有，返回一张null的DataCard
            return null;
        }

		/// <summary>
		/// 获取卡牌的颜色ID
		/// </summary>
		/// <returns>The card color.</returns>
		public CardColor GetCardColor()
		{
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

		/// <summary>
		/// 获取关联的副本
		/// </summary>
		/// <returns>The source dungeons.</returns>
		public List<ConfDungeon> GetSourceDungeons()
		{
			List<ConfDungeon> vlist = new List<ConfDungeon>();
			// Ids with no ConfDungeon are skipped, so the list can be shorter than
			// source_dungeons.
			foreach (int vid in this.source_dungeons)
			{
				ConfDungeon vdungeon = Config.Get<ConfDungeon>(vid, true);
				if (vdungeon != null)
				{
					vlist.Add(vdungeon);
				}
			}
			return vlist;
		}
    }

    /// <summary>
    /// Referenced by id from ConfCardSuite.equip_evolves.
    /// </summary>
    [XmlType("equipevolve"), Serializable]
    public class ConfEquipEvolve
    {
        [ID]
        public int id;                                          /// <id>0</id>
        public int evolve_money;                                /// <evolve_money></evolve_money>
        public int[] evolve_equip_item_id;                      /// <evolve_equip_item_id></evolve_equip_item_id>
    }
    [XmlType("equipevolveproperty"), Serializable]
    public class ConfEquipEvolveProperty
    {
        [ID]
        public int id;                                          /// <id>0</id>
        /// <summary>
        /// Each entry pairs an equip property type with its value.
        /// </summary>
        public ConfEquipEvolveProperty.Property[] properties;   /// <properties></properties>

        [XmlType("evolve_property"), Serializable]
        public class Property
        {
            public EquipPropertyType type;                      /// <type>EQUIP_PROPERTY_ATTR_RED</type>
            public int value;                                   /// <value>10</value>
        }
    }
}
