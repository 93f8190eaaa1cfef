/*
 * Defines a shared field set for every kind of icon tip and a set of static factories that fill
 * it. Each factory creates a specific subclass from game data or config and fills only the fields
 * that kind needs. GetTipType on the resulting object tells the consumer which kind it is. Some
 * factories return null on null input, while others read their argument without checking it.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public abstract class UIIconTip
{
    public string icon;
    public string name;
    public int starNow;
    public int starMax;
    public int itemNum;
    public int cardLv;
    public string desc;
    /// <summary>
    /// The only field with an initializer; only buff tips set it explicitly.
    /// </summary>
    public string extraDesc = string.Empty;
    
    public CardColor color;
    
    // main role 
    public long userId;
    public int expNow;
    public int expMax;
    public int friendPoint;

    // fight card
    public long fightcard_atk;
    public string fightcard_skillName;
    public int fightcard_count_max;
    public int fightcard_count_left;
    public int fightcard_coolRound;
    /// <summary>
    /// Filled only by FightCardIconTip.
    /// </summary>
    public Result can_cast_skill;
    public string fightcard_skillDesc;

    //monster
    public long monster_life_now;
    public long monster_life_max;
    public long monster_atk;
    public long monster_atk_delta;
    public long monster_defend;
    public long monster_defend_delta;

    // icon type
    public enum ICON_TIP_TYPE
    {
        /// <summary>
        /// TYPE_NULL is 0 and is what the base GetTipType returns. Each subclass overrides
        /// GetTipType with its own value.
        /// </summary>
        TYPE_NULL = 0,
        TYPE_COMMON_AWARD,
        TYPE_MAIN_ROLE,
        TYPE_ITEM,
        TYPE_CARD,
        TYPE_FIGHT_CARD,
        TYPE_FIGHT_MONSTER,
        TYPE_MAZE_BOX,
        TYPE_LOTTERY_WEIGHT,
        TYPE_WORD_TIP,
        TYPE_BUFF_ICON,
    }


    public virtual UIIconTip.ICON_TIP_TYPE GetTipType()
    {
        return UIIconTip.ICON_TIP_TYPE.TYPE_NULL;
    }
    public static UIWordTip WordTip(string info)
    {
        // A word tip sets only desc.
        UIWordTip tip = new UIWordTip
        {
            desc = info
        };
        return tip;
    }

    public static UICardIconTip CardIconTip(DataCard card)
    {
        // Returns null for a null card, so callers must handle a missing tip.
        if (card == null) {
            return null;
        }

        UICardIconTip tip = new UICardIconTip
        {
            icon = card.Icon,
            name = card.Name,
            starNow = card.Conf.star,
            starMax = card.Conf.StarMax,
            cardLv = card.lv,
            desc = Locale.L(card.Conf.description),
            color = card.Conf.GetCardColor()
        };
        return tip;
    }
  
    public static UICardIconTip CardIconTip(ConfCard card, int lv)
    {
        if (card == null)
        {
            return null;
        }

        // Same as the DataCard overload, but the level comes from the caller instead of card data.
        UICardIconTip tip = new UICardIconTip
        {
            icon = card.icon,
            name = card.Name,
            starNow = card.star,
            starMax = card.StarMax,
            cardLv = lv,
            desc = Locale.L(card.description),
            color = card.GetCardColor()
        };
        return tip;
    }

    public static UIItemIconTip ItemIconTip(DataItem item)
    {
        if (item == null) {
            return null;
        }
        
        // Looks up the card suite by treating the item ID as a soul stone ID. Items with no suite
        // get CARD_COLOR_NULL.
        ConfCardSuite cardSuite = Bean<CardMan>.Instance.GetCardSuiteBySoulStoneID(item.id);
        UIItemIconTip tip = new UIItemIconTip
        {
            icon = item.Conf.icon,
            name = item.Name,
            itemNum = item.count,
            desc = Locale.L(item.Conf.tips),
            color = (cardSuite != null) ? cardSuite.GetCardColor() : CardColor.CARD_COLOR_NULL
        };
        return tip;
    }

    public static UIItemIconTip ItemIconTip(ConfItem item, int count)
    {
        if (item == null)
        {
            return null;
        }

        ConfCardSuite cardSuite = Bean<CardMan>.Instance.GetCardSuiteBySoulStoneID(item.itemid);
        UIItemIconTip tip = new UIItemIconTip
        {
            icon = item.icon,
            name = Locale.L(item.name),
            itemNum = count,
            desc = Locale.L(item.tips),
            color = (cardSuite != null) ? cardSuite.GetCardColor() : CardColor.CARD_COLOR_NULL
           
        };
        return tip;
    }

    public static UICommonAwardIconTip CommonAwardIconTip(string _icon, int _count, string _name, string _desc)
    {
        UICommonAwardIconTip tip = new UICommonAwardIconTip
        {
            icon = _icon,
            name = _name,
            itemNum = _count,
            desc = _desc
        };
        return tip;
    }
    public static UICommonAwardIconTip CommonAwardIconTip(int cash, int money = 0, int friendpoint = 0, int exp = 0, int sp = 0, int medal = 0)
    {
        // Only the first positive amount is used, checked in the order cash, medal, money,
        // friendpoint, exp, sp. This differs from the parameter order. For example, cash 0, money
        // 500 and medal 3 gives a medal tip with count 3. If every amount is 0 or below, the tip
        // has empty strings and count 0.
        string icon = string.Empty;
        string name = string.Empty;
        string desc = string.Empty;
        int     count = 0;

        if (cash > 0)
        {
            icon = Config.systemicons[SystemIconType.ICON_LARGE_CASH];
            count = cash;
            name = Locale.L("mainmenu.role.getaward.coin");
            desc = Locale.L("mainmenu.icontip.cash.desc");
        } 
        else if (medal > 0)
        {
            icon = Config.systemicons[SystemIconType.ICON_LARGE_MEDAL];
            count = medal;
            name = Locale.L("mainmenu.role.getaward.medal");
            desc = Locale.L("mainmenu.icontip.medal.desc");
        }
        else if (money > 0)
        {
            icon = Config.systemicons[SystemIconType.ICON_LARGE_MONEY];
            count = money;
            name = Locale.L("mainmenu.role.getaward.money");
            desc = Locale.L("mainmenu.icontip.money.desc");
        }
        else if (friendpoint > 0)
        {
            icon = Config.systemicons[SystemIconType.ICON_LARGE_FRIEND_POINT];
            count = friendpoint;
            name = Locale.L("mainmenu.role.getaward.friendpoint");
            desc = Locale.L("mainmenu.icontip.friendpoint.desc");
        }
        else if (exp > 0)
        {
            icon = Config.systemicons[SystemIconType.ICON_LARGE_EXP];
            count = exp;
            name = Locale.L("mainmenu.role.getaward.exp");
            desc = Locale.L("mainmenu.icontip.exp.desc");
        } 
        else if (sp > 0)
        {
            icon = Config.systemicons[SystemIconType.ICON_LARGE_SP];
            count = sp;
            name = Locale.L("mainmenu.role.getaward.sp");
            desc = Locale.L("mainmenu.icontip.sp.desc");
        }


        UICommonAwardIconTip tip = new UICommonAwardIconTip
        {
            icon = icon,
            name = name,
            itemNum = count,
            desc = desc
        };
        return tip;
    }
   
    public static UIBuffIconTip BuffIconTip(EquipPropertyType pType, int value)
    {
        string icon = string.Empty;
        // The name and description keys end with the enum's numeric value.
        string name = Locale.L("mainmenu.equip.property.buff.name." + (int)pType);
        string desc = string.Empty;
        
       // Only the listed property types get an icon; any other type keeps an empty icon.
       switch( pType )
        {
        case EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_INIT_DEC:
            icon = Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_SKILL_CD_INIT_DEC];
            break;
        case EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_DEC:
            icon = Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_SKILL_CD_DEC];
            break;
        case EquipPropertyType.EQUIP_PROPERTY_SKILL_LIMIT_INC:
            icon = Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_SKILL_LIMIT_INC];
            break;
        case EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_RED_INIT:
            icon = Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_RED_INIT];
            break;
        case EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_GREEN_INIT:
            icon = Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_GREEN_INIT];
            break;
        case EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_BLUE_INIT:
            icon = Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_BLUE_INIT];
            break;
        case EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_YELLOW_INIT:
            icon = Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_YELLOW_INIT];
            break;
        case EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_PURPLE_INIT:
            icon = Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_PURPLE_INIT];
            break;
        case EquipPropertyType.EQUIP_PROPERTY_BATTLE_FINISH_HEAL:
            icon = Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_BATTLE_FINISH_HEAL];
            break;
        };
        // The amount is passed into the localized description as a string.
        desc = Locale.L("mainmenu.equip.property."+(int)pType, value.ToString());

        UIBuffIconTip tip = new UIBuffIconTip
        {
            icon = icon,
            name = name,
            desc = desc,
            extraDesc = string.Empty,
        };
        return tip;
        
    }

    public static UIBuffIconTip BuffIconTip(DataBuff buff)
    {
        // The number of remaining rounds is life minus round. For example, life 5 and round 2
        // gives 3. Values above 99 show the "max" text instead of a count.
        int hold = buff.life - buff.round;
        UIBuffIconTip tip = new UIBuffIconTip
        {
            icon = buff.Icon,
            name = buff.Name,
            desc = buff.Desc,
            extraDesc = hold > 99 ? Locale.L("mainmenu.icontip.buff.fight.round.max") : Locale.L("mainmenu.icontip.buff.fight.round",hold.ToString()),
        };
        return tip;
    }

    public static UIMazeBoxIconTip MazeBoxIconTip(string _icon, int _count, string _name, string _desc)
    {
        UIMazeBoxIconTip tip = new UIMazeBoxIconTip
        {
            icon = _icon,
            name = _name,
            itemNum = _count,
            desc = _desc
        };
        return tip;
    }

    public static UIMainRoleIconTip RoleIconTip()
    {
        // The default team's leader may be null. In that case the icon is null, the level is 1,
        // the stars are 0 and the color is CARD_COLOR_NULL.
        DataRoleSystem role = Bean<GameData>.Instance.net.role;
        DataCard lead = Bean<TeamMan>.Instance.DefaultTeam.Leader;

        UIMainRoleIconTip tip = new UIMainRoleIconTip
        {
            icon = (lead != null ? lead.Icon : null),
            cardLv = (lead != null ? lead.lv : 1),
            name = role.name,
            userId = role.id,
            friendPoint = role.friendpoint,
            expNow = role.exp,
            expMax = role.ExpMax,
            starNow = (lead != null ? lead.Conf.star : 0),
            color = (lead != null ? lead.Conf.GetCardColor() : CardColor.CARD_COLOR_NULL)
        };
        return tip;
    }

    public static UIFightCardIconTip FightCardIconTip(DataFightCard card)
    {
        UIFightCardIconTip tip = new UIFightCardIconTip
        {
            icon = card.Icon,
            cardLv = card.lv,
            name = card.Name,
            starNow = card.Conf.star,
            starMax = card.Conf.StarMax,
            fightcard_atk = card.Atk,
            color = card.Conf.GetCardColor()
        };

        ConfCardSkill skill = card.CardSkill;
        // Without a skill, the tip uses the empty-skill name, a cool round of -1 and a
        // CastFail_NoSkill result.
        if (skill != null)
        {
            tip.fightcard_skillName = skill.Name + ":";
            tip.fightcard_skillDesc = skill.Desc;
            tip.fightcard_coolRound = card.CardSkillCdRemain();
            tip.can_cast_skill = Bean<FightServer>.Instance.CanCastSkill(card.index);
        }
        else
        {
            tip.fightcard_skillName = Locale.L("mainmenu.cardview.emptyskill");
            tip.fightcard_skillDesc = string.Empty;
            tip.fightcard_coolRound = -1;
            tip.can_cast_skill = Result.CastFail_NoSkill;
        }

        // Both count fields are set to -1 when there is no skill, the skill has unlimited uses,
        // skills are disabled, or skill cooldown is stopped. Otherwise, they are set from the
        // card's skill count and remaining uses.
        if ((skill == null) || skill.IsInfiniteUseCount || Bean<FightServer>.Instance.IsSkillDisabled() ||
            Bean<FightServer>.Instance.IsSkillCdStopped())
        {
            tip.fightcard_count_max = -1;
            tip.fightcard_count_left = -1;
        }
        else
        {
            tip.fightcard_count_max = card.SkillCount;
            tip.fightcard_count_left = card.SkillCountLeft();
        }

        return tip;
    }

    public static UIMonsterIconTip MonsterIconTip(DataMonster monster, long attackDelta, long defDelta)
    {
        // Base attack and defense are stored separately from the deltas the caller passes in. The
        // name is run through Locale.L.
        UIMonsterIconTip tip = new UIMonsterIconTip
        {
            icon = monster.Conf.icon,
            name = Locale.L(monster.Name),
            monster_atk = monster.BaseAtk,
            monster_atk_delta = attackDelta,
            monster_defend = monster.BaseDef,
            monster_defend_delta = defDelta,
            monster_life_now = monster.Hp,
            monster_life_max = monster.HpMax
        };
        return tip;
    }

    public static UILotteryWeightTip LotteryWeightTip(ConfActivityLotteryWeight activity)
    {
        // Returns null for null config. Otherwise, only the icon and the localized info text are
        // set.
        if(activity == null)
        {
            return null;
        }
        UILotteryWeightTip tip = new UILotteryWeightTip
        {
            icon = activity.icon,
            desc = Locale.L(activity.info),
        };
        return tip;
    }
}
