/*
 * Holds one owned card's saved state (serial, config id, level, experience, evolve stage and four
 * equipment slot values) and derives every other value on demand from config and from manager
 * singletons. Stat properties are not cached. Each one re-reads ConfCard through Config.Get and
 * the card suite through CardMan, so results follow the current config and field values. Final
 * stats are built in layers: a base value scaled by lv, plus an equipment bonus that the suite
 * computes from card_evolve and the four slots. Equality and hashing use only serial, so a card
 * keeps its identity in sets and dictionaries when its level or slots change.
 */
using System.Xml.Serialization;

namespace Dravonix
{
    [System.Serializable]
    public class DataCard
    {
        /// <summary>
        /// Key of this card instance. DataCardSystem stores cards under it and treats 0 as no card,
        /// and equality uses only this value.
        /// </summary>
        public long serial;
        /// <summary>
        /// Config id looked up with Config.Get&lt;ConfCard&gt;. A value of 0 fails CheckValidCard.
        /// </summary>
        public int id;
        /// <summary>
        /// Level, at least 1 for a valid card. It also indexes ConfExpType.level_exp_values.
        /// </summary>
        public int lv;
        /// <summary>
        /// Experience gathered inside the current level, not the total. EvolveExp adds the earlier
        /// levels to it.
        /// </summary>
        public int exp_in_current_lv;
        /// <summary>
        /// Index into the suite's equip_evolves. GetConfEquipEvolve asserts it lies between 0 and
        /// that array's length.
        /// </summary>
        public int card_evolve;
        /// <summary>
        /// A slot value above 0 counts as filled for IsEquipSlotsFull and IsEquipable. Negative
        /// values fail CheckValidCard.
        /// </summary>
        public int card_equipe_slot1;
        public int card_equipe_slot2;
        public int card_equipe_slot3;
        public int card_equipe_slot4;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor, and ToDataCard's object initializer
        /// uses this one too.
        /// </summary>
        public DataCard() { }

        public DataCard(long serial, int id, int lv, int exp_in_current_lv = 0, int card_evolve = 0,
            int card_equipe_slot1 = 0, int card_equipe_slot2 = 0, int card_equipe_slot3 = 0, int card_equipe_slot4 = 0)
        {
            this.serial = serial;
            this.id = id;
            this.lv = lv;
            this.exp_in_current_lv = exp_in_current_lv;
            this.card_evolve = card_evolve;
            this.card_equipe_slot1 = card_equipe_slot1;
            this.card_equipe_slot2 = card_equipe_slot2;
            this.card_equipe_slot3 = card_equipe_slot3;
            this.card_equipe_slot4 = card_equipe_slot4;
        }

        /// <summary>
        /// Checks run in order and the first failure wins, so a card with id 0 reports CardIdIsZero
        /// even if its level is also bad. Zero experience, evolve and slot values pass; only
        /// negatives are rejected.
        /// </summary>
        public Result CheckValidCard()
        {
            if (id == 0) return Result.CardIdIsZero;
            if (Config.Get<ConfCard>(id) == null) return Result.ConfigNotExist;
            if (lv < 1) return Result.BadDataValue;
            if (exp_in_current_lv < 0) return Result.BadDataValue;
            if (card_evolve < 0) return Result.BadDataValue;
            if ((card_equipe_slot1 < 0)
                || (card_equipe_slot2 < 0)
                || (card_equipe_slot3 < 0)
                || (card_equipe_slot4 < 0))
                return Result.BadDataValue;
            return Result.Success;
        }

        public ConfCard Conf
        {
            get { return Config.Get<ConfCard>(id); }
        }

        /// <summary>
        /// The suite comes from CardMan rather than Config. When it is null, every Equip* bonus
        /// below falls back to 0.
        /// </summary>
        public ConfCardSuite ConfSuite
        {
            get { return Bean<CardMan>.Instance.GetCardSuite(id); }
        }

        /// <summary>
        /// Skill accessors chain through Conf and return null when any link is missing, so callers
        /// get null rather than an exception.
        /// </summary>
        public ConfLeaderSkill LeaderSkill
        {
            get { return Conf == null ? null : Conf.LeaderSkill; }
        }

