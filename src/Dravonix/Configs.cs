/*
 * Holds the XML-serializable configuration records the client reads, each mapped to an element
 * name by XmlType, along with small helpers that turn a record into display text, a lookup or a
 * random pick. The attribute markers on fields (ID, RefID, Min, Max, Locale, Optional and others)
 * state key, cross-reference and range rules for whatever reads these records; the classes
 * themselves check none of them. Item kinds derive from the abstract ConfItem, and subclasses
 * override its CanUse, AddedAsNew, isSoulStone and needShowOldFrame hooks to describe how that
 * kind behaves. Map areas, regions and dungeons link by id lists that are resolved through
 * Config.Get only when a helper runs, and the enumerating helpers skip ids whose lookup gives
 * null. Other helpers read shared state, such as Bean<GameData>.Instance for the role check and
 * Rand for random picks.
 */
namespace Dravonix
{
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System;

    /** 
        @defgroup data
        @{
    */
    [Serializable]
    [XmlType("visualeffectonMonster")]
    public class ConfVisualEffectOnMonster : ConfVisualEffect
    {
        public string effect_name;
        /// <summary>
        /// Chooses which monster set FilterMonsters returns from the effect; a value outside the
        /// four named filters makes it return default(DataIndexSet).
        /// </summary>
        public VisualEffectMonsterFilter filter;
        public VisualEffectOnMonsterType type;

        public ConfVisualEffectOnMonster() { }

        /// <summary>
        /// 按特效的Filter取传入的目标中的一部分
        /// </summary>
        /// <returns>The monsters.</returns>
        public DataIndexSet FilterMonsters(VisualEffect effect)
        {
            // Each case reads the effect's two sets, monsters for targets and sourceMonsters for
            // casters, and returns one set or a combination built by DataIndexSet's own methods.
            switch (filter)
            {
                case VisualEffectMonsterFilter.VISUAL_EFFECT_MONSTER_ON_SOURCE_AND_TARGET:
                    // Combines the target set with the source set through DataIndexSet.Union.
                    return effect.monsters.Union(effect.sourceMonsters);
                case VisualEffectMonsterFilter.VISUAL_EFFECT_MONSTER_ON_SOURCE:
                    return effect.sourceMonsters;
                case VisualEffectMonsterFilter.VISUAL_EFFECT_MONSTER_ON_TARGET:
                    return effect.monsters;
                case VisualEffectMonsterFilter.VISUAL_EFFECT_MONSTER_ON_TARGET_EXCEPT_SOURCE:
                    // Calls Except on the target set with the source set as argument, so casters
                    // that are also targets are taken out of the result.
                    return effect.monsters.Except(effect.sourceMonsters);
                default:
                    break;
            }

            // Reached only for a filter value that none of the four cases names, for example an
            // integer cast into the enum.
            return default(DataIndexSet);
        }

        public enum VisualEffectOnMonsterType
        {
            VISUAL_EFFECT_ON_MONSTER_2D, 
            VISUAL_EFFECT_ON_MONSTER_3D, 
            VISUAL_EFFECT_ON_MONSTER_3D_CLOSE_UP
        }

        public enum VisualEffectMonsterFilter
        {
            /// <summary>
            /// 施展者或目标者身上的效果
            /// </summary>
            VISUAL_EFFECT_MONSTER_ON_SOURCE_AND_TARGET,
            /// <summary>
            /// Used by FilterMonsters to return only the caster set.
            /// </summary>
            VISUAL_EFFECT_MONSTER_ON_SOURCE,
            /// <summary>
            /// Used by FilterMonsters to return only the target set.
            /// </summary>
            VISUAL_EFFECT_MONSTER_ON_TARGET,
            /// <summary>
            /// Used by FilterMonsters to return the targets with the casters taken out.
            /// </summary>
            VISUAL_EFFECT_MONSTER_ON_TARGET_EXCEPT_SOURCE,
        }
    }

    /// <summary>
    /// Position-anchored counterpart of ConfVisualEffectOnMonster: it has no filter, only an effect
    /// name and an anchor type.
    /// </summary>
    [Serializable]
    [XmlType("visualeffectonposition")]
    public class ConfVisualEffectOnPosition : ConfVisualEffect
    {
        public string effect_name;
        public VisualEffectOnPositionType type;


        public enum VisualEffectOnPositionType
        {
            VISUAL_EFFECT_ON_POSITION_2D_CENTER, 
            VISUAL_EFFECT_ON_POSITION_2D_BOARD, 
            VISUAL_EFFECT_ON_POSITION_2D_CARD_SLOT, 
            VISUAL_EFFECT_ON_POSITION_2D_HEALTHBAR,
            VISUAL_EFFECT_ON_POSITION_2D_ATTACK_STORE,
            VISUAL_EFFECT_ON_POSITION_2D_SCENE_CENTER, 
            VISUAL_EFFECT_ON_POSITION_3D_CENTER,
        }
    }

    /// <summary>
    /// One gallery entry: a reward bundle of cash, money, friend points, an optional item and an
    /// optional card, plus the ids of the member cards.
    /// </summary>
    [Serializable]
    [XmlType("gallery")]
    public class ConfGallery
    {
        [ID]
        public int id = 0;
        [Locale]
        public string name;
        [Locale]
        public string desc;
        [Icon]
        public string icon;

