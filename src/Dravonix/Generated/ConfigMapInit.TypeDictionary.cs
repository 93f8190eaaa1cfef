/*
 * Publishes each configuration table held by Config under its own type, so other code can reach a
 * table through the static member value of StaticTypeDictionary<Config, TTable> by naming only the
 * table's type. C# gives every closed generic construction its own static members, so the second
 * type argument alone picks which slot is written; the first argument is Config on every line.
 * InitTypeMap is the class's only method: it reads each Config member once, in the order listed,
 * and stores it in the matching slot. It copies whatever the members hold at the moment of the
 * call, so it has to run after Config's tables are filled, and again if any of those members is
 * later reassigned.
 */
namespace Dravonix.Generated
{
    /// <summary>
    /// Carries no fields and no instance behaviour beyond an empty constructor; all the mapping
    /// work is in the static InitTypeMap, so no instance is needed to use it.
    /// </summary>
    public class ConfigMapInit
    {
        /// <summary>
        /// Empty; constructing the class writes no slot, only InitTypeMap does.
        /// </summary>
        public ConfigMapInit()
        {
        }
        /// <summary>
        /// Performs straight assignments with no branches, checks or return value. There is no null
        /// check here, so a Config member that has not been loaded yet is passed on as it is and
        /// any problem only shows up where a reader later uses the slot. Calling it again simply
        /// overwrites every slot with the members' current contents. The statements are independent
        /// except where two lines name the same closed type, and then the later line decides what
        /// the slot holds.
        /// </summary>
        public static void InitTypeMap()
        {
            // Pattern for every line below: the type on the left must be spelled exactly as a
            // reader will spell it. For example, after this call, code that reads
            // StaticTypeDictionary<Config, ObjectDictionary<int, ConfAccess>>.value gets what
            // Config.accesscontrols held when this statement ran; asking with any other key type,
            // such as long instead of int, reaches a different slot that this method never sets.
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfAccess>>.value = Config.accesscontrols;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfActivity>>.value = Config.activities;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfActivityBattleDrop>>.value = Config.activitybattledrops;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfActivityBattleGroupWeight>>.value = Config.activitybattlegroupweights;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfActivityDungeon>>.value = Config.activitydungeons;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfActivityLotteryWeight>>.value = Config.activitylotteryweights;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfAddCash>>.value = Config.addcashs;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfAwardChapter>>.value = Config.awardchapters;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfAwardDay>>.value = Config.awarddays;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfAwardSign>>.value = Config.awardsigns;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBattleGroup>>.value = Config.battlegroups;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBattle>>.value = Config.battles;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBoard>>.value = Config.boards;
            // ConfBuffEffectAttackPlayer here and ConfBuffEffectAttack on the next line are
            // distinct type arguments, so they land in two separate slots; slots are matched on
            // the exact type, never on a shared name prefix.
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectAttackPlayer>>.value = Config.buffeffectattackplayer;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectAttack>>.value = Config.buffeffectattacks;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectBoardChangeCell>>.value = Config.buffeffectchangecells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectChangeCellStore>>.value = Config.buffeffectchangecellstores;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectChangeCellWeight>>.value = Config.buffeffectchangecellweights;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectChangeProperty>>.value = Config.buffeffectchangeproperties;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectBoardChangeSelectedCell>>.value = Config.buffeffectchangeselectedcells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectCombineEffect>>.value = Config.buffeffectcombineeffect;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectDisableAttack>>.value = Config.buffeffectdisableattacks;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectDisableDrop>>.value = Config.buffeffectdisabledrop;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectHealPlayer>>.value = Config.buffeffecthealplayers;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectPreventDeath>>.value = Config.buffeffectpreventdeath;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectBoardRemoveCell>>.value = Config.buffeffectremoverandomcells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectBoardSetCell>>.value = Config.buffeffectsetcells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectStopSkillCd>>.value = Config.buffeffectstopskillcd;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffectTranscolor>>.value = Config.buffeffecttranscolors;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuff>>.value = Config.buffs;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfCardEvolve>>.value = Config.cardevolves;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfCard>>.value = Config.cards;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfCardSkill>>.value = Config.cardskills;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfCardStandardGrow>>.value = Config.cardstandardgrow;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfCardSuite>>.value = Config.cardsuites;
            // Unlike most tables, this one is a SerializableDictionary keyed by CellType whose
            // values are themselves CellType-to-int dictionaries. Readers must name this whole
            // nested type to reach the slot; an ObjectDictionary container or an int outer key
            // would select a different slot that is never set here.
            StaticTypeDictionary<Config, SerializableDictionary<CellType, SerializableDictionary<CellType, int>>>.value = Config.celltyperatio;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfChapterConversation>>.value = Config.chaptercoversations;
            // These five tables use the general element types ConfBuffEffect, ConfDebuffEffect,
            // ConfMonsterAction, ConfSkillEffect and ConfVisualEffect. Even if a more specific
            // type such as ConfBuffEffectAttack derives from ConfBuffEffect, generic static
            // storage is not shared along inheritance, so this slot and the specific ones stay
            // independent and each must be read by its own exact type.
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfBuffEffect>>.value = Config.confBuffEffectMap;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDebuffEffect>>.value = Config.confDebuffEffectMap;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterAction>>.value = Config.confMonsterActionMap;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffect>>.value = Config.confSkillEffectMap;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfVisualEffect>>.value = Config.confVisualEffectMap;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfTopListBonus>>.value = Config.cooktoplistbonuses;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfTopListBonus>>.value = Config.damagetoplistbonuses;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDebuffEffectAttackMonster>>.value = Config.debuffeffectattackmonsters;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDebuffEffectBoardSetCell>>.value = Config.debuffeffectboardsetsells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDebuffEffectChangeProperty>>.value = Config.debuffeffectchangeproperties;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDebuffEffectCombineEffect>>.value = Config.debuffeffectcombineeffect;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDebuffEffectDoAction>>.value = Config.debuffeffectdoactions;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDebuffEffectHealMonster>>.value = Config.debuffeffecthealmonsters;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDebuff>>.value = Config.debuffs;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDropTable>>.value = Config.droptables;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDungeonBeginTip>>.value = Config.dungeonbegintips;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDungeon>>.value = Config.dungeons;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDungeonScene>>.value = Config.dungeonscenes;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDungeonStarCombineRequirement>>.value = Config.dungeonstarcombinerequirements;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDungeonStarDamageRequirement>>.value = Config.dungeonstardamagerequirements;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDungeonStarRemoveCountRequirement>>.value = Config.dungeonstarremovecountrequirements;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDungeonStarRequirement>>.value = Config.dungeonStarRequirements;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfDungeonStarRoundRequirement>>.value = Config.dungeonstarroundrequirements;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfEffectBoard>>.value = Config.effectboards;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfEquipEvolveProperty>>.value = Config.equipevolvepropertys;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfEquipEvolve>>.value = Config.equipevolves;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfEquipItem>>.value = Config.equipitems;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfEquipMaterialItem>>.value = Config.equipmaterialitems;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfExpType>>.value = Config.exptypes;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfFightConversation>>.value = Config.fightcoversations;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfFightConversationSentence>>.value = Config.fightcoversationsentences;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfVisualEffectFly>>.value = Config.flyvisualeffects;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfGallery>>.value = Config.gallerys;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfGiftItem>>.value = Config.giftitems;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfItem>>.value = Config.items;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfLeaderSkill>>.value = Config.leaderskills;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMarket>>.value = Config.markets;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionAddBuff>>.value = Config.monsteractionaddbuffs;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionAddDebuff>>.value = Config.monsteractionadddebuffs;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionAttack>>.value = Config.monsteractionattacks;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionBoardChangeCell>>.value = Config.monsteractionboardchangecells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionBoardRemoveCell>>.value = Config.monsteractionboardremovecells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionBoardSetCell>>.value = Config.monsteractionboardsetcells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionChangeModel>>.value = Config.monsteractionchangemodels;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionCombineAction>>.value = Config.monsteractioncombineaction;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionHealMonster>>.value = Config.monsteractionhealmonsters;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionPolicy>>.value = Config.monsteractionpolicies;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionRemoveBuff>>.value = Config.monsteractionremovebuffs;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionSuicide>>.value = Config.monsteractionsuicides;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionWait>>.value = Config.monsteractionwaits;
            // Each assignment only hands over what the Config member holds; nothing here builds,
            // filters or re-keys the table entries, so the keys seen through a slot are exactly
            // those Config loaded.
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonster>>.value = Config.monsters;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfMonsterActionRemoveDebuff>>.value = Config.monteractionremovedebuffs;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfVisualEffectOnBoard>>.value = Config.onboardvisualeffects;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfVisualEffectOnCard>>.value = Config.oncardvisualeffects;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfVisualEffectOnMonster>>.value = Config.onmonstervisualeffects;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfVisualEffectOnPosition>>.value = Config.onpositionvisualeffects;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfPurchaseMoney>>.value = Config.purchasemoneys;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfRace>>.value = Config.races;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfRegion>>.value = Config.regions;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfRoleLevel>>.value = Config.rolelevels;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfScene>>.value = Config.scenes;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectAddBuff>>.value = Config.skilleffectaddbuffs;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectAddDebuff>>.value = Config.skilleffectadddebuffs;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectAttackPlayer>>.value = Config.skilleffectattackplayer;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectAttack>>.value = Config.skilleffectattacks;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectCardAttack>>.value = Config.skilleffectcardattacks;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectChangeCell>>.value = Config.skilleffectchangecells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectCombineEffect>>.value = Config.skilleffectcombineeffect;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectHealPlayer>>.value = Config.skilleffecthealplayers;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectRemoveCell>>.value = Config.skilleffectremovecells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSkillEffectSetCell>>.value = Config.skilleffectsetcells;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfSpecialItem>>.value = Config.specialitems;
            // The second table keyed by an enum rather than int: SystemIconType maps to string
            // values in a SerializableDictionary, so its slot type differs from the
            // ObjectDictionary pattern in both the key and the container.
            StaticTypeDictionary<Config, SerializableDictionary<SystemIconType, string>>.value = Config.systemicons;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfTask>>.value = Config.tasks;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfTeamMemberReplace>>.value = Config.teamreplaces;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfTeamSlotOpenLevel>>.value = Config.teamslotopenlevels;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfTopList>>.value = Config.toplists;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfTutorial>>.value = Config.tutorials;
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfVip>>.value = Config.vips;
            // Last assignment; once it runs, every slot named above has been written, and the
            // method returns without reporting success or failure.
            StaticTypeDictionary<Config, ObjectDictionary<int, ConfVisualEffectGroup>>.value = Config.visualeffectgroups;
        }
    }

}
