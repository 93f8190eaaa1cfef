/*
 * Loads and saves the static game configuration held in the Config class's static fields through
 * one flat binary stream. Read takes each field's block from a BinaryReader by calling that
 * field's own serializer and assigns the result to Config. Write visits the same fields in the
 * same sequence and hands each one to the matching serializer's Write. This class writes no field
 * names or tags between blocks, so a block's position is the only thing that says which Config
 * field it belongs to, and both methods must list the same fields in the same order.
 */
using Dravonix;



namespace Dravonix.Generated
{
	/// <summary>
	/// Holds no instance state: the empty constructor does nothing and both methods are static. The
	/// Config fields are the shared state; Read assigns every field listed in it, and Write reads
	/// every field listed in it.
	/// </summary>
	public class StaticConfigSerializer
	{
		/// <summary>
		/// Empty constructor; Read and Write are static, so no instance is needed to call them.
		/// </summary>
		public StaticConfigSerializer()
		{
		}
		/// <summary>
		/// Fills Config field by field from the current position of o, consuming blocks in the
		/// order below, which follows the alphabetical order of the Config field names. Each line
		/// replaces the field's previous value with whatever its serializer returns; nothing is
		/// merged with earlier contents. If a nested Read throws part-way, the fields assigned
		/// above it already hold new values, the ones below keep their old values, and o is left
		/// inside the failed block. The bytes must come from a Write with the same field list and
		/// order, or every later block is read from the wrong offset.
		/// </summary>
		public static void Read(System.IO.BinaryReader o)
		{
			// First block: Write also emits accesscontrols first, so a reader positioned where
			// Write began lands exactly here. Any bytes a caller placed before that point must be
			// consumed before Read is called.
			Config.accesscontrols = ObjectDictionary_Int32_ConfAccessSerializer.Read(o);
			Config.activitybattledrops = ObjectDictionary_Int32_ConfActivityBattleDropSerializer.Read(o);
			Config.activitybattlegroupweights = ObjectDictionary_Int32_ConfActivityBattleGroupWeightSerializer.Read(o);
			Config.activitydungeons = ObjectDictionary_Int32_ConfActivityDungeonSerializer.Read(o);
			Config.activitylotteryweights = ObjectDictionary_Int32_ConfActivityLotteryWeightSerializer.Read(o);
			Config.addcashs = ObjectDictionary_Int32_ConfAddCashSerializer.Read(o);
			Config.awardchapters = ObjectDictionary_Int32_ConfAwardChapterSerializer.Read(o);
			Config.awarddays = ObjectDictionary_Int32_ConfAwardDaySerializer.Read(o);
			Config.awardsigns = ObjectDictionary_Int32_ConfAwardSignSerializer.Read(o);
			Config.battlegroups = ObjectDictionary_Int32_ConfBattleGroupSerializer.Read(o);
			Config.battles = ObjectDictionary_Int32_ConfBattleSerializer.Read(o);
			Config.boards = ObjectDictionary_Int32_ConfBoardSerializer.Read(o);
			Config.buffeffectattackplayer = ObjectDictionary_Int32_ConfBuffEffectAttackPlayerSerializer.Read(o);
			Config.buffeffectattacks = ObjectDictionary_Int32_ConfBuffEffectAttackSerializer.Read(o);
			// The position follows the Config field name, not the serializer name:
			// buffeffectchangecells uses the BoardChangeCell serializer yet sorts before
			// buffeffectchangecellstores. Renaming a field can therefore move its slot, and the
			// matching Write line has to move with it.
			Config.buffeffectchangecells = ObjectDictionary_Int32_ConfBuffEffectBoardChangeCellSerializer.Read(o);
			Config.buffeffectchangecellstores = ObjectDictionary_Int32_ConfBuffEffectChangeCellStoreSerializer.Read(o);
			Config.buffeffectchangecellweights = ObjectDictionary_Int32_ConfBuffEffectChangeCellWeightSerializer.Read(o);
			Config.buffeffectchangeproperties = ObjectDictionary_Int32_ConfBuffEffectChangePropertySerializer.Read(o);
			Config.buffeffectchangeselectedcells = ObjectDictionary_Int32_ConfBuffEffectBoardChangeSelectedCellSerializer.Read(o);
			Config.buffeffectcombineeffect = ObjectDictionary_Int32_ConfBuffEffectCombineEffectSerializer.Read(o);
			Config.buffeffectdisableattacks = ObjectDictionary_Int32_ConfBuffEffectDisableAttackSerializer.Read(o);
			Config.buffeffectdisabledrop = ObjectDictionary_Int32_ConfBuffEffectDisableDropSerializer.Read(o);
			Config.buffeffecthealplayers = ObjectDictionary_Int32_ConfBuffEffectHealPlayerSerializer.Read(o);
			Config.buffeffectpreventdeath = ObjectDictionary_Int32_ConfBuffEffectPreventDeathSerializer.Read(o);
			Config.buffeffectremoverandomcells = ObjectDictionary_Int32_ConfBuffEffectBoardRemoveCellSerializer.Read(o);
			Config.buffeffectsetcells = ObjectDictionary_Int32_ConfBuffEffectBoardSetCellSerializer.Read(o);
			Config.buffeffectstopskillcd = ObjectDictionary_Int32_ConfBuffEffectStopSkillCdSerializer.Read(o);
			Config.buffeffecttranscolors = ObjectDictionary_Int32_ConfBuffEffectTranscolorSerializer.Read(o);
			Config.buffs = ObjectDictionary_Int32_ConfBuffSerializer.Read(o);
			// cardconst is read as a single assignment like its neighbours and takes its slot
			// between buffs and cardevolves; Write emits it at the same point, and moving only one
			// of the two lines shifts every later block.
			Config.cardconst = ConfCardConstSerializer.Read(o);
			Config.cardevolves = ObjectDictionary_Int32_ConfCardEvolveSerializer.Read(o);
			Config.cards = ObjectDictionary_Int32_ConfCardSerializer.Read(o);
			Config.cardskills = ObjectDictionary_Int32_ConfCardSkillSerializer.Read(o);
			Config.cardstandardgrow = ObjectDictionary_Int32_ConfCardStandardGrowSerializer.Read(o);
			Config.cardsuites = ObjectDictionary_Int32_ConfCardSuiteSerializer.Read(o);
			Config.celltyperatio = SerializableDictionary_CellType_SerializableDictionary_CellType_Int32Serializer.Read(o);
			Config.chaptercoversations = ObjectDictionary_Int32_ConfChapterConversationSerializer.Read(o);
			Config.clientconst = ConfClientNetworkConstSerializer.Read(o);
			Config.combo = ConfComboSerializer.Read(o);
			// cooktoplistbonuses and damagetoplistbonuses share one serializer, so their blocks
			// have the same shape and only their position tells them apart. If these two lines
			// were swapped here but not in Write, nothing would fail: Write emits cook then
			// damage, and this Read would put the cook data into damagetoplistbonuses and the
			// damage data into cooktoplistbonuses.
			Config.cooktoplistbonuses = ObjectDictionary_Int32_ConfTopListBonusSerializer.Read(o);
			Config.damagetoplistbonuses = ObjectDictionary_Int32_ConfTopListBonusSerializer.Read(o);
			Config.debuffeffectattackmonsters = ObjectDictionary_Int32_ConfDebuffEffectAttackMonsterSerializer.Read(o);
			Config.debuffeffectboardsetsells = ObjectDictionary_Int32_ConfDebuffEffectBoardSetCellSerializer.Read(o);
			Config.debuffeffectchangeproperties = ObjectDictionary_Int32_ConfDebuffEffectChangePropertySerializer.Read(o);
			Config.debuffeffectcombineeffect = ObjectDictionary_Int32_ConfDebuffEffectCombineEffectSerializer.Read(o);
			Config.debuffeffectdoactions = ObjectDictionary_Int32_ConfDebuffEffectDoActionSerializer.Read(o);
			Config.debuffeffecthealmonsters = ObjectDictionary_Int32_ConfDebuffEffectHealMonsterSerializer.Read(o);
			Config.debuffs = ObjectDictionary_Int32_ConfDebuffSerializer.Read(o);
			Config.droptables = ObjectDictionary_Int32_ConfDropTableSerializer.Read(o);
			Config.dungeonbegintips = ObjectDictionary_Int32_ConfDungeonBeginTipSerializer.Read(o);
			Config.dungeonconst = ConfDungeonConstSerializer.Read(o);
			Config.dungeons = ObjectDictionary_Int32_ConfDungeonSerializer.Read(o);
			Config.dungeonscenes = ObjectDictionary_Int32_ConfDungeonSceneSerializer.Read(o);
			Config.dungeonstarcombinerequirements = ObjectDictionary_Int32_ConfDungeonStarCombineRequirementSerializer.Read(o);
			Config.dungeonstardamagerequirements = ObjectDictionary_Int32_ConfDungeonStarDamageRequirementSerializer.Read(o);
			Config.dungeonstarremovecountrequirements = ObjectDictionary_Int32_ConfDungeonStarRemoveCountRequirementSerializer.Read(o);
			Config.dungeonstarroundrequirements = ObjectDictionary_Int32_ConfDungeonStarRoundRequirementSerializer.Read(o);
			Config.effectboards = ObjectDictionary_Int32_ConfEffectBoardSerializer.Read(o);
			// env is read through ConfEnvSerializer between effectboards and equipevolvepropertys;
			// the serializer type here must be the same one that Write uses for Config.env, or the
			// bytes are parsed with the wrong layout.
			Config.env = ConfEnvSerializer.Read(o);
			Config.equipevolvepropertys = ObjectDictionary_Int32_ConfEquipEvolvePropertySerializer.Read(o);
			Config.equipevolves = ObjectDictionary_Int32_ConfEquipEvolveSerializer.Read(o);
			Config.equipitems = ObjectDictionary_Int32_ConfEquipItemSerializer.Read(o);
			Config.equipmaterialitems = ObjectDictionary_Int32_ConfEquipMaterialItemSerializer.Read(o);
			Config.exptypes = ObjectDictionary_Int32_ConfExpTypeSerializer.Read(o);
			Config.fightani = ConfFightAniSerializer.Read(o);
			Config.fightconst = ConfFightConstSerializer.Read(o);
			Config.fightcoversations = ObjectDictionary_Int32_ConfFightConversationSerializer.Read(o);
			Config.fightcoversationsentences = ObjectDictionary_Int32_ConfFightConversationSentenceSerializer.Read(o);
			Config.fightfacetofaceanims = ArrayConfFightFaceToFaceAnimSerializer.Read(o);
			// fightlosetips, fightwintips and loadtips further down all use
			// ArrayConfRoleTipSerializer. As with the top-list bonuses, if their relative order
			// differed between Read and Write, no error would occur and their contents would
			// silently be exchanged.
			Config.fightlosetips = ArrayConfRoleTipSerializer.Read(o);
			Config.fightwintips = ArrayConfRoleTipSerializer.Read(o);
			Config.flyvisualeffects = ObjectDictionary_Int32_ConfVisualEffectFlySerializer.Read(o);
			Config.gallerys = ObjectDictionary_Int32_ConfGallerySerializer.Read(o);
			Config.giftitems = ObjectDictionary_Int32_ConfGiftItemSerializer.Read(o);
			Config.leaderskills = ObjectDictionary_Int32_ConfLeaderSkillSerializer.Read(o);
			// This is the third field read with ArrayConfRoleTipSerializer. It sits between
			// leaderskills and markets, away from the two fight tip arrays, only because of
			// alphabetical order.
			Config.loadtips = ArrayConfRoleTipSerializer.Read(o);
			Config.markets = ObjectDictionary_Int32_ConfMarketSerializer.Read(o);
			Config.monsteractionaddbuffs = ObjectDictionary_Int32_ConfMonsterActionAddBuffSerializer.Read(o);
			Config.monsteractionadddebuffs = ObjectDictionary_Int32_ConfMonsterActionAddDebuffSerializer.Read(o);
			Config.monsteractionattacks = ObjectDictionary_Int32_ConfMonsterActionAttackSerializer.Read(o);
			Config.monsteractionboardchangecells = ObjectDictionary_Int32_ConfMonsterActionBoardChangeCellSerializer.Read(o);
			Config.monsteractionboardremovecells = ObjectDictionary_Int32_ConfMonsterActionBoardRemoveCellSerializer.Read(o);
			Config.monsteractionboardsetcells = ObjectDictionary_Int32_ConfMonsterActionBoardSetCellSerializer.Read(o);
			Config.monsteractionchangemodels = ObjectDictionary_Int32_ConfMonsterActionChangeModelSerializer.Read(o);
			Config.monsteractioncombineaction = ObjectDictionary_Int32_ConfMonsterActionCombineActionSerializer.Read(o);
			Config.monsteractionhealmonsters = ObjectDictionary_Int32_ConfMonsterActionHealMonsterSerializer.Read(o);
			Config.monsteractionpolicies = ObjectDictionary_Int32_ConfMonsterActionPolicySerializer.Read(o);
			Config.monsteractionremovebuffs = ObjectDictionary_Int32_ConfMonsterActionRemoveBuffSerializer.Read(o);
			Config.monsteractionsuicides = ObjectDictionary_Int32_ConfMonsterActionSuicideSerializer.Read(o);
			Config.monsteractionwaits = ObjectDictionary_Int32_ConfMonsterActionWaitSerializer.Read(o);
			Config.monsters = ObjectDictionary_Int32_ConfMonsterSerializer.Read(o);
			// monteractionremovedebuffs is read after monsters, not among the other monsteraction
			// fields, because the sequence follows the names as spelled and mons sorts before
			// mont.
			Config.monteractionremovedebuffs = ObjectDictionary_Int32_ConfMonsterActionRemoveDebuffSerializer.Read(o);
			Config.music = ConfMusicSerializer.Read(o);
			Config.musiclen = ConfMusicLenSerializer.Read(o);
			Config.onboardvisualeffects = ObjectDictionary_Int32_ConfVisualEffectOnBoardSerializer.Read(o);
			Config.oncardvisualeffects = ObjectDictionary_Int32_ConfVisualEffectOnCardSerializer.Read(o);
			Config.onmonstervisualeffects = ObjectDictionary_Int32_ConfVisualEffectOnMonsterSerializer.Read(o);
			Config.onpositionvisualeffects = ObjectDictionary_Int32_ConfVisualEffectOnPositionSerializer.Read(o);
			Config.purchasemoneys = ObjectDictionary_Int32_ConfPurchaseMoneySerializer.Read(o);
			Config.races = ObjectDictionary_Int32_ConfRaceSerializer.Read(o);
			Config.randomnames = ConfRandomNamesSerializer.Read(o);
			Config.regions = ObjectDictionary_Int32_ConfRegionSerializer.Read(o);
			Config.roleconst = ConfRoleConstSerializer.Read(o);
			Config.rolecreate = ConfRoleCreateSerializer.Read(o);
			Config.rolelevels = ObjectDictionary_Int32_ConfRoleLevelSerializer.Read(o);
			Config.scenes = ObjectDictionary_Int32_ConfSceneSerializer.Read(o);
			// sensitivewords is the only field read through ArrayStringSerializer; its position
			// between scenes and serverconst is fixed by the matching Write line.
			Config.sensitivewords = ArrayStringSerializer.Read(o);
			Config.serverconst = ConfServerConstSerializer.Read(o);
			Config.shopconst = ConfShopConstSerializer.Read(o);
			Config.simulator = ConfSimulatorSerializer.Read(o);
			Config.skilleffectaddbuffs = ObjectDictionary_Int32_ConfSkillEffectAddBuffSerializer.Read(o);
			Config.skilleffectadddebuffs = ObjectDictionary_Int32_ConfSkillEffectAddDebuffSerializer.Read(o);
			Config.skilleffectattackplayer = ObjectDictionary_Int32_ConfSkillEffectAttackPlayerSerializer.Read(o);
			Config.skilleffectattacks = ObjectDictionary_Int32_ConfSkillEffectAttackSerializer.Read(o);
			Config.skilleffectcardattacks = ObjectDictionary_Int32_ConfSkillEffectCardAttackSerializer.Read(o);
			Config.skilleffectchangecells = ObjectDictionary_Int32_ConfSkillEffectChangeCellSerializer.Read(o);
			Config.skilleffectcombineeffect = ObjectDictionary_Int32_ConfSkillEffectCombineEffectSerializer.Read(o);
			Config.skilleffecthealplayers = ObjectDictionary_Int32_ConfSkillEffectHealPlayerSerializer.Read(o);
			Config.skilleffectremovecells = ObjectDictionary_Int32_ConfSkillEffectRemoveCellSerializer.Read(o);
			Config.skilleffectsetcells = ObjectDictionary_Int32_ConfSkillEffectSetCellSerializer.Read(o);
			Config.sound = ConfSoundSerializer.Read(o);
			Config.specialitems = ObjectDictionary_Int32_ConfSpecialItemSerializer.Read(o);
			Config.systemicons = SerializableDictionary_SystemIconType_StringSerializer.Read(o);
			Config.tasks = ObjectDictionary_Int32_ConfTaskSerializer.Read(o);
			Config.teamreplaces = ObjectDictionary_Int32_ConfTeamMemberReplaceSerializer.Read(o);
			Config.teamslotopenlevels = ObjectDictionary_Int32_ConfTeamSlotOpenLevelSerializer.Read(o);
			Config.toplists = ObjectDictionary_Int32_ConfTopListSerializer.Read(o);
			Config.tutorialconst = ConfTutorialConstSerializer.Read(o);
			Config.tutorials = ObjectDictionary_Int32_ConfTutorialSerializer.Read(o);
			// Config.version is read near the end, so its value is available only after every
			// earlier block has been parsed and assigned. Code that inspects it sees it only once
			// the rest of Config has already been replaced.
			Config.version = ConfConfigDataMD5Serializer.Read(o);
			Config.vips = ObjectDictionary_Int32_ConfVipSerializer.Read(o);
			// Last block: after this line o sits just past the configuration data, so the caller's
			// next read from o starts immediately after visualeffectgroups.
			Config.visualeffectgroups = ObjectDictionary_Int32_ConfVisualEffectGroupSerializer.Read(o);
		}
		/// <summary>
		/// Serializes the current Config fields into o in exactly the order Read consumes them, one
		/// block per field, passing each field to the Write of the same serializer type Read uses
		/// for it. Adding, removing or reordering a field means changing the same place in both
		/// methods, and output written before such a change is misread by the changed Read. Nothing
		/// in this method seeks, flushes or closes o; those stay with the caller.
		/// </summary>
		public static void Write(System.IO.BinaryWriter o)
		{
			// This is the first block written and must match the first assignment in Read, so that
			// a Read started at the offset where this Write began sees accesscontrols first.
			ObjectDictionary_Int32_ConfAccessSerializer.Write(o, Config.accesscontrols);
			ObjectDictionary_Int32_ConfActivityBattleDropSerializer.Write(o, Config.activitybattledrops);
			ObjectDictionary_Int32_ConfActivityBattleGroupWeightSerializer.Write(o, Config.activitybattlegroupweights);
			ObjectDictionary_Int32_ConfActivityDungeonSerializer.Write(o, Config.activitydungeons);
			ObjectDictionary_Int32_ConfActivityLotteryWeightSerializer.Write(o, Config.activitylotteryweights);
			ObjectDictionary_Int32_ConfAddCashSerializer.Write(o, Config.addcashs);
			ObjectDictionary_Int32_ConfAwardChapterSerializer.Write(o, Config.awardchapters);
			ObjectDictionary_Int32_ConfAwardDaySerializer.Write(o, Config.awarddays);
			ObjectDictionary_Int32_ConfAwardSignSerializer.Write(o, Config.awardsigns);
			ObjectDictionary_Int32_ConfBattleGroupSerializer.Write(o, Config.battlegroups);
			ObjectDictionary_Int32_ConfBattleSerializer.Write(o, Config.battles);
			ObjectDictionary_Int32_ConfBoardSerializer.Write(o, Config.boards);
			ObjectDictionary_Int32_ConfBuffEffectAttackPlayerSerializer.Write(o, Config.buffeffectattackplayer);
			ObjectDictionary_Int32_ConfBuffEffectAttackSerializer.Write(o, Config.buffeffectattacks);
			ObjectDictionary_Int32_ConfBuffEffectBoardChangeCellSerializer.Write(o, Config.buffeffectchangecells);
			ObjectDictionary_Int32_ConfBuffEffectChangeCellStoreSerializer.Write(o, Config.buffeffectchangecellstores);
			ObjectDictionary_Int32_ConfBuffEffectChangeCellWeightSerializer.Write(o, Config.buffeffectchangecellweights);
			ObjectDictionary_Int32_ConfBuffEffectChangePropertySerializer.Write(o, Config.buffeffectchangeproperties);
			ObjectDictionary_Int32_ConfBuffEffectBoardChangeSelectedCellSerializer.Write(o, Config.buffeffectchangeselectedcells);
			ObjectDictionary_Int32_ConfBuffEffectCombineEffectSerializer.Write(o, Config.buffeffectcombineeffect);
			ObjectDictionary_Int32_ConfBuffEffectDisableAttackSerializer.Write(o, Config.buffeffectdisableattacks);
			ObjectDictionary_Int32_ConfBuffEffectDisableDropSerializer.Write(o, Config.buffeffectdisabledrop);
			ObjectDictionary_Int32_ConfBuffEffectHealPlayerSerializer.Write(o, Config.buffeffecthealplayers);
			ObjectDictionary_Int32_ConfBuffEffectPreventDeathSerializer.Write(o, Config.buffeffectpreventdeath);
			ObjectDictionary_Int32_ConfBuffEffectBoardRemoveCellSerializer.Write(o, Config.buffeffectremoverandomcells);
			ObjectDictionary_Int32_ConfBuffEffectBoardSetCellSerializer.Write(o, Config.buffeffectsetcells);
			ObjectDictionary_Int32_ConfBuffEffectStopSkillCdSerializer.Write(o, Config.buffeffectstopskillcd);
			ObjectDictionary_Int32_ConfBuffEffectTranscolorSerializer.Write(o, Config.buffeffecttranscolors);
			ObjectDictionary_Int32_ConfBuffSerializer.Write(o, Config.buffs);
			// Written between buffs and cardevolves, the same slot Read gives cardconst. Moving
			// only one of the two lines would make every later block be read at the wrong offset.
			ConfCardConstSerializer.Write(o, Config.cardconst);
			ObjectDictionary_Int32_ConfCardEvolveSerializer.Write(o, Config.cardevolves);
			ObjectDictionary_Int32_ConfCardSerializer.Write(o, Config.cards);
			ObjectDictionary_Int32_ConfCardSkillSerializer.Write(o, Config.cardskills);
			ObjectDictionary_Int32_ConfCardStandardGrowSerializer.Write(o, Config.cardstandardgrow);
			ObjectDictionary_Int32_ConfCardSuiteSerializer.Write(o, Config.cardsuites);
			SerializableDictionary_CellType_SerializableDictionary_CellType_Int32Serializer.Write(o, Config.celltyperatio);
			ObjectDictionary_Int32_ConfChapterConversationSerializer.Write(o, Config.chaptercoversations);
			ConfClientNetworkConstSerializer.Write(o, Config.clientconst);
			ConfComboSerializer.Write(o, Config.combo);
			// Both top-list bonus fields use the same serializer. Writing them in the opposite
			// order to Read produces a well-formed stream that reads back with the two fields
			// exchanged, not an error.
			ObjectDictionary_Int32_ConfTopListBonusSerializer.Write(o, Config.cooktoplistbonuses);
			ObjectDictionary_Int32_ConfTopListBonusSerializer.Write(o, Config.damagetoplistbonuses);
			ObjectDictionary_Int32_ConfDebuffEffectAttackMonsterSerializer.Write(o, Config.debuffeffectattackmonsters);
			ObjectDictionary_Int32_ConfDebuffEffectBoardSetCellSerializer.Write(o, Config.debuffeffectboardsetsells);
			ObjectDictionary_Int32_ConfDebuffEffectChangePropertySerializer.Write(o, Config.debuffeffectchangeproperties);
			ObjectDictionary_Int32_ConfDebuffEffectCombineEffectSerializer.Write(o, Config.debuffeffectcombineeffect);
			ObjectDictionary_Int32_ConfDebuffEffectDoActionSerializer.Write(o, Config.debuffeffectdoactions);
			ObjectDictionary_Int32_ConfDebuffEffectHealMonsterSerializer.Write(o, Config.debuffeffecthealmonsters);
			ObjectDictionary_Int32_ConfDebuffSerializer.Write(o, Config.debuffs);
			ObjectDictionary_Int32_ConfDropTableSerializer.Write(o, Config.droptables);
			ObjectDictionary_Int32_ConfDungeonBeginTipSerializer.Write(o, Config.dungeonbegintips);
			ConfDungeonConstSerializer.Write(o, Config.dungeonconst);
			ObjectDictionary_Int32_ConfDungeonSerializer.Write(o, Config.dungeons);
			ObjectDictionary_Int32_ConfDungeonSceneSerializer.Write(o, Config.dungeonscenes);
			ObjectDictionary_Int32_ConfDungeonStarCombineRequirementSerializer.Write(o, Config.dungeonstarcombinerequirements);
			ObjectDictionary_Int32_ConfDungeonStarDamageRequirementSerializer.Write(o, Config.dungeonstardamagerequirements);
			ObjectDictionary_Int32_ConfDungeonStarRemoveCountRequirementSerializer.Write(o, Config.dungeonstarremovecountrequirements);
			ObjectDictionary_Int32_ConfDungeonStarRoundRequirementSerializer.Write(o, Config.dungeonstarroundrequirements);
			ObjectDictionary_Int32_ConfEffectBoardSerializer.Write(o, Config.effectboards);
			ConfEnvSerializer.Write(o, Config.env);
			ObjectDictionary_Int32_ConfEquipEvolvePropertySerializer.Write(o, Config.equipevolvepropertys);
			ObjectDictionary_Int32_ConfEquipEvolveSerializer.Write(o, Config.equipevolves);
			ObjectDictionary_Int32_ConfEquipItemSerializer.Write(o, Config.equipitems);
			ObjectDictionary_Int32_ConfEquipMaterialItemSerializer.Write(o, Config.equipmaterialitems);
			ObjectDictionary_Int32_ConfExpTypeSerializer.Write(o, Config.exptypes);
			ConfFightAniSerializer.Write(o, Config.fightani);
			ConfFightConstSerializer.Write(o, Config.fightconst);
			ObjectDictionary_Int32_ConfFightConversationSerializer.Write(o, Config.fightcoversations);
			ObjectDictionary_Int32_ConfFightConversationSentenceSerializer.Write(o, Config.fightcoversationsentences);
			ArrayConfFightFaceToFaceAnimSerializer.Write(o, Config.fightfacetofaceanims);
			// fightlosetips, fightwintips and loadtips all go through ArrayConfRoleTipSerializer.
			// Keep their relative order identical to Read, since the bytes do not tell one tip
			// array from another.
			ArrayConfRoleTipSerializer.Write(o, Config.fightlosetips);
			ArrayConfRoleTipSerializer.Write(o, Config.fightwintips);
			ObjectDictionary_Int32_ConfVisualEffectFlySerializer.Write(o, Config.flyvisualeffects);
			ObjectDictionary_Int32_ConfGallerySerializer.Write(o, Config.gallerys);
			ObjectDictionary_Int32_ConfGiftItemSerializer.Write(o, Config.giftitems);
			ObjectDictionary_Int32_ConfLeaderSkillSerializer.Write(o, Config.leaderskills);
			ArrayConfRoleTipSerializer.Write(o, Config.loadtips);
			ObjectDictionary_Int32_ConfMarketSerializer.Write(o, Config.markets);
			ObjectDictionary_Int32_ConfMonsterActionAddBuffSerializer.Write(o, Config.monsteractionaddbuffs);
			ObjectDictionary_Int32_ConfMonsterActionAddDebuffSerializer.Write(o, Config.monsteractionadddebuffs);
			ObjectDictionary_Int32_ConfMonsterActionAttackSerializer.Write(o, Config.monsteractionattacks);
			ObjectDictionary_Int32_ConfMonsterActionBoardChangeCellSerializer.Write(o, Config.monsteractionboardchangecells);
			ObjectDictionary_Int32_ConfMonsterActionBoardRemoveCellSerializer.Write(o, Config.monsteractionboardremovecells);
			ObjectDictionary_Int32_ConfMonsterActionBoardSetCellSerializer.Write(o, Config.monsteractionboardsetcells);
			ObjectDictionary_Int32_ConfMonsterActionChangeModelSerializer.Write(o, Config.monsteractionchangemodels);
			ObjectDictionary_Int32_ConfMonsterActionCombineActionSerializer.Write(o, Config.monsteractioncombineaction);
			ObjectDictionary_Int32_ConfMonsterActionHealMonsterSerializer.Write(o, Config.monsteractionhealmonsters);
			ObjectDictionary_Int32_ConfMonsterActionPolicySerializer.Write(o, Config.monsteractionpolicies);
			ObjectDictionary_Int32_ConfMonsterActionRemoveBuffSerializer.Write(o, Config.monsteractionremovebuffs);
			ObjectDictionary_Int32_ConfMonsterActionSuicideSerializer.Write(o, Config.monsteractionsuicides);
			ObjectDictionary_Int32_ConfMonsterActionWaitSerializer.Write(o, Config.monsteractionwaits);
			ObjectDictionary_Int32_ConfMonsterSerializer.Write(o, Config.monsters);
			// Written after monsters to mirror Read, where the spelling monteraction sorts after
			// monsters.
			ObjectDictionary_Int32_ConfMonsterActionRemoveDebuffSerializer.Write(o, Config.monteractionremovedebuffs);
			ConfMusicSerializer.Write(o, Config.music);
			ConfMusicLenSerializer.Write(o, Config.musiclen);
			ObjectDictionary_Int32_ConfVisualEffectOnBoardSerializer.Write(o, Config.onboardvisualeffects);
			ObjectDictionary_Int32_ConfVisualEffectOnCardSerializer.Write(o, Config.oncardvisualeffects);
			ObjectDictionary_Int32_ConfVisualEffectOnMonsterSerializer.Write(o, Config.onmonstervisualeffects);
			ObjectDictionary_Int32_ConfVisualEffectOnPositionSerializer.Write(o, Config.onpositionvisualeffects);
			ObjectDictionary_Int32_ConfPurchaseMoneySerializer.Write(o, Config.purchasemoneys);
			ObjectDictionary_Int32_ConfRaceSerializer.Write(o, Config.races);
			ConfRandomNamesSerializer.Write(o, Config.randomnames);
			ObjectDictionary_Int32_ConfRegionSerializer.Write(o, Config.regions);
			ConfRoleConstSerializer.Write(o, Config.roleconst);
			ConfRoleCreateSerializer.Write(o, Config.rolecreate);
			ObjectDictionary_Int32_ConfRoleLevelSerializer.Write(o, Config.rolelevels);
			ObjectDictionary_Int32_ConfSceneSerializer.Write(o, Config.scenes);
			// Kept between scenes and serverconst so it lines up with the
			// ArrayStringSerializer.Read call in Read.
			ArrayStringSerializer.Write(o, Config.sensitivewords);
			ConfServerConstSerializer.Write(o, Config.serverconst);
			ConfShopConstSerializer.Write(o, Config.shopconst);
			ConfSimulatorSerializer.Write(o, Config.simulator);
			ObjectDictionary_Int32_ConfSkillEffectAddBuffSerializer.Write(o, Config.skilleffectaddbuffs);
			ObjectDictionary_Int32_ConfSkillEffectAddDebuffSerializer.Write(o, Config.skilleffectadddebuffs);
			ObjectDictionary_Int32_ConfSkillEffectAttackPlayerSerializer.Write(o, Config.skilleffectattackplayer);
			ObjectDictionary_Int32_ConfSkillEffectAttackSerializer.Write(o, Config.skilleffectattacks);
			ObjectDictionary_Int32_ConfSkillEffectCardAttackSerializer.Write(o, Config.skilleffectcardattacks);
			ObjectDictionary_Int32_ConfSkillEffectChangeCellSerializer.Write(o, Config.skilleffectchangecells);
			ObjectDictionary_Int32_ConfSkillEffectCombineEffectSerializer.Write(o, Config.skilleffectcombineeffect);
			ObjectDictionary_Int32_ConfSkillEffectHealPlayerSerializer.Write(o, Config.skilleffecthealplayers);
			ObjectDictionary_Int32_ConfSkillEffectRemoveCellSerializer.Write(o, Config.skilleffectremovecells);
			ObjectDictionary_Int32_ConfSkillEffectSetCellSerializer.Write(o, Config.skilleffectsetcells);
			ConfSoundSerializer.Write(o, Config.sound);
			ObjectDictionary_Int32_ConfSpecialItemSerializer.Write(o, Config.specialitems);
			SerializableDictionary_SystemIconType_StringSerializer.Write(o, Config.systemicons);
			ObjectDictionary_Int32_ConfTaskSerializer.Write(o, Config.tasks);
			ObjectDictionary_Int32_ConfTeamMemberReplaceSerializer.Write(o, Config.teamreplaces);
			ObjectDictionary_Int32_ConfTeamSlotOpenLevelSerializer.Write(o, Config.teamslotopenlevels);
			ObjectDictionary_Int32_ConfTopListSerializer.Write(o, Config.toplists);
			ConfTutorialConstSerializer.Write(o, Config.tutorialconst);
			ObjectDictionary_Int32_ConfTutorialSerializer.Write(o, Config.tutorials);
			// version is written in its alphabetical slot near the end, not first, so a reader
			// must parse every earlier block before it reaches this value.
			ConfConfigDataMD5Serializer.Write(o, Config.version);
			ObjectDictionary_Int32_ConfVipSerializer.Write(o, Config.vips);
			// This is the last block. Anything the caller writes to o after Write returns follows
			// directly after it, and Read does not consume it.
			ObjectDictionary_Int32_ConfVisualEffectGroupSerializer.Write(o, Config.visualeffectgroups);
		}
	}
}