        [Min(0)]
        public int cash = 0;
        [Min(0)]
        public int money = 0;
        [Min(0)]
        public int friendpoint = 0;
        /// <summary>
        /// item_id and card_id set ignoreZero on their RefID, unlike members, which fits their 0
        /// defaults standing for no item or no card.
        /// </summary>
        [RefID(dict = typeof(ConfItem), ignoreZero = true)]
        public int item_id = 0;
        [Min(0)]
        public int item_count = 0;
        [RefID(dict = typeof(ConfCard), ignoreZero = true)]
        public int card_id = 0;
        [Min(0)]
        public int card_level = 0;

        /// <summary>
        /// The empty-array default gives callers a zero-length array rather than null when the XML
        /// leaves the element out, because the serializer keeps initializer values for absent
        /// elements.
        /// </summary>
        [RefID(dict = typeof(ConfCard))]
        public int[] members = new int[0];

        public ConfGallery() { }
    }

    /// <summary>
    /// A localized tip tied to a prerequisite dungeon; pre_dungeonid may be 0 because its RefID
    /// sets ignoreZero.
    /// </summary>
    [XmlType("tip")]
    public class ConfRoleTip
    {
        [RefID(dict = typeof(ConfDungeon), ignoreZero = true)]
        public int pre_dungeonid;
        [Locale]
        public string locale;
        public ConfRoleTip() { }
    }

    //装备
    [Serializable]
    [XmlType("equipitem")]
    public class ConfEquipItem : ConfItem
    {
        /// <summary>
        /// May be null or hold null entries; FormatPropertyDesc checks both before reading an
        /// entry.
        /// </summary>
        public Property[] properties;
        public int card_level_need;
        //装备品质
        public EquipColor color;
        //锻炼所需材料
        [Optional]
        public ForgeMaterial[] forge_materials_needed;
        //锻炼所需的锻造银两
        public int forge_need_money;
        //装备获取途径
        public EquipPathType[] path_types;
        //从关卡获取
        [RefID(dict = typeof(ConfDungeon))]
        [Optional]
        public int[] path_dungeons;

        public ConfEquipItem() { }

        /// <summary>
        /// 装备自身不能被使用
        /// </summary>
        /// <returns>The use.</returns>
        public override Result CanUse()
        {
            // Overrides the base default of Success, so any caller that asks CanUse before using
            // an item turns equipment away.
            return Result.ItemUse_Not_Usable;
        }

        public override bool AddedAsNew()
        {
            // Unlike the base default of true, equipment does not report itself as newly added.
            return false;
        }

        public override bool isSoulStone()
        {
            return false;
        }

        public override bool needShowOldFrame()
        {
            return false;
        }

        /// <summary>
        /// 获得框的颜色
        /// </summary>
        /// <returns>The frame card color.</returns>
        public CardColor GetFrameCardColor()
        {
            // Maps each of the five listed equipment colours one to one onto its CARD_COLOR_EQUIP
            // counterpart; any value not listed falls through to CARD_COLOR_NULL.
            switch (color)
            {
                case EquipColor.EQUIP_COLOR_WHITE:
                    return CardColor.CARD_COLOR_EQUIP_WHITE;
                case EquipColor.EQUIP_COLOR_GREEN:
                    return CardColor.CARD_COLOR_EQUIP_GREEN;
                case EquipColor.EQUIP_COLOR_BLUE:
                    return CardColor.CARD_COLOR_EQUIP_BLUE;
                case EquipColor.EQUIP_COLOR_ORANGE:
                    return CardColor.CARD_COLOR_EQUIP_ORANGE;
                case EquipColor.EQUIP_COLOR_PURPLE:
                    return CardColor.CARD_COLOR_EQUIP_PURPLE;
            }

            return CardColor.CARD_COLOR_NULL;
        }

        /// <summary>
        /// 组织出装备属性描述
        /// </summary>
        /// <returns>The property desc.</returns>
        public string FormatPropertyDesc()
        {
            // Builds one line per non-null property, each ending in a newline, so two properties
            // give "first\nsecond\n" with a trailing newline, and a null or empty array gives
            // string.Empty.
            string propertyDesc = string.Empty;

            if (properties != null)
            {
                foreach (Property p in properties)
                {
                    if (p != null)
                    {
                        // The key is a fixed prefix plus the property type's integer value, so a
                        // type whose value is 3 uses key mainmenu.equip.property.3, and the
                        // property value's text goes to Locale.L as the second argument.
                        propertyDesc += Locale.L("mainmenu.equip.property." + (int)p.type, p.value.ToString());
                        propertyDesc += '\n';
                    }
                }
            }

            return propertyDesc;
        }

