/*
 * Enumerations for equipment, player and monster modifiers, buffs and debuffs, lotteries, modules,
 * map regions and rewards. Most members run sequentially from a zero default, while
 * BuffClearFlag's values are powers of two, and some members carry Comment attributes with labels.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
/// <summary>
/// ORANGE comes after PURPLE here but before it in CardColor, so no fixed offset maps one enum onto
/// the other.
/// </summary>
public enum EquipColor
{
	EQUIP_COLOR_NULL,
	EQUIP_COLOR_WHITE,//白色装备
	EQUIP_COLOR_GREEN,//绿色装备
	EQUIP_COLOR_BLUE,//蓝色装备
	EQUIP_COLOR_PURPLE,//紫色装备
	EQUIP_COLOR_ORANGE,//橙色装备
}



/// <summary>
/// Equipment bonuses, with one initial energy store member for each of the five element colors.
/// </summary>
public enum EquipPropertyType
{
    EQUIP_PROPERTY_NONE,
    EQUIP_PROPERTY_HP_INC,
    EQUIP_PROPERTY_HEAL_INC,
    EQUIP_PROPERTY_ATK_INC,
    EQUIP_PROPERTY_SKILL_CD_INIT_DEC,
    EQUIP_PROPERTY_SKILL_CD_DEC,
	EQUIP_PROPERTY_SKILL_LIMIT_INC,
    EQUIP_PROPERTY_ENERGY_STORE_RED_INIT,
    EQUIP_PROPERTY_ENERGY_STORE_GREEN_INIT,
    EQUIP_PROPERTY_ENERGY_STORE_BLUE_INIT,
    EQUIP_PROPERTY_ENERGY_STORE_YELLOW_INIT,
    EQUIP_PROPERTY_ENERGY_STORE_PURPLE_INIT,
    EQUIP_PROPERTY_BATTLE_FINISH_HEAL,
    EQUIP_PROPERTY_ENERGY_STORE_INIT_EXTRA_ADD,
    /// <summary>
    /// Its value is 14, the number of members above it including NONE, so it can bound a range over
    /// this enum.
    /// </summary>
    EQUIP_PROPERTY_MAX,
}
/// <summary>
/// Six exclusive states for an equipment slot, built from whether it is equipped, obtained or
/// forgeable, and whether the level requirement is met.
/// </summary>
public enum EquipCellType
{
	TYPE_EQUIPED,//已装备
	TYPE_UNEQUIPED_GOT_LEVEL_SATISFIED,//未装备已获得等级满足
	TYPE_UNEQUIPED_GOT_LEVEL_UNSATISFIEY,//未装备已获得等级不满足
	TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED,//未装备未获得可制造等级满足
	TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_UNSATISFIED,//未装备未获得可制造等级不满足
	TYPE_UNEQUIPED_UNGOT_UNFORGEABLE, //未装备未获得不可制造
}
/// <summary>
/// Where an equipment item came from, with EQUIP_FROM_NONE as the zero default.
/// </summary>
public enum EquipPathType
{
    EQUIP_FROM_NONE,
    EQUIP_FROM_VIP,
    EQUIP_FROM_RANKING,
    EQUIP_FROM_LOTTERY,
    EQUIP_FROM_DUNGEON,
	EQUIP_FROM_FORGE,
}


    /// <summary>
    /// Player property changes, each given as a percentage, with PROPERTY_CHANGE_NULL as zero.
    /// </summary>
    public enum PropertyChangeType
    {
        PROPERTY_CHANGE_NULL,
        PROPERTY_CHANGE_ATK_PERCENTAGE,
        PROPERTY_CHANGE_HP_PERCENTAGE,
        PROPERTY_CHANGE_DEF_PERCENTAGE,
        PROPERTY_CHANGE_HEAL_PERCENTAGE, 
        
    }

    /// <summary>
    /// Monster modifiers: attack or defense as percentages, defense as a constant, and damage
    /// percentages for each of the five element colors.
    /// </summary>
    public enum MonsterPropertyChangeType
    {
        MONSTER_PROP_NULL,
        MONSTER_PROP_ATK_PERCENTAGE,
        MONSTER_PROP_DEF_PERCENTAGE,
        MONSTER_PROP_DEF_CONST,
		MONSTER_PROP_DMG_PERCENTAGE_RED,
		MONSTER_PROP_DMG_PERCENTAGE_GREEN,
		MONSTER_PROP_DMG_PERCENTAGE_BLUE,
		MONSTER_PROP_DMG_PERCENTAGE_YELLOW,
		MONSTER_PROP_DMG_PERCENTAGE_PURPLE,

    }

    /// <summary>
    /// Ordered by growing effect: no change, then the action count alone, then the count together
    /// with a cooldown clear.
    /// </summary>
    public enum MonsterActionCastType
    {
        [Comment("不影响行动计数和cd")]
        MONSTER_ACTION_SILENT,
        [Comment("行动计数+1，不影响cd")]
        MONSTER_ACTION_ADD_COUNT,
        [Comment("行动计数+1，同时清cd")]
        MONSTER_ACTION_ADD_COUNT_AND_CLEAR_CD,
    }


    /// <summary>
    /// Buff trigger events, grouped as 4- and 5-cell removals, removals of special cells, cells
    /// leaving in each move direction, board resets, round start, drop to bottom, unlock and freeze
    /// removal.
    /// </summary>
    [FlagsAttribute()]
    public enum BuffTriggerType
    {
        BUFF_TRIGGER_NULL,
        BUFF_TRIGGER_CHANGE_PROPERTY,

        BUFF_TRIGGER_REMOVE_4,
        BUFF_TRIGGER_REMOVE_5,

        BUFF_TRIGGER_REMOVE_CROSS,
        BUFF_TRIGGER_REMOVE_MOVE_UP,
        BUFF_TRIGGER_REMOVE_MOVE_LEFT,
        BUFF_TRIGGER_REMOVE_MOVE_RIGHT,
        BUFF_TRIGGER_REMOVE_MOVE_DOWN,
        BUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION,//移动方向任意

        BUFF_TRIGGER_LEAVE_MOVE_UP,
        BUFF_TRIGGER_LEAVE_MOVE_LEFT,
        BUFF_TRIGGER_LEAVE_MOVE_RIGHT,
        BUFF_TRIGGER_LEAVE_MOVE_DOWN,
        BUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION,//移动方向任意
        
        BUFF_TRIGGER_RESET_CLEARED,
        BUFF_TRIGGER_RESET_NOT_CLEARED,

        BUFF_TRIGGER_ROUND_START,

        BUFF_TRIGGER_DROP_BOTTOM,
        BUFF_TRIGGER_UNLOCK,

        BUFF_TRIGGER_REMOVE_FREEZE,
    }
    
    /// <summary>
    /// Powers of two, so several clear conditions fit in one value; for example, ON_ATTACK |
    /// ON_NEW_BATTLE equals 5.
    /// </summary>
    [FlagsAttribute()]
public enum BuffClearFlag
{
    BUFF_CLEAR_FLAG_NULL = 0,   // 初始值，不要设置。
    BUFF_CLEAR_FLAG_ON_ATTACK = 1,    // 卡牌挥空。
    BUFF_CLEAR_FLAG_ON_DAMAGE = 2,    // 玩家受到攻击。
    BUFF_CLEAR_FLAG_ON_NEW_BATTLE = 4,    // 开始新战斗。
    /// <summary>
    /// Fourth bit, so all four conditions together make 15.
    /// </summary>
    BUFF_CLEAR_FLAG_BOARD_RESET = 8, 

}

    /// <summary>
    /// Covers the same kinds of events as BuffTriggerType plus HARMED, but in a different order, so
    /// the numbers differ; for example, REMOVE_4 is 2 in buffs and 11 here.
    /// </summary>
    public enum DebuffTriggerType
    {
        DEBUFF_TRIGGER_NULL,

        DEBUFF_TRIGGER_CHANGE_PROPERTY,

        DEBUFF_TRIGGER_ROUND_STRAT,

        DEBUFF_TRIGGER_RESET_CLEARED,
        DEBUFF_TRIGGER_RESET_NOT_CLEARED,
        DEBUFF_TRIGGER_HARMED,

        DEBUFF_TRIGGER_LEAVE_MOVE_UP,
        DEBUFF_TRIGGER_LEAVE_MOVE_DOWN,
        DEBUFF_TRIGGER_LEAVE_MOVE_LEFT,
        DEBUFF_TRIGGER_LEAVE_MOVE_RIGHT,
        DEBUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION,

        DEBUFF_TRIGGER_REMOVE_4,
        DEBUFF_TRIGGER_REMOVE_5,
        DEBUFF_TRIGGER_REMOVE_CROSS,
        DEBUFF_TRIGGER_REMOVE_MOVE_UP,
        DEBUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION,//移动方向任意
        DEBUFF_TRIGGER_REMOVE_MOVE_DOWN,
        DEBUFF_TRIGGER_REMOVE_MOVE_LEFT,
        DEBUFF_TRIGGER_REMOVE_MOVE_RIGHT,

        DEBUFF_TRIGGER_DROP_BOTTOM,
        DEBUFF_TRIGGER_UNLOCK,
        DEBUFF_TRIGGER_REMOVE_FREEZE,
    }

    /// <summary>
    /// Lottery kinds; Cash and FriendShip have the same values, 0 and 1, as in LotteryCostType.
    /// </summary>
    public enum LotteryType
    {
		LotteryType_Cash,        //强化石抽取
		LotteryType_FriendShip,      //友情点抽取
		LotteryType_VIP,          //VIP礼包
 
    }

    /// <summary>
    /// What a draw costs; Item and Free have no matching LotteryType member.
    /// </summary>
    public enum LotteryCostType
    {
        LotteryCostType_Cash,       
        LotteryCostType_FriendShip,  
        LotteryCostType_Item,      
        LotteryCostType_Free,


    }

    /// <summary>
    /// Game feature screens, numbered 0 for NONE up to 20 for MARKET in the order they are
    /// declared.
    /// </summary>
    public enum ModuleName
    {
        MODULE_NAME_NONE,
        MODULE_NAME_MAP,
        MODULE_NAME_TEAM,
        MODULE_NAME_CARD_BAG,
        MODULE_NAME_SOCIAL,
        MODULE_NAME_SHOP,
        MODULE_NAME_SELL,
        MODULE_NAME_UPGRADE,
        MODULE_NAME_EVOLVE,
        MODULE_NAME_ITEM_BAG,
        MODULE_NAME_ACTIVITY,
        MODULE_NAME_GALLERY,
        MODULE_NAME_GIFT_CODE,
        MODULE_NAME_INVITE_CODE,
        MODULE_NAME_SIGN,
        MODULE_NAME_LOGIN,
        MODULE_NAME_GALLERY_COLLECT,
        MODULE_NAME_CHAPTER_AWARD,
        MODULE_NAME_TASK,
        MODULE_NAME_EQUIP,
		MODULE_NAME_MARKET,
    }


    /// <summary>
    /// Serialized to XML under the type name mapregionflag; its values are 0 and 1.
    /// </summary>
    [XmlTypeAttribute("mapregionflag")]
    public enum MapReginFlag
    {
        MAP_REGION_FLAG_NONE,
        MAP_REGION_FLAG_ACTIVITY_SHOW,
    }

    /// <summary>
    /// Region kinds: a test region, the main world map and three kinds of activity, each labeled by
    /// its Comment attribute.
    /// </summary>
    public enum RegionType
    {
        [Comment("测试")]
        REGION_TEST,
        [Comment("主线普通")]
        REGION_WORLD_MAP,
        [Comment("奖励活动")]
        REGION_ACTIVITY_BONUS,
        [Comment("曜日活动")]
        REGION_ACTIVITY_WEEKDAY,
        [Comment("Boss活动")]
        REGION_ACTIVITY_BOSS,
    }

    /// <summary>
    /// Explicit values from 0 to 6 fix the number of each reward kind, even if the members are
    /// reordered.
    /// </summary>
    public enum BonusType
    {
        GIFT_ITEM_BONUS_CARD = 0,
        GIFT_ITEM_BONUS_ITEM = 1,
        GIFT_ITEM_BONUS_MONEY = 2,
        GIFT_ITEM_BONUS_CASH = 3,
        GIFT_ITEM_BONUS_FRIENDPOINT = 4,
        GIFT_ITEM_BONUS_EXP = 5,
        GIFT_ITEM_BONUS_SPIRIT = 6,
    }
}