        public ConfCardSkill CardSkill
        {
            get { return Conf == null ? null : Conf.CardSkill; }
        }

        public ConfSkillEffect SkillEffect
        {
            get { return CardSkill == null ? null : CardSkill.SkillEffect; }
        }

        /// <summary>
        /// Falls back to the cardconst default icon when either the skill or its icon is null.
        /// </summary>
        public string CardSkillIcon
        {
            get { return CardSkill != null && CardSkill.icon != null ? CardSkill.icon : Config.cardconst.default_card_skill_icon; }
        }

        public string CardLeaderSkillIcon
        {
            get { return LeaderSkill != null && LeaderSkill.icon != null ? LeaderSkill.icon : Config.cardconst.default_card_leader_skill_icon; }
        }

        /// <summary>
        /// Final stat is the level-based base from ConfCard plus the equipment bonus. Both parts
        /// read 0 without config or suite.
        /// </summary>
        public long Hp
        {
            get { return BaseHp + EquipHpInc; }
        }

        public long Atk
        {
            get { return BaseAtk + EquipAtkInc; }
        }

        public long Heal
        {
            get { return BaseHeal + EquipHealInc; }
        }

        /// <summary>
        /// Cooldown at battle start. Both equipment reductions apply and the result may reach 0.
        /// Example: cooldown 5, CD dec 2 and init dec 4 give max(-1, 0) = 0, while SkillNormalCd
        /// gives max(3, 1) = 3, because it applies only the plain reduction and its floor is 1.
        /// </summary>
        public int SkillInitCd
        {
            get { return System.Math.Max(BaseCardSkillCd - EquipSkillCDDec - EquipSkillCDInitDec, 0); }
        }

        public int SkillNormalCd
        {
            get { return System.Math.Max(BaseCardSkillCd - EquipSkillCDDec, 1); }
        }

        /// <summary>
        /// -1 marks unlimited use. Otherwise the result is the config max_use_count plus the
        /// equipment bonus.
        /// </summary>
        public int SkillCount
        {
            get { return IsSkillInfiniteUseCount ? -1 : SkillCountBase + EquipSkillCountInc; }
        }

        /// <summary>
        /// Base values scale with lv through ConfCard. A missing config gives 0.
        /// </summary>
        public long BaseHp
        {
            get { return Conf == null ? 0 : Conf.BaseHp(lv); }
        }

        public long BaseAtk
        {
            get { return Conf == null ? 0 : Conf.BaseAtk(lv); }
        }

        public long BaseHeal
        {
            get { return Conf == null ? 0 : Conf.BaseHeal(lv); }
        }

        /// <summary>
        /// Without a card skill, cooldown and use count read 0 and infinite use is false.
        /// </summary>
        public int BaseCardSkillCd
        {
            get { return CardSkill == null ? 0 : CardSkill.cooldown; }
        }

        public int SkillCountBase
        {
            get { return CardSkill == null ? 0 : CardSkill.max_use_count; }
        }

        public bool IsSkillInfiniteUseCount
        {
            get { return CardSkill == null ? false : CardSkill.IsInfiniteUseCount; }
        }

        /// <summary>
        /// Each Equip* property asks the suite for the bonus of one EquipPropertyType, computed
        /// from the evolve stage and the four slot values. The properties differ only in the type
        /// they pass.
        /// </summary>
        public long EquipHpInc
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_HP_INC, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public long EquipAtkInc
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_ATK_INC, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public long EquipHealInc
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_HEAL_INC, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int EquipSkillCDInitDec
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_INIT_DEC, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int EquipSkillCDDec
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_DEC, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int EquipSkillCountInc
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_SKILL_LIMIT_INC, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int EquipEnergyStoreRedInit
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_RED_INIT, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int EquipEnergyStoreGreenInit
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_GREEN_INIT, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int EquipEnergyStoreBlueInit
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_BLUE_INIT, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int EquipEnergyStoreYellowInit
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_YELLOW_INIT, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int EquipEnergyStorePurpleInit
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_PURPLE_INIT, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int EquipBattleCompleteHeal
        {
            get { return ConfSuite == null ? 0 : ConfSuite.GetEquipedEquipAdd(EquipPropertyType.EQUIP_PROPERTY_BATTLE_FINISH_HEAL, card_evolve, card_equipe_slot1, card_equipe_slot2, card_equipe_slot3, card_equipe_slot4); }
        }