        /// <summary>
        /// Joins the label for each recognised path type with commas, in array order, then passes
        /// the joined text to Locale.L under the outer path.from key.
        /// </summary>
        public string FormatPathSourceText()
        {
            string pathText = string.Empty;

            if (path_types != null)
            {
                foreach (EquipPathType t in path_types)
                {
                    // Each branch adds a comma only after pathText is already non-empty, so [VIP,
                    // FORGE] gives "vip label,forge label" with no leading comma; a repeated type
                    // repeats its label, and a type outside these four adds nothing.
                    if (t == EquipPathType.EQUIP_FROM_VIP)
                    {
                        if (!string.IsNullOrEmpty(pathText))
                        {
                            pathText += ",";
                        }
                        pathText += Locale.L("mainmenu.equip.stone.path.from.vip");
                    }
                    else if (t == EquipPathType.EQUIP_FROM_RANKING)
                    {
                        if (!string.IsNullOrEmpty(pathText))
                        {
                            pathText += ",";
                        }
                        pathText += Locale.L("mainmenu.equip.stone.path.from.ranking");
                    }
                    else if (t == EquipPathType.EQUIP_FROM_FORGE)
                    {
                        if (!string.IsNullOrEmpty(pathText))
                        {
                            pathText += ",";
                        }
                        pathText += Locale.L("mainmenu.equip.stone.path.from.forge");
                    }
                    else if (t == EquipPathType.EQUIP_FROM_LOTTERY)
                    {
                        if (!string.IsNullOrEmpty(pathText))
                        {
                            pathText += ",";
                        }
                        pathText += Locale.L("mainmenu.equip.stone.path.from.lottery");
                    }
                }
            }

            // Runs even when pathText is empty, as with null path_types or no recognised type, so
            // the outer key is still resolved.
            return Locale.L("mainmenu.equip.stone.path.from", pathText);
        }

        //基础属性
        [Serializable]
        [XmlType("equip_property")]
        public class Property
        {
            public EquipPropertyType type;
            public int value;
            public Property() { }
        }

        //锻造材料
        [Serializable]
        [XmlType("forge_material")]
        public class ForgeMaterial
        {
            [RefID(dict = typeof(ConfItem))]
            public int material_id;
            public int count;

            public ForgeMaterial() { }
        }
    }

    //装备强化材料
    [Serializable]
    [XmlType("equipmaterialitem")]
    public class ConfEquipMaterialItem : ConfItem
    {
        public enum Type
        {
            /// <summary>
            /// Explicit values 0 and 1 fix the numbers that stand for each material kind.
            /// </summary>
            MATERIAL_TYPE_MATERIAL = 0,
            MATERIAL_TYPE_STONE = 1
        }

        public Type material_type;

        //装备品质
        public EquipColor color;
        //锻炼所需材料
        [Optional]
        public ForgeMaterial[] forge_materials_needed;
        //锻炼所需的锻造银两
        public int forge_need_money;

        //装备获取途径
        public EquipPathType[] path_types;
        //从关卡获取
        [RefID(dict = typeof(ConfDungeon))]
        [Optional]
        public int[] path_dungeons;

        public ConfEquipMaterialItem() { }

        /// <summary>
        /// 装备不能被使用
        /// </summary>
        /// <returns>The use.</returns>
        public override Result CanUse()
        {
            // Like equipment, materials override the base Success, so they are turned away when
            // asked to be used.
            return Result.ItemUse_Not_Usable;
        }

        public override bool AddedAsNew()
        {
            return false;
        }

        public override bool isSoulStone()
        {
            return false;
        }

        public override bool needShowOldFrame()
        {
            return false;
        }

        /// <summary>
        /// 获得框的颜色
        /// </summary>
        /// <returns>The frame card color.</returns>
        public CardColor GetFrameCardColor()
        {
            // Same mapping as ConfEquipItem.GetFrameCardColor: five listed colours map to their
            // CARD_COLOR_EQUIP forms, and anything else maps to CARD_COLOR_NULL.
            switch (color)
            {
                case EquipColor.EQUIP_COLOR_WHITE:
                    return CardColor.CARD_COLOR_EQUIP_WHITE;
                case EquipColor.EQUIP_COLOR_GREEN:
                    return CardColor.CARD_COLOR_EQUIP_GREEN;
                case EquipColor.EQUIP_COLOR_BLUE:
                    return CardColor.CARD_COLOR_EQUIP_BLUE;
                case EquipColor.EQUIP_COLOR_ORANGE:
                    return CardColor.CARD_COLOR_EQUIP_ORANGE;
                case EquipColor.EQUIP_COLOR_PURPLE:
                    return CardColor.CARD_COLOR_EQUIP_PURPLE;
            }

            return CardColor.CARD_COLOR_NULL;
        }

        /// <summary>
        /// 组织出装备来源描述
        /// </summary>
        /// <returns>The path source text.</returns>
        public string FormatPathSourceText()
        {
            string pathText = string.Empty;

            if (path_types != null)
            {
                foreach (EquipPathType t in path_types)
                {
                    // Same comma and key rules as ConfEquipItem.FormatPathSourceText, applied to
                    // this item's path_types.
                    if (t == EquipPathType.EQUIP_FROM_VIP)
                    {
                        if (!string.IsNullOrEmpty(pathText))
                        {
                            pathText += ",";
                        }
                        pathText += Locale.L("mainmenu.equip.stone.path.from.vip");
                    }
                    else if (t == EquipPathType.EQUIP_FROM_RANKING)
                    {
                        if (!string.IsNullOrEmpty(pathText))
                        {
                            pathText += ",";
                        }
                        pathText += Locale.L("mainmenu.equip.stone.path.from.ranking");
                    }
                    else if (t == EquipPathType.EQUIP_FROM_FORGE)
                    {
                        if (!string.IsNullOrEmpty(pathText))
                        {
                            pathText += ",";
                        }
                        pathText += Locale.L("mainmenu.equip.stone.path.from.forge");
                    }
                    else if (t == EquipPathType.EQUIP_FROM_LOTTERY)
                    {
                        if (!string.IsNullOrEmpty(pathText))
                        {
                            pathText += ",";
                        }
                        pathText += Locale.L("mainmenu.equip.stone.path.from.lottery");
                    }
                }
            }

            return Locale.L("mainmenu.equip.stone.path.from", pathText);
        }

