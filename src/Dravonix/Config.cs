/*
 * Holds the game's configuration tables as public static fields: single records, arrays and
 * int-keyed dictionaries, most tagged OData and some also NonGameLogic or NonXML. C# runs every
 * field initializer before the static constructor body, so ConfigMapInit.InitTypeMap can register
 * the typed dictionaries into the base-type maps declared near the end. Records are looked up two
 * ways. Get<T> reads a per-type slot from StaticTypeDictionary. GetObjectDictForType and
 * GetDictFieldForType find a field by reflecting on its dictionary value type. BoradCastLoaded
 * invokes whatever handlers the calling thread has added to OnConfigLoad.
 */
using System;
using System.Reflection;

namespace Dravonix
{
	/// <summary>
	/// Every member is static, and Config also serves as the owner type in
	/// StaticTypeDictionary&lt;Config, ...&gt; lookups inside Get&lt;T&gt;.
	/// </summary>
	public class Config
    {
        /// <summary>
        /// [ThreadStatic] gives each thread its own copy of this delegate, and no initializer runs
        /// per thread, so it starts null on every thread. Handlers added on one thread are invoked
        /// by BoradCastLoaded only when that method is called on the same thread.
        /// </summary>
        [ThreadStatic]
        public static Action OnConfigLoad;

        /// <summary>
        /// The only field here marked NonXML as well as NonGameLogic and OData. It starts as a
        /// fresh instance, so it is non-null before any data is assigned.
        /// </summary>
        [NonGameLogic]
        [NonXML]
        [OData]
        public static ConfConfigDataMD5 version = new ConfConfigDataMD5();

        /// <summary>
        /// Single-record fields such as env have no initializer and stay null until something
        /// assigns them, so readers that can run before loading must handle null.
        /// </summary>
        [OData]
        [NonGameLogic]
        public static ConfEnv env;

        /// <summary>
        /// The tip arrays and sensitivewords start as empty arrays rather than null, so code can
        /// iterate them before any data arrives without a null check.
        /// </summary>
        [OData]
        [NonGameLogic]
        public static ConfRoleTip[] loadtips = new ConfRoleTip[0];

        [OData]
        [NonGameLogic]
        public static ConfRoleTip[] fightwintips = new ConfRoleTip[0];

        [OData]
        [NonGameLogic]
        public static ConfRoleTip[] fightlosetips = new ConfRoleTip[0];

        [OData]
        [NonGameLogic]
        public static string[] sensitivewords = new string[0];

        [NonGameLogic]
        [OData]
        public static ConfRandomNames randomnames;

        [NonGameLogic]
        [OData]
        public static ConfSimulator simulator;

        /// <summary>
        /// Fields from version down to dungeonbegintips all carry NonGameLogic. Each int-keyed
        /// dictionary with an initializer in this class is built with
        /// Int32EqualityComparer.Instance, as tutorials is here.
        /// </summary>
        [OData]
        [NonGameLogic]
        public static ObjectDictionary<int, ConfTutorial> tutorials = new ObjectDictionary<int, ConfTutorial>(Int32EqualityComparer.Instance);

        [NonGameLogic]
        [OData]
        public static ConfTutorialConst tutorialconst;

        [OData]
        [NonGameLogic]
        public static ConfServerConst serverconst;

        [NonGameLogic]
        [OData]
        public static ConfClientNetworkConst clientconst;

        [OData]
        [NonGameLogic]
        public static ConfMusic music;

        [OData]
        [NonGameLogic]
        public static ConfMusicLen musiclen;

        [OData]
        [NonGameLogic]
        public static ConfSound sound;

        /// <summary>
        /// Keyed by the SystemIconType enum rather than int, and with no initializer, so it is null
        /// until assigned.
        /// </summary>
        [NonGameLogic]
        [OData]
        public static SerializableDictionary<SystemIconType, string> systemicons;

        /// <summary>
        /// Unlike the other ObjectDictionary fields, dungeonbegintips has no initializer.
        /// GetDictFieldForType can still find this field by its declared type, but
        /// GetObjectDictForType returns null for it until something assigns it.
        /// </summary>
        [OData]
        [NonGameLogic]
        public static ObjectDictionary<int, ConfDungeonBeginTip> dungeonbegintips;