        public int Cost
        {
            get { return 0; }
        }

        public string Icon
        {
            get { return Conf == null ? null : Conf.icon; }
        }

        /// <summary>
        /// Returns CELL_TYPE_NULL when config is missing.
        /// </summary>
        public CellType Type
        {
            get { return Conf == null ? CellType.CELL_TYPE_NULL : Conf.cell_type; }
        }

        /// <summary>
        /// Computed by ConfCard from lv; 0 without config.
        /// </summary>
        public int FoodExp
        {
            get { return Conf == null ? 0 : Conf.FoodExp(lv); }
        }

        public string Name
        {
            get { return Conf == null ? null : Locale.L(Conf.name); }
        }

        /// <summary>
        /// Weighted sum of final HP, ATK and heal using the weights in Config.cardconst, truncated
        /// by the int cast.
        /// </summary>
        public int FightPower
        {
            get { return (int) (Hp * Config.cardconst.ability_weight_hp + Atk * Config.cardconst.ability_weight_atk + Heal * Config.cardconst.ability_weight_heal); }
        }

        /// <summary>
        /// Experience needed to finish the current level, read as level_exp_values[lv]. Levels past
        /// the table end give 0. Example: with table {10, 20, 30, 40}, lv 3 gives 40 and lv 4 gives
        /// 0.
        /// </summary>
        public int CurrentLevelUpgradeExp
        {
            get
            {
                ConfCard card = Conf;
                if (card == null) return 0;
                ConfExpType expt = Config.Get<ConfExpType>(card.exp_type_id);
                return expt.level_exp_values.Length > lv ? expt.level_exp_values[lv] : 0;
            }
        }

        /// <summary>
        /// Runtime-only value. XmlIgnore keeps it out of XML saves, and ToDataCard does not copy
        /// it.
        /// </summary>
        [XmlIgnore]
        public CardAddResult CardAddResult { get; set; }

        /// <summary>
        /// Total experience, made of the current-level amount plus the table entries for every
        /// index below lv. Example: table {10, 20, 30, 40}, lv 3 and 5 exp in the level give 5 + 10
        /// + 20 + 30 = 65. The Min bound stops the sum at the table end.
        /// </summary>
        public int EvolveExp
        {
            get
            {
                int exp = exp_in_current_lv;
                ConfCard card = Conf;
                if (card == null) return exp;
                ConfExpType expt = Config.Get<ConfExpType>(card.exp_type_id);
                for (int i = 0; i < System.Math.Min(lv, expt.level_exp_values.Length); ++i)
                {
                    exp += expt.level_exp_values[i];
                }
                return exp;
            }
        }

        public string LeaderSkillName
        {
            get { return LeaderSkill == null ? null : Locale.L(LeaderSkill.name); }
        }

        public string LeaderSkillDesc
        {
            get { return LeaderSkill == null ? null : Locale.L(LeaderSkill.desc); }
        }

        public int SellMoney
        {
            get { return (Conf == null) ? 0 : Conf.SellMoney(lv); }
        }

        public bool IsTypeUpgradable
        {
            get { return true; }
        }

        /// <summary>
        /// All four slots must be positive. CanCardEquipEvolve depends on this.
        /// </summary>
        public bool IsEquipSlotsFull
        {
            get { return (card_equipe_slot1 > 0) && (card_equipe_slot2 > 0) && (card_equipe_slot3 > 0) && (card_equipe_slot4 > 0); }
        }