        //锻造材料
        [Serializable]
        [XmlType("forge_material")]
        public class ForgeMaterial
        {
            /// <summary>
            /// The RefID here targets ConfEquipMaterialItem rather than ConfItem, so a material's
            /// forge inputs are checked against the material records.
            /// </summary>
            [RefID(dict = typeof(ConfEquipMaterialItem))]
            public int material_id;
            public int count;

            public ForgeMaterial() { }
        }
    }

    [Serializable]
    [XmlType("giftitem")]
    public class ConfGiftItem : ConfItem
    {
        public enum GiftType
        {
            GIFT_ITEM_NORMAL,
            GIFT_ITEM_RANDOM,// 随机礼包
            GIFT_ITEM_CHOOSE,// 玩家选择
        }

        /// <summary>
        /// An absent element leaves the gift as GIFT_ITEM_NORMAL.
        /// </summary>
        public GiftType gift_item_type = GiftType.GIFT_ITEM_NORMAL;
        /// <summary>
        /// Defaults to an empty array, so a gift with no bonus elements enumerates nothing instead
        /// of being null.
        /// </summary>
        public Bonus[] gift_item_bonuses = new Bonus[0];

        public ConfGiftItem() {}

        public override bool isSoulStone()
        {
            return false;
        }

        public override bool needShowOldFrame()
        {
            // Gifts answer true, unlike equipment and materials, which both answer false.
            return true;
        }

        /// <summary>
        /// One entry of a gift's contents: gift_item_bonus_type together with bonusid and count
        /// names what is granted, and weight and card_level are stored beside them.
        /// </summary>
        [Serializable]
        [XmlType("gift_item_bonus")]
        public class Bonus
        {
            public int id = 0;
            public BonusType gift_item_bonus_type;
            public int bonusid = 0;
            public int count = 0;
            public int weight = 0;
            public int card_level = 0;

            public Bonus() { }
        }
    }

    /// <summary>
    /// Abstract base of every item record: it holds the shared id, localized name and tips, icon,
    /// sell fields and lottery rarity, plus four behaviour hooks. CanUse and AddedAsNew have
    /// defaults that allow use and report the item as new (Success and true), while isSoulStone and
    /// needShowOldFrame have no default and each concrete item class must supply them.
    /// </summary>
    [Serializable]
    public abstract class ConfItem
    {
        [ID]
        public int itemid;
        [Locale]
        public string name;
        [Icon]
        public string icon;
        [Locale]
        public string tips; 
        public ItemType item_type;
        public bool can_sell;
        public int sell_money;
        /// <summary>
        /// The Min and Max markers bound lottery_rareness to 1 through 5 for whatever checks these
        /// attributes; nothing in this class enforces it.
        /// </summary>
        [Min(1), Max(5)]
        public int lottery_rareness;

        /// <summary>
        /// Name and Tips pass the stored key to Locale.L on each read; this class keeps no
        /// translated copy.
        /// </summary>
        public string Name { get { return Locale.L(name); } }
        public string Tips { get { return Locale.L(tips); } }

        public enum ItemType
        {
            ITEM_TYPE_SPECIAL,
            ITEM_TYPE_GIFT,
            ITEM_TYPE_EQUIP,
            ITEM_TYPE_EQUIP_MATERIAL,
        }

        public virtual Result CanUse()
        {
            // Default for kinds that do not override CanUse, such as ConfGiftItem.
            return Result.Success;
        }

        public virtual bool AddedAsNew()
        {
            return true;
        }

        public abstract bool isSoulStone(); 
        public abstract bool needShowOldFrame();
    }

    /// <summary>
    /// An item whose kind is chosen by special_item_key from the Type list, with special_item_value
    /// as its number.
    /// </summary>
    [Serializable]
    [XmlType("specialitem")]
    public class ConfSpecialItem : ConfItem
    {
        public enum Type
        {
            SPECIAL_ITEM_MONEY,
            SPECIAL_ITEM_CASH,
            SPECIAL_ITEM_FRIENDPOINT, 
            SPECIAL_ITEM_EXP,
            SPECIAL_ITEM_SPIRIT,
            SPECIAL_ITEM_TOKEN,
            SPECIAL_ITEM_STONE,
            SPECIAL_ITEM_VIPEXP
        }

        public Type special_item_key;
        public int special_item_value;

        public ConfSpecialItem() { }

        public override Result CanUse()
        {
            // The checks run in a fixed order: the role check comes first, so a TOKEN reports
            // RoleNotExist when no role exists; a TOKEN with a role gives ItemUse_Not_Usable, and
            // every other key gives Success.
            var gameData = Bean<GameData>.Instance;

            if (!gameData.hasRole)
            {
                return Result.RoleNotExist;
            }

            if (special_item_key == Type.SPECIAL_ITEM_TOKEN)
            {
                return Result.ItemUse_Not_Usable;
            }

            return Result.Success;
        }

        public override bool AddedAsNew()
        {
            // TOKEN and STONE are the only keys excluded, so MONEY gives true and STONE gives
            // false.
            return special_item_key != Type.SPECIAL_ITEM_TOKEN && special_item_key != Type.SPECIAL_ITEM_STONE;
        }