        /// <summary>
        /// First field without NonGameLogic; from here to the end of the OData block each field
        /// carries only OData, some with arguments. key = "module" is one of the explicit keys,
        /// alongside "level", "star" and "itemid" below; other OData fields leave key unset.
        /// </summary>
        [OData(key = "module")]
        public static ObjectDictionary<int, ConfAccess> accesscontrols = new ObjectDictionary<int, ConfAccess>(Int32EqualityComparer.Instance);

        [OData]
        public static ConfRoleConst roleconst;

        [OData]
        public static ConfRoleCreate rolecreate;

        /// <summary>
        /// Shares the explicit key "level" with purchasemoneys further down.
        /// </summary>
        [OData(key = "level")]
        public static ObjectDictionary<int, ConfRoleLevel> rolelevels = new ObjectDictionary<int, ConfRoleLevel>(Int32EqualityComparer.Instance);

        [OData]
        public static ConfCardConst cardconst;

        [OData]
        public static ObjectDictionary<int, ConfCard> cards = new ObjectDictionary<int, ConfCard>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfCardSkill> cardskills = new ObjectDictionary<int, ConfCardSkill>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfLeaderSkill> leaderskills = new ObjectDictionary<int, ConfLeaderSkill>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfExpType> exptypes = new ObjectDictionary<int, ConfExpType>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfRace> races = new ObjectDictionary<int, ConfRace>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfCardSuite> cardsuites = new ObjectDictionary<int, ConfCardSuite>(Int32EqualityComparer.Instance);

        /// <summary>
        /// cardevolves is the only table given key = "star".
        /// </summary>
        [OData(key = "star")]
        public static ObjectDictionary<int, ConfCardEvolve> cardevolves = new ObjectDictionary<int, ConfCardEvolve>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfCardStandardGrow> cardstandardgrow = new ObjectDictionary<int, ConfCardStandardGrow>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfEquipEvolve> equipevolves = new ObjectDictionary<int, ConfEquipEvolve>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfEquipEvolveProperty> equipevolvepropertys = new ObjectDictionary<int, ConfEquipEvolveProperty>(Int32EqualityComparer.Instance);

        [OData]
        public static ConfDungeonConst dungeonconst;

        [OData]
        public static ObjectDictionary<int, ConfDungeon> dungeons = new ObjectDictionary<int, ConfDungeon>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfBattle> battles = new ObjectDictionary<int, ConfBattle>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfBattleGroup> battlegroups = new ObjectDictionary<int, ConfBattleGroup>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfChapterConversation> chaptercoversations = new ObjectDictionary<int, ConfChapterConversation>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfTeamMemberReplace> teamreplaces = new ObjectDictionary<int, ConfTeamMemberReplace>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfTeamSlotOpenLevel> teamslotopenlevels = new ObjectDictionary<int, ConfTeamSlotOpenLevel>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfBoard> boards = new ObjectDictionary<int, ConfBoard>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfEffectBoard> effectboards = new ObjectDictionary<int, ConfEffectBoard>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfTask> tasks = new ObjectDictionary<int, ConfTask>(Int32EqualityComparer.Instance);

        [OData]
        public static ConfCombo combo;