        /// <summary>
        /// IsTypeUpgradable returns true and IsSkillNeedUpgrade returns false, so the result
        /// currently matches IsMaxLevel.
        /// </summary>
        public bool IsFullyUpgraded
        {
            get { return IsTypeUpgradable && (IsMaxLevel && (!IsSkillNeedUpgrade)); }
        }

        /// <summary>
        /// A card without config is never at max level. The cap is CardMan's single max level, not
        /// a per-card value.
        /// </summary>
        public bool IsMaxLevel
        {
            get { return (Conf != null) && (lv >= Bean<CardMan>.Instance.GetCardMaxLevel()); }
        }

        public bool IsSkillNeedUpgrade
        {
            get { return false; }
        }

        public bool HasEvolve
        {
            // A nonzero evolved card id from CardMan means an evolved form exists.
            get { return Bean<CardMan>.Instance.GetEvolveCardID(id) != 0; }
        }

        public bool CanEvolve
        {
            get { return true; }
        }

        /// <summary>
        /// True only when a further equip-evolve stage exists (card_evolve below the last index)
        /// and all four slots are filled. Example: with three stages and all slots positive,
        /// card_evolve 1 gives true and card_evolve 2 gives false.
        /// </summary>
        public bool CanCardEquipEvolve
        {
            get
            {
                ConfCardSuite suite = Bean<CardMan>.Instance.GetCardSuite(id);
                if (suite != null
                     && card_evolve < suite.equip_evolves.Length - 1
                     && IsEquipSlotsFull)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Formats the localized title from the card number and the localized name; returns null
        /// without config.
        /// </summary>
        public string NameWithId
        {
            get
            {
                ConfCard conf = Conf;
                return conf == null ? null : Locale.L("mainmenu.cardview.title", conf.card_number, Locale.L(conf.name));
            }
        }

        public override string ToString()
        {
            return string.Format("[Card: #{0}, HP={1}, TP={2}, ATK={3}, HEAL={4}]", id, Hp, Conf.cell_type, Atk, Heal);
        }

        //装备系统未开启，认为不存在装备状态
        public bool IsModuleEquipOpened
        {
            get { return Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_EQUIP); }
        }

        /// <summary>
        /// The new flag outranks the equipable flag. The equipable flag appears only in the bag
        /// view with the equipment module open, so a new card that is also equipable reports
        /// CARD_FLAG_NEW.
        /// </summary>
        public CardFlag GetCardFlag(bool isBag = false)
        {
            if (IsNew)
            {
                return CardFlag.CARD_FLAG_NEW;
            }
            else if (isBag && IsModuleEquipOpened && IsEquipable)
            {
                return CardFlag.CARD_FLAG_EQUIPABLE;
            }
            return CardFlag.CARD_FLAG_NULL;
        }

        /// <summary>
        /// Newness is kept per serial in local game data, not on the card itself.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return Bean<GameData>.Instance.local.newState.IsCardNew(serial);
            }
        }

        /// <summary>
        /// Formats the current level over CardMan's max level.
        /// </summary>
        public string LevelString
        {
            get
            {
                return Locale.L("mainmenu.cardview.lv.withmax", lv, Bean<CardMan>.Instance.GetCardMaxLevel());
            }
        }