        public override bool isSoulStone()
        {
            // STONE is the only key that counts as a soul stone, and needShowOldFrame below tests
            // the same key, so for any key the two hooks return opposite values.
            return special_item_key == Type.SPECIAL_ITEM_STONE;
        }

        public override bool needShowOldFrame()
        {
            return special_item_key != Type.SPECIAL_ITEM_STONE;
        }
    }

    [Serializable]
    [XmlType("maparea")]
    public class ConfMapArea
    {
        [ID]
        public int id;
        [Locale]
        public string name;
        public MapAreaType type;
        [RefID(dict = typeof(ConfRegion))]
        public List<int> region_ids = new List<int>();

        public string Name { get { return Locale.L(name); } }

        /// <summary>
        /// Runs as an iterator, so each region lookup happens as the caller advances, in region_ids
        /// order; ids whose lookup gives null are skipped, so three ids with one unresolved give
        /// two regions.
        /// </summary>
        public IEnumerable<ConfRegion> GetRegions()
        {
            foreach (int id in region_ids)
            {
                var r = Config.Get<ConfRegion>(id, true);
                if (r != null)
                {
                    yield return r;
                }
            }
        }

        /// <summary>
        /// Indexes region_ids directly, so index must lie in [0, Count) or List throws
        /// ArgumentOutOfRangeException; unlike GetRegions, it returns the lookup result as is,
        /// including null.
        /// </summary>
        public ConfRegion GetRegion(int index)
        {
            return Config.Get<ConfRegion>(region_ids[index], true);
        }

        public enum MapAreaType
        {
            MAP_AREA_TYPE_NONE,
            MAP_AREA_TYPE_GLOBAL,
            MAP_AREA_TYPE_ACTIVITY
        }
    }

    [Serializable]
    [XmlType("region")]
    public class ConfRegion
    {
        [ID]
        public int id;

        public RegionType type;

        [Locale]
        public string name;
        [Locale]
        public string desc;
        [Icon]
        public string icon;
        public string background;
        [Min(-1)]
        public int daily_enter_count;
        [RefID(dict = typeof(ConfDungeon))]
        public List<int> dungeon_ids = new List<int>();

        public string Name { get { return Locale.L(name); } }
        public string Desc { get { return Locale.L(desc); } }

        /// <summary>
        /// XmlIgnore keeps this computed sequence out of serialization. Each read starts a fresh
        /// lazy pass over dungeon_ids and yields a new MapDungeon, carrying this region's id, for
        /// each id that resolves to a ConfDungeon; ids that do not resolve are skipped, and the
        /// looked-up record itself is not kept.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<MapDungeon> MapDungeons
        {
            get
            {
                foreach (var dungeonId in dungeon_ids)
                {
                    var conf = Config.Get<ConfDungeon>(dungeonId, true);
                    if (conf != null)
                    {
                        yield return new MapDungeon{
                            dungeonid = dungeonId,
                            regionid = id,
                        };
                    }
                }
            }
        }

        public bool HasDungeon(int dungeonid)
        {
            // A linear search over dungeon_ids, so its cost grows with the list length.
            return dungeon_ids.IndexOf(dungeonid) != -1;
        }
    }

    [Serializable]
    [XmlType("market")]
    public class ConfMarket
    {
        [ID]
        public int id;
        public BonusType sale_type;
        public int saleid;
        public int sale_count;
        [Min(0)]
        public int count;
        [Min(1), Optional]
        public int card_level;
        public int weight;
        [Min(1)]
        public int sale_position;
        public ConfLevelRange level_range;
        [Min(0)]
        public int need_cash;
        [Min(0)]
        public int need_friend_point;
        [Min(0)]
        public int need_money;
        [Min(0)]
        public int need_medal;

        public ConfMarket() {}

        /// <summary>
        /// Shows at most one currency: the first positive price in the order cash, medal, money,
        /// friend point. For example, need_cash 0, need_medal 5 and need_money 100 give the medal
        /// label with "5", and all four at zero give string.Empty.
        /// </summary>
        public string GetBuyCostLabel()
        {
            if (need_cash > 0)
            {
                return Locale.L("mainmenu.market.buy.cost.cash", need_cash.ToString());
            }
            else if (need_medal > 0)
            {
                return Locale.L("mainmenu.market.buy.cost.medal", need_medal.ToString());
            }
            else if (need_money > 0)
            {
                return Locale.L("mainmenu.market.buy.cost.money", need_money.ToString());
            }
            else if (need_friend_point > 0)
            {
                return Locale.L("mainmenu.market.buy.cost.friendpoint", need_friend_point.ToString());
            }
            return string.Empty;
        }
    }

    [Serializable]
    [XmlType("music")]
    public class ConfMusic
    {
        [Music]
        public string main_menu;
        [Music]
        public string login;
        [Music]
        public string start_film;
        [Music]
        public string fight_result;
        [Music]
        public string new_card;
        public ConfMusic() { }
    }

    [Serializable]
    [XmlType("musiclen")]
    public class ConfMusicLen
    {
        /// <summary>
        /// Fallback length in seconds, returned when a music name has no entry.
        /// </summary>
        const float FAIL_DEFAULT_LEN = 1.0f; 
        public SerializableDictionary<string, float> len;

        public ConfMusicLen() {}