        /// <summary>
        /// A two-level table: keyed by CellType, each value is itself a CellType-to-int dictionary.
        /// Only the outer dictionary is created here, with CellTypeEqualityComparer; the inner ones
        /// do not exist until data is assigned.
        /// </summary>
        [OData]
        public static SerializableDictionary<CellType, SerializableDictionary<CellType, int>> celltyperatio = new SerializableDictionary<CellType, SerializableDictionary<CellType, int>>(CellTypeEqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfGallery> gallerys = new ObjectDictionary<int, ConfGallery>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfVip> vips = new ObjectDictionary<int, ConfVip>(Int32EqualityComparer.Instance);

        [OData(key = "level")]
        public static ObjectDictionary<int, ConfPurchaseMoney> purchasemoneys = new ObjectDictionary<int, ConfPurchaseMoney>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfMarket> markets = new ObjectDictionary<int, ConfMarket>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfTopList> toplists = new ObjectDictionary<int, ConfTopList>(Int32EqualityComparer.Instance);

        /// <summary>
        /// cooktoplistbonuses and damagetoplistbonuses share the value type ConfTopListBonus.
        /// GetDictFieldForType(typeof(ConfTopListBonus)) therefore finds both, logs its
        /// two-dictionaries error and returns whichever it saw last.
        /// </summary>
        [OData]
        public static ObjectDictionary<int, ConfTopListBonus> cooktoplistbonuses = new ObjectDictionary<int, ConfTopListBonus>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfTopListBonus> damagetoplistbonuses = new ObjectDictionary<int, ConfTopListBonus>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfAddCash> addcashs = new ObjectDictionary<int, ConfAddCash>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfAwardDay> awarddays = new ObjectDictionary<int, ConfAwardDay>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfAwardSign> awardsigns = new ObjectDictionary<int, ConfAwardSign>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfAwardChapter> awardchapters = new ObjectDictionary<int, ConfAwardChapter>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfActivityBattleGroupWeight> activitybattlegroupweights = new ObjectDictionary<int, ConfActivityBattleGroupWeight>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfActivityBattleDrop> activitybattledrops = new ObjectDictionary<int, ConfActivityBattleDrop>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfActivityLotteryWeight> activitylotteryweights = new ObjectDictionary<int, ConfActivityLotteryWeight>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfDropTable> droptables = new ObjectDictionary<int, ConfDropTable>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfMonster> monsters = new ObjectDictionary<int, ConfMonster>(Int32EqualityComparer.Instance);

        /// <summary>
        /// Each field with map = typeof(X) holds one kind of record grouped under X.
        /// ConfigMapInit.InitTypeMap registers every such field in X's map field
        /// (confSkillEffectMap for ConfSkillEffect) under the int value of the matching enum
        /// member. Adding a new table of this kind therefore needs both a field here and an Add
        /// line there.
        /// </summary>
        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectAttack> skilleffectattacks = new ObjectDictionary<int, ConfSkillEffectAttack>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectCardAttack> skilleffectcardattacks = new ObjectDictionary<int, ConfSkillEffectCardAttack>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectRemoveCell> skilleffectremovecells = new ObjectDictionary<int, ConfSkillEffectRemoveCell>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectChangeCell> skilleffectchangecells = new ObjectDictionary<int, ConfSkillEffectChangeCell>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectSetCell> skilleffectsetcells = new ObjectDictionary<int, ConfSkillEffectSetCell>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectAddDebuff> skilleffectadddebuffs = new ObjectDictionary<int, ConfSkillEffectAddDebuff>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectAddBuff> skilleffectaddbuffs = new ObjectDictionary<int, ConfSkillEffectAddBuff>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectHealPlayer> skilleffecthealplayers = new ObjectDictionary<int, ConfSkillEffectHealPlayer>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectCombineEffect > skilleffectcombineeffect = new ObjectDictionary<int, ConfSkillEffectCombineEffect >(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfSkillEffect))]
        public static ObjectDictionary<int, ConfSkillEffectAttackPlayer> skilleffectattackplayer = new ObjectDictionary<int, ConfSkillEffectAttackPlayer>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfBuff> buffs = new ObjectDictionary<int, ConfBuff>(Int32EqualityComparer.Instance);