        /// <summary>
        /// At max level this shows the max label. Otherwise it reuses the level-with-max format to
        /// show current experience over the experience needed for this level.
        /// </summary>
        public string LevelExpString
        {
            get
            {
                return lv >= Bean<CardMan>.Instance.GetCardMaxLevel() ? Locale.L("mainmenu.cardview.lvmax") : Locale.L("mainmenu.cardview.lv.withmax", exp_in_current_lv, CurrentLevelUpgradeExp);
            }
        }
        /// <summary>
        /// Checks the four slots in order against the item ids of the current equip-evolve stage.
        /// It returns true at the first slot ItemMan reports as unequipped with the level
        /// satisfied, whether the item is owned or forgeable. Indexes 0 to 3 are in range because
        /// GetConfEquipEvolve only returns configs with exactly four item ids. A null config gives
        /// false.
        /// </summary>
        public bool IsEquipable
        {
            get
            {
                ConfEquipEvolve confEquipEvolve = GetConfEquipEvolve();
                if (confEquipEvolve != null)
                {
                    EquipCellType isInstalled = Bean<ItemMan>.Instance.CheckEquipCellType(confEquipEvolve.evolve_equip_item_id[0], card_equipe_slot1 > 0, this);
                    if (isInstalled == EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_SATISFIED ||
                        isInstalled == EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED)
                    {
                        return true;
                    }

                    isInstalled = Bean<ItemMan>.Instance.CheckEquipCellType(confEquipEvolve.evolve_equip_item_id[1], card_equipe_slot2 > 0, this);
                    if (isInstalled == EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_SATISFIED ||
                        isInstalled == EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED)
                    {
                        return true;
                    }

                    isInstalled = Bean<ItemMan>.Instance.CheckEquipCellType(confEquipEvolve.evolve_equip_item_id[2], card_equipe_slot3 > 0, this);
                    if (isInstalled == EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_SATISFIED ||
                        isInstalled == EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED)
                    {
                        return true;
                    }

                    isInstalled = Bean<ItemMan>.Instance.CheckEquipCellType(confEquipEvolve.evolve_equip_item_id[3], card_equipe_slot4 > 0, this);
                    if (isInstalled == EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_SATISFIED ||
                        isInstalled == EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the config for the current equip-evolve stage. It returns null when there is no
        /// suite, when card_evolve equals the stage count, when the config is missing, or when the
        /// config lists other than four item ids. The assert allows card_evolve to equal the count;
        /// that case then yields null.
        /// </summary>
        public ConfEquipEvolve GetConfEquipEvolve()
        {
            ConfCardSuite cardSuite = ConfSuite;
            if (cardSuite != null)
            {
                int equipEvolveCount = cardSuite.equip_evolves.Length;
                Global.Assert(card_evolve >= 0 && !(card_evolve > equipEvolveCount));
                if (card_evolve < equipEvolveCount)
                {
                    ConfEquipEvolve conf = Config.Get<ConfEquipEvolve>(cardSuite.equip_evolves[card_evolve]);
                    if (conf != null)
                    {
                        int cellCount = conf.evolve_equip_item_id.Length;
                        if (cellCount == 4)
                        {
                            return conf;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Identity is serial only. Id, level and slots are ignored, so two copies of the same
        /// saved card compare equal.
        /// </summary>
        protected bool Equals(DataCard other)
        {
            return (serial == other.serial);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so an instance of a derived type never equals a plain
            // DataCard.
            if (obj.GetType() != GetType()) return false;
            return Equals((DataCard)obj);
        }

        /// <summary>
        /// Hashes serial to stay consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return serial.GetHashCode();
        }

        /// <summary>
        /// Copies the nine saved value fields into a new DataCard, so changing the copy leaves this
        /// card unchanged. CardAddResult is left unset.
        /// </summary>
        public DataCard ToDataCard()
        {
            return new DataCard
            {
                serial = serial,
                id = id,
                lv = lv,
                exp_in_current_lv = exp_in_current_lv,
                card_evolve = card_evolve,
                card_equipe_slot1 = card_equipe_slot1,
                card_equipe_slot2 = card_equipe_slot2,
                card_equipe_slot3 = card_equipe_slot3,
                card_equipe_slot4 = card_equipe_slot4
            };
        }

        /// <summary>
        /// Only lowers the level, never raises it, and clamps experience to stay below the new
        /// level's requirement. Example: lv 5, cap 3, a table entry of 40 at index 3 and 50 exp
        /// give lv 3 with 39 exp. A requirement of 0 leaves the experience unchanged.
        /// </summary>
        public void RestrictToLevel(int level)
        {
            if (lv > level)
            {
                lv = level;

                // CurrentLevelUpgradeExp is read after lv has changed, so it uses the new level's
                // table entry.
                if (CurrentLevelUpgradeExp > 0 && exp_in_current_lv >= CurrentLevelUpgradeExp)
                {
                    exp_in_current_lv = CurrentLevelUpgradeExp - 1;
                }
            }
        }
    }
}