        /// <summary>
        /// Looks up the exact name; an unknown name logs a warning with the name and the fallback,
        /// then returns FAIL_DEFAULT_LEN instead of throwing.
        /// </summary>
        public float GetLengthSecond(string name)
        {
            if (len.ContainsKey(name))
            {
                return len[name];
            }
            LogMan.Warning("fail to find length of music {0}, use {1} instead", name, FAIL_DEFAULT_LEN);
            return FAIL_DEFAULT_LEN;
        }
    }

    [Serializable]
    [XmlType("sound")]
    public class ConfSound
    {
        public string levelUpProgressLoop;
        public string friendPageDrop;
        public string generalOk;
        public string generalBack;

        public string createRoleAlalei;
        public string createRoleGangTieXia;
        public string createRoleMingRen;
        public string createRoleBaQiao;

        public string tenRollCashLottery;
        public string tenRollFriendLottery;
        public string tenRollVipLottery;
        public ConfSound() {}
    }

    [Serializable]
    [XmlType("clientconst")]
    public class ConfClientNetworkConst
    {
        /// <summary>
        /// Stays 1 when the XML leaves the element out.
        /// </summary>
        public int commit_retry_max = 1;
        public ConfClientNetworkConst() {}
    }

    [Serializable]
    [XmlType("random_server")]
    public class ConfRandomServer
    {
        public string address;
        public int[] random_port = new int[0];

        public ConfRandomServer() {}

        /// <summary>
        /// Returns -1 as the no-port value when random_port is null; otherwise the choice is left
        /// to Rand.RandomSelect, which also receives the empty default array.
        /// </summary>
        public int GetRandomPort()
        {
            if (random_port != null)
            {
                return Rand.RandomSelect(random_port);
            }

            return -1;
        }
    }

    [Serializable]
    [XmlType("server")]
    public class ConfServer
    {
        public string name;
        public int serverid;
        [Optional]
        public bool test;
        [Optional]
        public bool is_new;
        public ConfRandomServer[] address_list = new ConfRandomServer[0];

        public ConfServer() {}

        /// <summary>
        /// Returns null when address_list is null; otherwise Rand.RandomSelect picks among the
        /// entries.
        /// </summary>
        public ConfRandomServer GetRandomServer()
        {
            if (address_list != null)
            {
                return Rand.RandomSelect(address_list);
            }

            return null;
        }
    }

    [Serializable]
    [XmlType("serverconst")]
    public class ConfServerConst
    {
        /// <summary>
        /// The initializer strings stay in place when the XML omits these elements;
        /// server_status_url holds a {0} placeholder for a value to be inserted later.
        /// </summary>
        public string log_server_url = "http://bugreport.example/grandline/fileuploadservlet";
        public string server_status_url = "http://status.example/cgi-bin/chkserver?{0}";
        public ConfServer[] server_list;
        public ConfServerConst() {}
    }

    /// <summary>
    /// Has the same XML name and the same two fields as ConfTopListLevelRange; ConfMarket and
    /// ConfTopListBonus use this class for their level_range field.
    /// </summary>
    [Serializable]
    [XmlType("level_range")]
    public class ConfLevelRange
    {
        public int level_min;
        public int level_max;
        public ConfLevelRange() {}
    }

    /// <summary>
    /// One ranking list tied to a dungeon, with its kind given by TopListType; bonus_time is kept
    /// as raw text and refresh_time as an integer.
    /// </summary>
    [Serializable]
    [XmlType("toplist")]
    public class ConfTopList
    {
        [ID]
        public int id;
        [RefID(dict=typeof(ConfDungeon))]
        public int dungeonid;
        [Locale]
        public string name;
        public TopListType type;
        public string bonus_time;
        public int refresh_time;

        public ConfTopList() {}

        public enum TopListType
        {
            TOP_LIST_NONE,
            TOP_LIST_COOK,
            TOP_LIST_DAMAGE,
        }
    }

    /// <summary>
    /// A reward bundle for a ranking list, gated by level_range, with the same fields as
    /// ConfGallery's rewards plus medal; item_id and card_id may be 0 under ignoreZero.
    /// </summary>
    [Serializable]
    [XmlType("bonus")]
    public class ConfTopListBonus
    {
        [ID]
        public int id;
        public ConfLevelRange level_range;
        [Min(0)]
        public int cash;
        [Min(0)]
        public int money;
        [Min(0)]
        public int friendpoint;
        [Min(0)]
        public int medal;
        [RefID(dict = typeof(ConfItem), ignoreZero=true)]
        public int item_id;
        [Min(0)]
        public int item_count;
        [RefID(dict = typeof(ConfCard), ignoreZero=true)]
        public int card_id;
        [Min(0)]
        public int card_level;
    }

    [Serializable]
    [XmlType("level_range")]
    public class ConfTopListLevelRange
    {
        public int level_min;
        public int level_max;

        public ConfTopListLevelRange() {}
    }

    /// <summary>
    /// One starting-team option: a leader card, member card ids and per-card level entries, with
    /// Name and Tip passed through Locale.L on read.
    /// </summary>
    [Serializable]
    [XmlType("newteam")]
    public class ConfNewRoleTeam
    {
        [RefID(dict = typeof(ConfCard))]
        public int leaderid;
        [Locale]
        public string name;
        [Locale]
        public string tip;
        [RefID(dict = typeof(ConfCard))]
        public int[] memberids = new int[0];
        public Card[] cards = new Card[0];