        /// <summary>
        /// The buff-effect group has sixteen dictionaries, each registered in confBuffEffectMap by
        /// InitTypeMap. Field names do not always mirror the enum member:
        /// buffeffectremoverandomcells, holding ConfBuffEffectBoardRemoveCell, is registered under
        /// BuffEffectType.RemoveRandomCell.
        /// </summary>
        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectChangeProperty> buffeffectchangeproperties = new ObjectDictionary<int, ConfBuffEffectChangeProperty>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectTranscolor> buffeffecttranscolors = new ObjectDictionary<int, ConfBuffEffectTranscolor>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectDisableAttack> buffeffectdisableattacks = new ObjectDictionary<int, ConfBuffEffectDisableAttack>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectChangeCellWeight> buffeffectchangecellweights = new ObjectDictionary<int, ConfBuffEffectChangeCellWeight>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectBoardRemoveCell> buffeffectremoverandomcells = new ObjectDictionary<int, ConfBuffEffectBoardRemoveCell>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectBoardChangeCell> buffeffectchangecells = new ObjectDictionary<int, ConfBuffEffectBoardChangeCell>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectBoardChangeSelectedCell> buffeffectchangeselectedcells = new ObjectDictionary<int, ConfBuffEffectBoardChangeSelectedCell>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectBoardSetCell> buffeffectsetcells = new ObjectDictionary<int, ConfBuffEffectBoardSetCell>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectHealPlayer> buffeffecthealplayers = new ObjectDictionary<int, ConfBuffEffectHealPlayer>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectAttack> buffeffectattacks = new ObjectDictionary<int, ConfBuffEffectAttack>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectPreventDeath> buffeffectpreventdeath = new ObjectDictionary<int, ConfBuffEffectPreventDeath>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectStopSkillCd> buffeffectstopskillcd = new ObjectDictionary<int, ConfBuffEffectStopSkillCd>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectCombineEffect > buffeffectcombineeffect = new ObjectDictionary<int, ConfBuffEffectCombineEffect >(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectDisableDrop> buffeffectdisabledrop = new ObjectDictionary<int, ConfBuffEffectDisableDrop>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectChangeCellStore> buffeffectchangecellstores = new ObjectDictionary<int, ConfBuffEffectChangeCellStore>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfBuffEffect ) )]
        public static ObjectDictionary<int, ConfBuffEffectAttackPlayer> buffeffectattackplayer = new ObjectDictionary<int, ConfBuffEffectAttackPlayer>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfDebuff> debuffs = new ObjectDictionary<int, ConfDebuff>(Int32EqualityComparer.Instance);

        /// <summary>
        /// Six debuff-effect dictionaries, registered in confDebuffEffectMap in the same order as
        /// declared here.
        /// </summary>
        [OData(map = typeof(ConfDebuffEffect))]
        public static ObjectDictionary<int, ConfDebuffEffectChangeProperty> debuffeffectchangeproperties = new ObjectDictionary<int, ConfDebuffEffectChangeProperty>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfDebuffEffect))]
        public static ObjectDictionary<int, ConfDebuffEffectAttackMonster> debuffeffectattackmonsters = new ObjectDictionary<int, ConfDebuffEffectAttackMonster>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfDebuffEffect))]
        public static ObjectDictionary<int, ConfDebuffEffectHealMonster> debuffeffecthealmonsters = new ObjectDictionary<int, ConfDebuffEffectHealMonster>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfDebuffEffect))]
        public static ObjectDictionary<int, ConfDebuffEffectBoardSetCell> debuffeffectboardsetsells = new ObjectDictionary<int, ConfDebuffEffectBoardSetCell>(Int32EqualityComparer.Instance);

        [OData(map = typeof(ConfDebuffEffect))]
        public static ObjectDictionary<int, ConfDebuffEffectCombineEffect> debuffeffectcombineeffect = new ObjectDictionary<int, ConfDebuffEffectCombineEffect>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfDebuffEffect ) )]
        public static ObjectDictionary<int, ConfDebuffEffectDoAction> debuffeffectdoactions = new ObjectDictionary<int, ConfDebuffEffectDoAction>(Int32EqualityComparer.Instance);

        /// <summary>
        /// Thirteen monster-action dictionaries for confMonsterActionMap. The field
        /// monteractionremovedebuffs is referenced by that exact name in InitTypeMap, so renaming
        /// it means changing both places.
        /// </summary>
        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionAddBuff> monsteractionaddbuffs = new ObjectDictionary<int, ConfMonsterActionAddBuff>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionRemoveBuff> monsteractionremovebuffs = new ObjectDictionary<int, ConfMonsterActionRemoveBuff>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionHealMonster> monsteractionhealmonsters = new ObjectDictionary<int, ConfMonsterActionHealMonster>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionAddDebuff> monsteractionadddebuffs = new ObjectDictionary<int, ConfMonsterActionAddDebuff>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionRemoveDebuff> monteractionremovedebuffs = new ObjectDictionary<int, ConfMonsterActionRemoveDebuff>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionAttack> monsteractionattacks = new ObjectDictionary<int, ConfMonsterActionAttack>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionSuicide> monsteractionsuicides = new ObjectDictionary<int, ConfMonsterActionSuicide>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionBoardChangeCell> monsteractionboardchangecells = new ObjectDictionary<int, ConfMonsterActionBoardChangeCell>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionBoardRemoveCell> monsteractionboardremovecells = new ObjectDictionary<int, ConfMonsterActionBoardRemoveCell>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionBoardSetCell> monsteractionboardsetcells = new ObjectDictionary<int, ConfMonsterActionBoardSetCell>(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionWait > monsteractionwaits = new ObjectDictionary<int, ConfMonsterActionWait >(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionCombineAction > monsteractioncombineaction = new ObjectDictionary<int, ConfMonsterActionCombineAction >(Int32EqualityComparer.Instance);

        [OData(map = typeof( ConfMonsterAction ) )]
        public static ObjectDictionary<int, ConfMonsterActionChangeModel > monsteractionchangemodels = new ObjectDictionary<int, ConfMonsterActionChangeModel >(Int32EqualityComparer.Instance);

        /// <summary>
        /// monsteractionpolicies has no map argument and is not registered in any base map.
        /// </summary>
        [OData]
        public static ObjectDictionary<int, ConfMonsterActionPolicy> monsteractionpolicies = new ObjectDictionary<int, ConfMonsterActionPolicy>(Int32EqualityComparer.Instance);

        /// <summary>
        /// Six visual-effect dictionaries registered in confVisualEffectMap; visualeffectgroups
        /// goes under VisualEffectType.Group.
        /// </summary>
        [OData(map = typeof ( ConfVisualEffect) )]
        public static ObjectDictionary<int, ConfVisualEffectGroup> visualeffectgroups = new ObjectDictionary<int, ConfVisualEffectGroup>(Int32EqualityComparer.Instance);

        [OData(map = typeof ( ConfVisualEffect) )]
        public static ObjectDictionary<int, ConfVisualEffectOnBoard> onboardvisualeffects = new ObjectDictionary<int, ConfVisualEffectOnBoard>(Int32EqualityComparer.Instance);

        [OData(map = typeof ( ConfVisualEffect) )]
        public static ObjectDictionary<int, ConfVisualEffectOnPosition> onpositionvisualeffects = new ObjectDictionary<int, ConfVisualEffectOnPosition>(Int32EqualityComparer.Instance);

        [OData(map = typeof ( ConfVisualEffect) )]
        public static ObjectDictionary<int, ConfVisualEffectOnMonster> onmonstervisualeffects = new ObjectDictionary<int, ConfVisualEffectOnMonster>(Int32EqualityComparer.Instance);

        [OData(map = typeof ( ConfVisualEffect) )]
        public static ObjectDictionary<int, ConfVisualEffectOnCard> oncardvisualeffects = new ObjectDictionary<int, ConfVisualEffectOnCard>(Int32EqualityComparer.Instance);

        [OData(map = typeof ( ConfVisualEffect) )]
        public static ObjectDictionary<int, ConfVisualEffectFly> flyvisualeffects = new ObjectDictionary<int, ConfVisualEffectFly>(Int32EqualityComparer.Instance);

        /// <summary>
        /// Four star-requirement dictionaries, registered in the camel-case field
        /// dungeonStarRequirements near the end of the class.
        /// </summary>
        [OData( map = typeof( ConfDungeonStarRequirement ) )]
        public static ObjectDictionary<int, ConfDungeonStarRemoveCountRequirement> dungeonstarremovecountrequirements = new ObjectDictionary<int, ConfDungeonStarRemoveCountRequirement>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfDungeonStarRequirement ) )]
        public static ObjectDictionary<int, ConfDungeonStarRoundRequirement> dungeonstarroundrequirements = new ObjectDictionary<int, ConfDungeonStarRoundRequirement>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfDungeonStarRequirement ) )]
        public static ObjectDictionary<int, ConfDungeonStarDamageRequirement> dungeonstardamagerequirements = new ObjectDictionary<int, ConfDungeonStarDamageRequirement>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfDungeonStarRequirement ) )]
        public static ObjectDictionary<int, ConfDungeonStarCombineRequirement> dungeonstarcombinerequirements = new ObjectDictionary<int, ConfDungeonStarCombineRequirement>(Int32EqualityComparer.Instance);

        [OData]
        public static ConfFightAni fightani;

        [OData]
        public static ConfFightConst fightconst;

        [OData]
        public static ObjectDictionary<int, ConfFightConversation> fightcoversations = new ObjectDictionary<int, ConfFightConversation>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfFightConversationSentence> fightcoversationsentences = new ObjectDictionary<int, ConfFightConversationSentence>(Int32EqualityComparer.Instance);

        /// <summary>
        /// A plain array, so GetDictFieldForType never returns it; it starts empty rather than
        /// null.
        /// </summary>
        [OData]
        public static ConfFightFaceToFaceAnim[] fightfacetofaceanims = new ConfFightFaceToFaceAnim[0];

        [OData]
        public static ObjectDictionary<int, ConfRegion> regions = new ObjectDictionary<int, ConfRegion>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfScene> scenes = new ObjectDictionary<int, ConfScene>(Int32EqualityComparer.Instance);

        [OData]
        public static ObjectDictionary<int, ConfDungeonScene> dungeonscenes = new ObjectDictionary<int, ConfDungeonScene>(Int32EqualityComparer.Instance);

        [OData]
        public static ConfShopConst shopconst;

        /// <summary>
        /// ConfActivityDungeon is the only table mapped to ConfActivity, so activities receives a
        /// single registration.
        /// </summary>
        [OData( map = typeof( ConfActivity ) )]
        public static ObjectDictionary<int, ConfActivityDungeon> activitydungeons = new ObjectDictionary<int, ConfActivityDungeon>(Int32EqualityComparer.Instance);

        /// <summary>
        /// The four item tables combine map = typeof(ConfItem) with key = "itemid"; InitTypeMap
        /// registers them in items under the ItemType members.
        /// </summary>
        [OData( map = typeof( ConfItem ), key = "itemid" )]
        public static ObjectDictionary<int, ConfGiftItem> giftitems = new ObjectDictionary<int, ConfGiftItem>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfItem ), key = "itemid" )]
        public static ObjectDictionary<int, ConfSpecialItem> specialitems = new ObjectDictionary<int, ConfSpecialItem>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfItem ), key = "itemid" )]
        public static ObjectDictionary<int, ConfEquipItem> equipitems = new ObjectDictionary<int, ConfEquipItem>(Int32EqualityComparer.Instance);

        [OData( map = typeof( ConfItem ), key = "itemid" )]
        public static ObjectDictionary<int, ConfEquipMaterialItem> equipmaterialitems = new ObjectDictionary<int, ConfEquipMaterialItem>(Int32EqualityComparer.Instance);


        /// <summary>
        /// These base-type maps carry no OData attribute and are filled by InitTypeMap. The
        /// instances these initializers create are discarded during the static constructor, because
        /// InitTypeMap assigns a fresh dictionary to each of the eight fields before adding to it.
        /// </summary>
        public static ObjectDictionary<int, ConfSkillEffect> confSkillEffectMap = new ObjectDictionary<int, ConfSkillEffect>(Int32EqualityComparer.Instance);
        public static ObjectDictionary<int, ConfBuffEffect> confBuffEffectMap = new ObjectDictionary<int, ConfBuffEffect>(Int32EqualityComparer.Instance);
        public static ObjectDictionary<int, ConfDebuffEffect> confDebuffEffectMap = new ObjectDictionary<int, ConfDebuffEffect>(Int32EqualityComparer.Instance);
        public static ObjectDictionary<int, ConfMonsterAction> confMonsterActionMap = new ObjectDictionary<int, ConfMonsterAction>(Int32EqualityComparer.Instance);
        public static ObjectDictionary<int, ConfVisualEffect> confVisualEffectMap = new ObjectDictionary<int, ConfVisualEffect>(Int32EqualityComparer.Instance);
        public static ObjectDictionary<int, ConfActivity> activities = new ObjectDictionary<int, ConfActivity>(Int32EqualityComparer.Instance);
        public static ObjectDictionary<int, ConfItem> items = new ObjectDictionary<int, ConfItem>(Int32EqualityComparer.Instance);
        public static ObjectDictionary<int, ConfDungeonStarRequirement> dungeonStarRequirements = new ObjectDictionary<int, ConfDungeonStarRequirement>(Int32EqualityComparer.Instance);

        /// <summary>
        /// All static field initializers above have already run when this body starts, so every
        /// typed dictionary exists when InitTypeMap reads it. Because the constructor is explicit,
        /// it runs on the first access to any static member, such as Get&lt;T&gt;, OnConfigLoad or
        /// a field read from another class.
        /// </summary>
        static Config()
        {
            Dravonix.Generated.ConfigMapInit.InitTypeMap();
        }

        /// <summary>
        /// Logs at verbose level, then invokes OnConfigLoad for the calling thread only, since the
        /// field is thread-static. Subscribers run in the order they were added. An exception from
        /// one handler propagates to the caller, and the remaining handlers do not run. With no
        /// subscribers on this thread the method only logs.
        /// </summary>
        public static void BoradCastLoaded()
        {
            LogMan.Verbose("notify config loaded");

            // Reading the thread-static field twice is consistent, because no other thread can
            // change this thread's copy between the check and the call.
            if(OnConfigLoad != null)
            {
                OnConfigLoad();
            }
        }

        /// <summary>
        /// Looks up one record of type T by int id. The dictionary comes from a per-type static
        /// slot, with no field scan, unlike GetDictFieldForType. An unset slot and a missing key
        /// both return null, with a warning unless warnIfNotExist is false. For example,
        /// Get&lt;ConfCard&gt;(7) with no id 7 logs a warning naming ConfCard and 7, then returns
        /// null. T is constrained to class so that null can be returned.
        /// </summary>
        public static T Get<T>(int key, bool warnIfNotExist = true) where T : class
        {
            var destDict = StaticTypeDictionary<Config,ObjectDictionary<int,T>>.value;
            // Checking ContainsKey first means the indexer is reached only for ids that exist, at
            // the cost of a second lookup.
            if(destDict != null && destDict.ContainsKey(key))
            {
                var config = destDict[key];
                return config;
            }

            // Callers doing optional lookups, where a missing id is normal, pass false to keep the
            // log quiet.
            if(warnIfNotExist)
            {
                LogMan.Warning("Config.Get<{0}> fail: id {1} not exist", typeof(T), key);
            }

            return null;
        }

        /// <summary>
        /// Reflection-based counterpart of Get&lt;T&gt;: it finds the field whose dictionary value
        /// type equals the given type, then reads that static field's current value.
        /// </summary>
        public static IObjectDictionary GetObjectDictForType(Type type)
        {
            var field = GetDictFieldForType(type);
            // GetValue(null) reads a static field. The as cast yields null both for a null value
            // and for one that is not an IObjectDictionary, so callers cannot tell those cases
            // apart from a missing field.
            return field != null ? field.GetValue(null) as IObjectDictionary : null;
        }

        /// <summary>
        /// Scans every public field of Config on each call, so repeated lookups for the same type
        /// repeat the scan. Matching uses exact Type equality on the value type. Passing
        /// ConfSkillEffectAttack finds skilleffectattacks, while passing ConfSkillEffect matches
        /// only a field whose own value type is ConfSkillEffect, not the subtype tables.
        /// </summary>
        public static FieldInfo GetDictFieldForType(Type type)
        {
            // A null type returns null before any reflection happens.
            if (type == null)
            {
                return null;
            }

            FieldInfo find = null;

            // GetFields() with no flags returns public instance and static fields. Every field
            // here is public static, so all are scanned, including OnConfigLoad and the array and
            // single-record fields that the next check drops.
            FieldInfo[] fields = typeof(Config).GetFields();
            foreach (var field in fields)
            {
                // GetInterface matches by the interface's simple Name, so a field type qualifies
                // if it implements any interface with that name. Arrays, single records and the
                // Action field are skipped here.
                if (field.FieldType.GetInterface(typeof(IObjectDictionary).Name) == null)
                {
                    continue;
                }

                // The value type is taken from the field's declared type, not from the stored
                // object, so a field whose value is still null can still match.
                var valueType = TypeUtil.GetDictionaryValueType(field.FieldType);
                if (valueType != type)
                {
                    continue;
                }

                // On a second match the error is logged, but the loop keeps going and find is
                // overwritten, so the last match in GetFields order wins. .NET does not guarantee
                // that order, so which duplicate is returned is not fixed.
                if (find != null)
                {
                    // The log text says GetDictWithType, not this method's name; search for that
                    // string when tracing the error.
                    LogMan.Error("Config.GetDictWithType fail : Got two dictionaries with type of " + type.Name);
                }
                find = field;
            }

            return find;
        }
    }
}