        public string Name { get { return Locale.L(name); } }
        public string Tip { get { return Locale.L(tip); } }

        [Serializable]
        [XmlType("card")]
        public class Card
        {
            [RefID(dict = typeof(ConfCard))]
            public int id;
            /// <summary>
            /// Min(1) marks 1 as the lowest level a starting card may have.
            /// </summary>
            [Min(1)]
            public int lv;
        }
    }

    [Serializable]
    [XmlType("randomnames")]
    public class ConfRandomNames
    {
        public NameConstituteRule[] random_name_constitute_rules;
        /// <summary>
        /// Weights that match random_name_constitute_rules by index; GetRandomName picks a rule
        /// index from these.
        /// </summary>
        [Min(0)]
        public int[] random_name_constitute_rule_ratios;
        public string[] name_independent = new string[0];
        public string[] name_prefix = new string[0];
        public string[] name_middle = new string[0];
        public string[] name_food = new string[0];
        public string[] name_postfix = new string[0];

        public ConfRandomNames() {}

        /// <summary>
        /// Picks a rule index by weight, then walks that rule's pos list in order, adding one
        /// random entry from the matching word array for each position. A rule [PREFIX, FOOD,
        /// POSTFIX] therefore builds prefix, food and postfix joined with no separator.
        /// </summary>
        public string GetRandomName()
        {
            string randomName = string.Empty;
            int ruleIndex = Rand.RandomSelectByWeight(random_name_constitute_rule_ratios);

            // An index outside the rules array, including a negative result, skips building and
            // returns the empty name.
            if (ruleIndex >= 0 && ruleIndex < random_name_constitute_rules.Length)
            {
                // Positions that match none of the five listed values add nothing to the name.
                foreach (var rule in random_name_constitute_rules[ruleIndex].pos)
                {
                    if (rule == NameConstitutePos.NAME_INDEPENDENT)
                    {
                        randomName += Rand.RandomSelect(name_independent);
                    }
                    else if (rule == NameConstitutePos.NAME_PREFIX)
                    {
                        randomName += Rand.RandomSelect(name_prefix);
                    }
                    else if (rule == NameConstitutePos.NAME_MIDDLE)
                    {
                        randomName += Rand.RandomSelect(name_middle);
                    }
                    else if (rule == NameConstitutePos.NAME_FOOD)
                    {
                        randomName += Rand.RandomSelect(name_food);
                    }
                    else if (rule == NameConstitutePos.NAME_POSTFIX)
                    {
                        randomName += Rand.RandomSelect(name_postfix);
                    }
                }
            }

            return randomName;
        }

        [Serializable]
        [XmlType("name_constitute_rule")]
        public class NameConstituteRule
        {
            public NameConstitutePos[] pos;
        }
    }

    [Serializable]
    [XmlType("roleconst")]
    public class ConfRoleConst
    {
        public int max_level;
        public long sp_recover_span_second = 600;
        // 对于不是自己好友的卡能得到的友情点
        public int not_friend_friendpoint_bonus = 0;
        // 对于自己好友的卡能得到的友情点
        public int friend_friendpoint_bonus;
        public int friendpoint_refresh_time;
        public int friend_recommend_elapse;
        public int full_refond_sp_on_dungeon_fail_lessequal_level = 0;
        public int partial_refond_sp_percentage = 0;
        public int gift_code_length;
        public int ranking_normal_list_end = 50;
        public int invite_code_open_level = 0;
        public int invite_code_billing_rebate_percentage = 0;
        public int invite_code_inviter_bonus_item_id = 0;
        public int invite_code_invitee_bonus_item_id = 0;
        public string invite_message;
        [Locale]
        public string notification_sp_full_recover;
        [Locale]
        public string notification_ios_action;
        [Locale]
        public string notification_android_title;
        public string mail_burn_time;

        /// <summary>
        /// Parsed on each read with TimeSpan.Parse, so "02:30" gives 2 hours 30 minutes and
        /// "1.12:00:00" gives 1 day 12 hours; a null or empty string gives TimeSpan.Zero, and a
        /// malformed string throws FormatException when the property is read, not when the record
        /// loads.
        /// </summary>
        [XmlIgnore]
        public TimeSpan MailBurnTime {
            get {
                return string.IsNullOrEmpty(mail_burn_time) ? TimeSpan.Zero : TimeSpan.Parse(mail_burn_time);
            }
        }

        public ConfEverydayNotification[] everyday_notifications = new ConfEverydayNotification[0];

        /// <summary>
        /// One daily notification with localized content; time is read the same way as
        /// mail_burn_time.
        /// </summary>
        [Serializable]
        [XmlType("notification")]
        public class ConfEverydayNotification
        {
            public string time;
            [Locale]
            public string content;

            [XmlIgnore]
            public TimeSpan NotificationTime {
                get {
                    // "20:00" gives a 20-hour TimeSpan; a null or empty string gives zero, and a
                    // malformed string throws FormatException on read.
                    return string.IsNullOrEmpty(time) ? TimeSpan.Zero : TimeSpan.Parse(time);
                }
            }
        }
    }

    [Serializable]
    [XmlType("rolecreate")]
    public class ConfRoleCreate
    {
        [Min(0)]
        public int init_money;
        [Min(0)]
        public int init_cash;
        public ConfNewRoleTeam[] init_team_choice = new ConfNewRoleTeam[0];

        /// <summary>
        /// A range check against init_team_choice: with three choices, indexes 0 to 2 pass, while
        /// -1 and 3 fail.
        /// </summary>
        public bool IsValidInitTeamChoice(int choiceIndex)
        {
            return choiceIndex >= 0 && choiceIndex < init_team_choice.Length;
        }
    }

    [Serializable]
    [XmlType("rolelevel")]
    public class ConfRoleLevel
    {
        [ID]
        public int level = 0;
        [Min(0)]
        public int sp_max = 0;
        [Min(0)]
        public int exp_max = 0;
        [Min(0)]
        public int friend_max_base = 0;
        [Min(0)]
        public int sp_increase = 0;

        public ConfRoleLevel() {}

        /// <summary>
        /// Builds a 200-level table in code, keyed 1 to 200 with Int32EqualityComparer.Instance.
        /// For level 5, sp_max is 20+2=22, exp_max is 500 and friend_max_base is 10+2=12. Integer
        /// division raises sp_max and friend_max_base by one every two levels, and friend_max_base
        /// first reaches its cap of 30 at level 41, where 10+20=30.
        /// </summary>
        public static Dictionary<int, ConfRoleLevel> Example()
        {
            var d = new Dictionary<int, ConfRoleLevel>(Int32EqualityComparer.Instance);

            for (int i = 1; i <= 200; ++i)
            {
                d[i] = new ConfRoleLevel{
                    level = i,
                    sp_max = 20 + ((i - 1) / 2),
                    exp_max = i * 100,
                    friend_max_base = Math.Min(10 + ((i - 1) / 2), 30),
                    sp_increase = 1,
                };
            }

            return d;
        }
    }

    [Serializable]
    [XmlType("dungeonscene")]
    public class ConfDungeonScene
    {
        [ID]
        public int id;

        [Prefab]
        public string model;

        public string root;
    }

    [Serializable]
    [XmlType("scene")]
    public class ConfScene
    {
        /// <summary>
        /// Keyed by the SceneId enum rather than an int.
        /// </summary>
        [ID]
        public SceneId id;

        [Scene]
        public string name;
    }

    [Serializable]
    [XmlType("purchasemoney")]
    public class ConfPurchaseMoney
    {
        [ID]
        public int level;
        public int money;
    }

    [Serializable]
    [XmlType("shopconst")]
    public class ConfShopConst
    {
        public int[] extend_friend_slot_size_cost;
        public int extend_friend_slot_size_number;
        public int extend_friend_slot_max_size;
        public int revive_cost;
        public int lottery_friendpoint_cost;
        public int lottery_friendpoint_max_cost;
        public int lottery_friendpoint_fake_round;
        public int lottery_cash_cost;
        public int lottery_cash_max_cost;
        public int lottery_cash_fake_round;
        public int lottery_item_id;
        public int lottery_item_count = 1;
        public int lottery_vip_cost;
        public int lottery_vip_max_cost;
        public int lottery_vip_open_limit;
        public int lottery_vip_cash_open_limit;
        public int lottery_vip_item_id;

        /// <summary>
        /// buy_spirit_daily_count_cash and buy_spirit are indexed by the same count in
        /// GetBuySpiritCash and GetBuySpiritCount, so their entries pair by position.
        /// </summary>
        public int[] buy_spirit_daily_count_cash = new int[0];
        public int[] buy_spirit = new int[0];
        public int[] buy_money_daily_count_cash = new int[0];
        public string[] refresh_market_time = new string[0];
        public int[] refresh_market_cash = new int[0];

        public int monthly_card_price;
        public int monthly_card_give_cash_first;
        public int monthly_card_duration_in_days;
        public int monthly_card_give_cash_everyday;
        public int monthly_card_first_price;
        public int monthly_card_first_price_cash;


        public ConfShopConst()
        {
        }

        /// <summary>
        /// Looks up the slot-extension cost for the number of extensions already made by passing
        /// extend_friend_slot_size_cost to MathUtil.VectorGetByClamp.
        /// </summary>
        public int GetExtendFriendSizeCount(int currentFriendSizeExtendCount)
        {
            return MathUtil.VectorGetByClamp(extend_friend_slot_size_cost, currentFriendSizeExtendCount);
        }

        public int GetBuyMoneyCash(int count)
        {
            // Negative counts and counts past the end fall back to the last entry, so with prices
            // [10, 20, 50], count 1 gives 20 and counts 3, 7 or -1 all give 50.
            if (count < 0 || count >= buy_money_daily_count_cash.Length)
            {
                return buy_money_daily_count_cash[buy_money_daily_count_cash.Length - 1];
            }
            return buy_money_daily_count_cash[count];
        }

        public int GetBuySpiritCash(int count)
        {
            // Same fallback rule as GetBuyMoneyCash: counts out of range use the last entry.
            if (count < 0 || count >= buy_spirit_daily_count_cash.Length)
            {
                return buy_spirit_daily_count_cash[buy_spirit_daily_count_cash.Length - 1];
            }
            return buy_spirit_daily_count_cash[count];
        }

        public int GetBuySpiritCount(int count)
        {
            // Same fallback rule, applied to the spirit amounts that pair with
            // buy_spirit_daily_count_cash.
            if (count < 0 || count >= buy_spirit.Length)
            {
                return buy_spirit[buy_spirit.Length - 1];
            }
            return buy_spirit[count];
        }
    }
    /** @} */
}
