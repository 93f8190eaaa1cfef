/*
 * Builds a process-wide table that pairs each listed runtime type with a fixed 32-character
 * lowercase hexadecimal string. The listed types include plain classes, their nested types,
 * arrays, closed generic collections and built-in types. The table lives in the public static
 * field typeMd5 and is filled entirely by the static constructor, which the runtime runs once
 * before the field is first touched, so no setup call has to come first. Lookups match only the
 * exact Type object: an array, a list, a nested type or another generic instantiation of a
 * registered type is a separate key with its own string or no entry. Many keys map to one
 * identical string, so equal values do not show that two types are the same.
 */
using System.Collections.Generic;

namespace Dravonix.Generated
{
    /// <summary>
    /// Has no instance members, so creating an instance gives access to nothing; all use goes
    /// through the static typeMd5 table. Because the class declares an explicit static constructor,
    /// the runtime runs that constructor before the first access to any static member. The table is
    /// therefore already complete when code reaches GeneratorVersion.typeMd5, and no instance or
    /// Init call is needed to fill it.
    /// </summary>
    public class GeneratorVersion
    {
        /// <summary>
        /// Keyed by System.Type identity, so typeof(X) and someObject.GetType() find the same entry
        /// only when the object's runtime type is exactly X; a subclass of X has no entry unless it
        /// is listed itself. The field initializer runs before the static constructor body, so the
        /// assignments below always write into this instance. Reading through the indexer with an
        /// unlisted type throws KeyNotFoundException; TryGetValue returns false instead. The field
        /// is public and not readonly, so other code can replace the dictionary or change entries
        /// after startup, and readers then see whatever is stored at the time they read.
        /// </summary>
        public static Dictionary<System.Type, string> typeMd5 = new Dictionary<System.Type, string>();
        
        /// <summary>
        /// Runs exactly once per application domain, even when several threads reach the class at
        /// the same time; the others wait until it finishes. After that the table is only read
        /// unless outside code writes to it, and Dictionary supports many concurrent readers only
        /// while no thread modifies it. Every entry is written with the indexer setter rather than
        /// Add, so a key listed twice would not throw; the later line would replace the earlier
        /// value without any sign. Entries are placed by the runtime type name, which is why bool
        /// appears among the B names as Boolean and float among the S names as Single. That
        /// placement only guides where a new line belongs; the dictionary itself keeps no order
        /// callers can rely on.
        /// </summary>
        static GeneratorVersion()
        {
            // Each value is a literal 32-character lowercase hex string. Comparing with == or
            // string.Equals is ordinal and case-sensitive, so a value computed elsewhere must use
            // the same lowercase digits to match. For example, "B2FE..." would not equal the
            // stored "b2fe..." even though the hex number is the same.
            typeMd5[typeof(AppConfig)] = "b2fe2938ae6ccaeda5e53e5c48d462e6";
            // This string is repeated for many keys below, including bool, int, float,
            // System.DateTime and a large number of nested types. Worked example:
            // typeMd5[typeof(bool)] and typeMd5[typeof(int)] hold the same text, so typeMd5[a] ==
            // typeMd5[b] being true does not mean a and b are the same type. Only a comparison of
            // the same key's value against another source says anything about that one type.
            typeMd5[typeof(BonusType)] = "d41d8cd98f00b204e9800998ecf8427e";
            // Registered under its runtime name Boolean, which is why it sits after BonusType and
            // before BuffClearFlag instead of among the lowercase names. byte, int, long, float,
            // string and the unsigned types are placed the same way, by Byte, Int32, Int64,
            // Single, String, UInt16, UInt32 and UInt64.
            typeMd5[typeof(bool)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(BuffClearFlag)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(BuffTriggerType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(byte)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(CellRemoveStyle)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(CellState)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(CellType)] = "d41d8cd98f00b204e9800998ecf8427e";
            // An array type is its own key. typeof(CellType) above and typeof(CellType[]) here are
            // different Type objects with different strings. A lookup of the array type never
            // falls back to its element type, and the reverse is also true; each form a caller may
            // pass needs a line of its own.
            typeMd5[typeof(CellType[])] = "08f6825770d8b2796084080abfe8c30b";
            typeMd5[typeof(ConfAccess)] = "f31939a0d9adca31747daf6a54977d40";
            typeMd5[typeof(ConfActivityBattleDrop)] = "af159f7bac3f786d6f1c4f06f28df1e3";
            typeMd5[typeof(ConfActivityBattleGroupWeight)] = "cdefd56b048fffeb2ea1346e394b948f";
            // A nested type is keyed by its own Type object, written Outer.Inner. Registering the
            // outer type ConfActivityBattleGroupWeight on the line above does not cover this
            // nested type, and this line does not cover the outer one.
            typeMd5[typeof(ConfActivityBattleGroupWeight.ConfActivityBattleGroup)] = "dc16fe77538ad5060cb3c169e531dd8f";
            typeMd5[typeof(ConfActivityDungeon)] = "bc46c85e1669697082934a6a60d4f3a1";
            typeMd5[typeof(ConfActivityLotteryWeight)] = "f553ffcd84f290b5ed6e8ee6f9b2258d";
            // Nested types of one outer type get independent values. This one carries the repeated
            // shared string, while its sibling LotteryWeight on the next line has a distinct
            // string. A caller cannot infer one sibling's value from another's.
            typeMd5[typeof(ConfActivityLotteryWeight.LotteryItemBonusType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfActivityLotteryWeight.LotteryWeight)] = "6a5c43b4e76e8519d9753a88bbc592d8";
            typeMd5[typeof(ConfAddCash)] = "3bff8c7f6ce1197d185c5eb571fe29e4";
            typeMd5[typeof(ConfAwardChapter)] = "1365533098fb7cd6458986fd6c390f11";
            typeMd5[typeof(ConfAwardDay)] = "142cb818347133f3d6aeffa987bddf2f";
            typeMd5[typeof(ConfAwardSign)] = "409d94b60ea902309e6457f134ae0adf";
            typeMd5[typeof(ConfBattle)] = "1604b91d3bcf72af45015333acc929e7";
            typeMd5[typeof(ConfBattle.RandMonster)] = "d9fd39df67109468781d189ae1526192";
            // The element type RandMonster, its array RandMonster[] and the outer type ConfBattle
            // are three separate keys with three different strings. Removing or renaming any one
            // of them means updating its own line; the other two stay as they are.
            typeMd5[typeof(ConfBattle.RandMonster[])] = "0b08de1021fbd7268a3e265cbd38eebf";
            typeMd5[typeof(ConfBattleGroup)] = "3b3f412fd2f9593e15195144e01328fa";
            typeMd5[typeof(ConfBattleGroup.WeightedBattle)] = "ceae2eaa897fd1b83fd8282fbde3843e";
            typeMd5[typeof(ConfBattleGroup.WeightedBattle[])] = "749cddf5749da28472124a807e9a42ef";
            typeMd5[typeof(ConfBoard)] = "903423e9411a117072656cf8b812871c";
            typeMd5[typeof(ConfBoot)] = "ff2e739f9aeaf90297f8300941a33377";
            typeMd5[typeof(ConfBootUi)] = "a7c56b7df1723696b1918e6a8575f066";
            typeMd5[typeof(ConfBuff)] = "6e7a453f251dbca7898e1e025a193db9";
            typeMd5[typeof(ConfBuffEffectAttack)] = "43c5af106be7265a9f0480b3cde5374e";
            typeMd5[typeof(ConfBuffEffectAttackPlayer)] = "143c81f7c666aa0dfaddab1718e407c8";
            typeMd5[typeof(ConfBuffEffectBoardChangeCell)] = "ec0bd8f70675e2f1acd31234d0403554";
            typeMd5[typeof(ConfBuffEffectBoardChangeSelectedCell)] = "fd4db04f5034d1886406097f3aef3050";
            typeMd5[typeof(ConfBuffEffectBoardRemoveCell)] = "12f48e35a612158ccfdb2cb1e58a61b5";
            typeMd5[typeof(ConfBuffEffectBoardSetCell)] = "d986f3363c887b7f53a6089c973290af";
            typeMd5[typeof(ConfBuffEffectChangeCellStore)] = "c720aca433a4524dba09336293d2eb9e";
            typeMd5[typeof(ConfBuffEffectChangeCellWeight)] = "e52d6aa334e1bd202844b4f24dec2ac5";
            typeMd5[typeof(ConfBuffEffectChangeCellWeight.TypeStateWeight)] = "ed03b6da319907661e9a2fd83bd8cce9";
            // The same three-way pattern of nested type, array of it and outer type repeats for
            // TypeStateWeight and TypeWeight inside ConfBuffEffectChangeCellWeight. Each array
            // line follows its element line directly, which makes a missing partner easy to spot
            // when a nested type is added.
            typeMd5[typeof(ConfBuffEffectChangeCellWeight.TypeStateWeight[])] = "41025a0aed08293b06fd44971cf5c701";
            typeMd5[typeof(ConfBuffEffectChangeCellWeight.TypeWeight)] = "0a99ff29ae268fdf34d1bf042ae2a4ad";
            typeMd5[typeof(ConfBuffEffectChangeCellWeight.TypeWeight[])] = "de65629baa9c891aa7ed9ca3fd5b03b5";
            typeMd5[typeof(ConfBuffEffectChangeProperty)] = "1fe75a0b847e24ff4b6cc40fd749b3eb";
            typeMd5[typeof(ConfBuffEffectCombineEffect)] = "cc2f12cc2e51a8da4bc0ce9502d147b0";
            typeMd5[typeof(ConfBuffEffectCombineEffect.EffectAndCondition)] = "615b4ab0c8872507c58dffb13de8beab";
            typeMd5[typeof(ConfBuffEffectCombineEffect.EffectAndCondition[])] = "c2c8d42d9a109b34fd90eb3ceccbbe72";
            typeMd5[typeof(ConfBuffEffectDisableAttack)] = "cad5f86e6344b4c78a7bc869e483bcdd";
            typeMd5[typeof(ConfBuffEffectDisableDrop)] = "7b2c21e53d7fff35d2fd596dd513b85e";
            typeMd5[typeof(ConfBuffEffectHealPlayer)] = "5b0f640baea8540db39afc719c3fe288";
            typeMd5[typeof(ConfBuffEffectPreventDeath)] = "03f8253c108e84e1977c48cff977643f";
            typeMd5[typeof(ConfBuffEffectStopSkillCd)] = "584d4d2779eb8b059139a257b8c677fa";
            typeMd5[typeof(ConfBuffEffectTranscolor)] = "65ff582f95f8eb4c53d3bb8961a486b2";
            typeMd5[typeof(ConfCard)] = "11fe190515a4f8dd5c0a8280b0408524";
            typeMd5[typeof(ConfCardConst)] = "edf9c25a05af0a3e33edde6aecf7aebb";
            typeMd5[typeof(ConfCardEvolve)] = "a31bb3b576c289ab66b213aca14fb762";
            typeMd5[typeof(ConfCardSkill)] = "8ddd324d1c592d2a0e5201a148f11e61";
            typeMd5[typeof(ConfCardStandardGrow)] = "57044fa9f6dc76506aff9daaddff6cf9";
            typeMd5[typeof(ConfCardSuite)] = "7f56191c669af9f76265d81888e51797";
            typeMd5[typeof(ConfCell)] = "68a0ea85f47670e6fe62b8921cadc1cf";
            typeMd5[typeof(ConfCellEffect)] = "37ddb034c82763d5a3e4c17ce22ade65";
            typeMd5[typeof(ConfChapterConversation)] = "35378e3582a285495b42085b74dda179";
            typeMd5[typeof(ConfClientNetworkConst)] = "ecd113174459b588e708eef7d8c9291c";
            typeMd5[typeof(ConfCombo)] = "b9e2312fd9033789720cbfd5bb4ab362";
            typeMd5[typeof(ConfCondition)] = "c3c3f613a03baf00cfe3e1ebe64424cd";
            // ConfCondition and ConfCondition[] are both keys, and so are the ConfConditionAll,
            // ConfConditionCellCount and similar types that follow. Those are separate Type
            // objects, so an object of one of them finds only its own entry by GetType(), even if
            // it derives from ConfCondition, whose inheritance is not visible in this code.
            typeMd5[typeof(ConfCondition[])] = "8b26741f936612044e98fdf43f7dc090";
            typeMd5[typeof(ConfConditionAll)] = "52419af868eebc9964c7932f7b8a1453";
            typeMd5[typeof(ConfConditionCellCount)] = "fcba407b9501607f499231aa1dd29bd2";
            typeMd5[typeof(ConfConditionHp)] = "0fc8345394b0da26be390c11dac3317f";
            typeMd5[typeof(ConfConditionPlayerHp)] = "d3f41a7f81e1d0e36604e9553a0b59ec";
            typeMd5[typeof(ConfConditionRound)] = "4230add2f3d86d0f88bcf045f148ae71";
            typeMd5[typeof(ConfConfigDataMD5)] = "d51fff14f8eb6df3a14480a68be43f6b";
            typeMd5[typeof(ConfDebuff)] = "f90114d9792a9735845d60bc6713d46e";
            typeMd5[typeof(ConfDebuffEffectAttackMonster)] = "90e2fd60cdb0f83fa07757eba26eda8a";
            typeMd5[typeof(ConfDebuffEffectBoardSetCell)] = "df29a4792554a64587f40efc0b8d8bab";
            typeMd5[typeof(ConfDebuffEffectChangeProperty)] = "c21c8585833bbe7420aa37fbbac2e717";
            typeMd5[typeof(ConfDebuffEffectCombineEffect)] = "41f3fb914b737d903257fcecb98d8cf9";
            typeMd5[typeof(ConfDebuffEffectCombineEffect.EffectAndCondition)] = "6079ae087dd24b18298a5d966cef4ad2";
            typeMd5[typeof(ConfDebuffEffectCombineEffect.EffectAndCondition[])] = "3c344079cd00d3d25001cbc253479f89";
            typeMd5[typeof(ConfDebuffEffectDoAction)] = "8c013136aad512c90a515bd7c0a64c52";
            typeMd5[typeof(ConfDebuffEffectHealMonster)] = "9e8e6b3ad464fae983c6ffb64ad1e559";
            typeMd5[typeof(ConfDropTable)] = "ab93a8d19f8ecc27a78b0ff4621a0c6e";
            typeMd5[typeof(ConfDropTable.Cell)] = "f9a01e7f9f084dc1464cce4f5137dd7e";
            typeMd5[typeof(ConfDropTable.Cell[])] = "04768c26400dbc1383e970be58866530";
            typeMd5[typeof(ConfDungeon)] = "9800df407cd73c7e669eeaabe250ef0b";
            typeMd5[typeof(ConfDungeon.AwardFirst)] = "4ae281edbe75c90b986c961abaa476b7";
            typeMd5[typeof(ConfDungeon.AwardFirst[])] = "d5a7cc30038ef80f948e3907fd0b37b1";
            typeMd5[typeof(ConfDungeon.BattleWithFirstClearDrop)] = "c4d8787efa7f0c6b65b4d04892fed0c3";
            typeMd5[typeof(ConfDungeon.BattleWithFirstClearDrop[])] = "4af0a6bc2954abe22798142787f89d05";
            // The three nested types DungeonType, Mode and ScoreTarget all hold the repeated
            // shared string, while ConfDungeon itself and its nested AwardFirst,
            // BattleWithFirstClearDrop, TargetRemoveCook and TargetTotalDamage each have distinct
            // strings. Grouping by outer type does not give related keys related values.
            typeMd5[typeof(ConfDungeon.DungeonType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfDungeon.Mode)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfDungeon.ScoreTarget)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfDungeon.TargetRemoveCook)] = "641cf9cdcf93de982b59cac77f1d469d";
            typeMd5[typeof(ConfDungeon.TargetTotalDamage)] = "38d73312fee475b6a9577599e5461eb4";
            typeMd5[typeof(ConfDungeonBeginTip)] = "0da5cfdc430ed9e5227913fbfbdc7f4f";
            typeMd5[typeof(ConfDungeonConst)] = "6e27cc351e0d38c5374380b98c5ffbf2";
            typeMd5[typeof(ConfDungeonScene)] = "da50e1aa7182791d1c58833d85f795a3";
            typeMd5[typeof(ConfDungeonStarCombineRequirement)] = "6800e1db3c015463397ab358fa926917";
            typeMd5[typeof(ConfDungeonStarCombineRequirement.CombineOp)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfDungeonStarDamageRequirement)] = "3515d9813869144e4eae62fdcfd39bbe";
            typeMd5[typeof(ConfDungeonStarRemoveCountRequirement)] = "f951be1a3772c3d70955397b337f9f2a";
            typeMd5[typeof(ConfDungeonStarRoundRequirement)] = "37efbf975f2f48594c2f03fa8a270297";
            typeMd5[typeof(ConfEffectBoard)] = "b565646700d98d7e08a22e5dd9ec5a3d";
            typeMd5[typeof(ConfEnv)] = "d517abc10eab9430dff988cec4b77bcd";
            typeMd5[typeof(ConfEquipEvolve)] = "fa91a344a292b7b3bffa8e8d32166966";
            typeMd5[typeof(ConfEquipEvolveProperty)] = "834b53ce66211d0221483e002525b313";
            typeMd5[typeof(ConfEquipEvolveProperty.Property)] = "dbf6068f093e42c161aa25edadf4a516";
            typeMd5[typeof(ConfEquipEvolveProperty.Property[])] = "727b6d4deead42151814ea316304ba4d";
            typeMd5[typeof(ConfEquipItem)] = "084abe5e515ab636e7d643a07b79bf86";
            typeMd5[typeof(ConfEquipItem.ForgeMaterial)] = "4081457ece24cc7e8911ee22f92c089f";
            typeMd5[typeof(ConfEquipItem.ForgeMaterial[])] = "de3c276fa21e7dcec072100454bc9755";
            typeMd5[typeof(ConfEquipItem.Property)] = "f4823c4602ae99beb207fc5bb546838b";
            typeMd5[typeof(ConfEquipItem.Property[])] = "fb2b608898d0fa11b1f4e3a65d9a0da0";
            typeMd5[typeof(ConfEquipMaterialItem)] = "77a76b3e5d28f984ccba5b67813d11a4";
            typeMd5[typeof(ConfEquipMaterialItem.ForgeMaterial)] = "9fb288f6954e01791ff822796fc4c832";
            typeMd5[typeof(ConfEquipMaterialItem.ForgeMaterial[])] = "1c87c17dc994e592dfa4eba0da445115";
            typeMd5[typeof(ConfEquipMaterialItem.Type)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfExpType)] = "d4614bae8339a07c79eeaf81ddab5d9d";
            typeMd5[typeof(ConfFightAni)] = "5aaa79727fad7ea8a27e5f18514c6c44";
            typeMd5[typeof(ConfFightConst)] = "8f95dd082e78c0502d4c964c38834363";
            typeMd5[typeof(ConfFightConversation)] = "4d83d4bdd17c844329d00e929d774bce";
            typeMd5[typeof(ConfFightConversation.FightConversationTrigger)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfFightConversationSentence)] = "7f825e4dd4281af0f4726eaafb82b8d7";
            typeMd5[typeof(ConfFightConversationSentence.FightConversationPosition)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfFightFaceToFaceAnim)] = "5917fff1e4dcd41b43bf2a7e499916b0";
            typeMd5[typeof(ConfFightFaceToFaceAnim[])] = "6abadc0e6ea73629bd8d9f2aecbe9c0b";
            typeMd5[typeof(ConfGallery)] = "e4dfe94eeb1fae05bb49dd772a075629";
            typeMd5[typeof(ConfGiftItem)] = "b3cbd1295272a1e4fbe4dd18f5009a2f";
            typeMd5[typeof(ConfGiftItem.Bonus)] = "d59871ecf8b82089ed485641f9bc9bfe";
            typeMd5[typeof(ConfGiftItem.Bonus[])] = "02766e3cc4832e0efbb3556cfcf6a89b";
            typeMd5[typeof(ConfGiftItem.GiftType)] = "d41d8cd98f00b204e9800998ecf8427e";
            // Config is a separate key from ConfEnv before it and ConfItem.ItemType after it; the
            // placement follows its name's spelling and carries no meaning.
            typeMd5[typeof(Config)] = "12ed66ff2d632eeb53d25ecb70f5a856";
            // Only the nested type ConfItem.ItemType is registered here; the outer type ConfItem
            // has no line anywhere in the table. So typeMd5[typeof(ConfItem)] throws
            // KeyNotFoundException, while the nested type resolves normally. Registering a nested
            // type never registers its container.
            typeMd5[typeof(ConfItem.ItemType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfLeaderSkill)] = "6be281926598954f559f84a689ddc598";
            typeMd5[typeof(ConfLevelRange)] = "d7d29a1492641d4d3f221f6d44b7b090";
            typeMd5[typeof(ConfMarket)] = "b8913bb5b2b09161318a3d8bd87ff091";
            typeMd5[typeof(ConfMonster)] = "734d40d4cad9a65ebf528e74d584f410";
            typeMd5[typeof(ConfMonster.MonsterSize)] = "d41d8cd98f00b204e9800998ecf8427e";
            // As with ConfItem.ItemType, the nested ConfMonsterAction.PlayAttack is listed but the
            // outer ConfMonsterAction is not. The ConfMonsterActionAddBuff,
            // ConfMonsterActionAttack and other similarly named types below are separate top-level
            // keys, not nested in it.
            typeMd5[typeof(ConfMonsterAction.PlayAttack)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfMonsterActionAddBuff)] = "9c7d06fc28323b577af8ff23e29dab1a";
            typeMd5[typeof(ConfMonsterActionAddDebuff)] = "32578be93271bbe867f9d77358a932b8";
            typeMd5[typeof(ConfMonsterActionAttack)] = "350b2870c5f9884d4ece63d877575cd1";
            typeMd5[typeof(ConfMonsterActionBoardChangeCell)] = "3eca07c19204a83d1a4d6f4dda8e0ab9";
            typeMd5[typeof(ConfMonsterActionBoardRemoveCell)] = "620ffff98b45a0ae49fbabae0e615b92";
            typeMd5[typeof(ConfMonsterActionBoardSetCell)] = "b73850b2e394f680ad4cf4696d0fa42b";
            typeMd5[typeof(ConfMonsterActionChangeModel)] = "12d396cad733341b2acb90ba088037b0";
            typeMd5[typeof(ConfMonsterActionCombineAction)] = "6c2df8b8dc228ff806318de8a9e95279";
            typeMd5[typeof(ConfMonsterActionCombineAction.ActionAndCondition)] = "90109df193ad2ce998a06ef441c36c3d";
            typeMd5[typeof(ConfMonsterActionCombineAction.ActionAndCondition[])] = "aecea43363153e4f18783f71160e0a94";
            typeMd5[typeof(ConfMonsterActionHealMonster)] = "0309d35859836397146dbe4b4d2ccba7";
            typeMd5[typeof(ConfMonsterActionPolicy)] = "cad30bf9756a484cb47342bedaa4bba2";
            typeMd5[typeof(ConfMonsterActionRemoveBuff)] = "142c84dbcace464860e2e3a1bbe8b87a";
            typeMd5[typeof(ConfMonsterActionRemoveDebuff)] = "3b3cf91f7f6b2d21626c6736945e1dc2";
            typeMd5[typeof(ConfMonsterActionSuicide)] = "aca72cb4c472b7ea05a71fbcb11f894c";
            typeMd5[typeof(ConfMonsterActionWait)] = "913bb94cb6516343f79d0a1bea72cb8b";
            typeMd5[typeof(ConfMonsterOrder)] = "4f607bc2104c813baa02ff4386287ce8";
            typeMd5[typeof(ConfMonsterOrder[])] = "c6a14c0040b71a285cb6a9e445a6e82a";
            typeMd5[typeof(ConfMusic)] = "fe38f45d3f8e0e8ab02095277a7507f1";
            typeMd5[typeof(ConfMusicLen)] = "fc32a2f8172b664600f3580e6fd38538";
            typeMd5[typeof(ConfNewRoleTeam)] = "70c41de78e63fb929b17ba709c053675";
            typeMd5[typeof(ConfNewRoleTeam.Card)] = "a96a7e18873060408145a4dfbe87b073";
            typeMd5[typeof(ConfNewRoleTeam.Card[])] = "a6bc4900d65b7382f1b166574f9d4085";
            // The outer array ConfNewRoleTeam[] and the nested array ConfNewRoleTeam.Card[] on the
            // line before are distinct keys. Together with ConfNewRoleTeam and
            // ConfNewRoleTeam.Card, this one outer type has four entries.
            typeMd5[typeof(ConfNewRoleTeam[])] = "79ad487a5f2ac314d5bd26bca22a8ba6";
            typeMd5[typeof(ConfPurchaseMoney)] = "ea12b92ce84e9001201637c33639b8ba";
            typeMd5[typeof(ConfRace)] = "7e66e7a168051b094011dd8762910c9d";
            typeMd5[typeof(ConfRandomNames)] = "8daa7b0fa52953788d683f9f766b2391";
            typeMd5[typeof(ConfRandomNames.NameConstituteRule)] = "91a9e263dc924a276b0858fd30a1f2a6";
            typeMd5[typeof(ConfRandomNames.NameConstituteRule[])] = "98f07098205ed7d0dc574f073000bc8f";
            typeMd5[typeof(ConfRandomServer)] = "14c95939c281d66d48cfee1346df817b";
            // ConfRandomServer and ConfRandomServer[] have different strings; ConfServer and
            // ConfServer[] further down follow the same pattern. An element type and its array
            // never share a value anywhere in this table.
            typeMd5[typeof(ConfRandomServer[])] = "c88ffc9e4a94a21399e149da460b543a";
            typeMd5[typeof(ConfRegion)] = "2b8bd88445e08666802acc09662812fd";
            typeMd5[typeof(ConfRoleConst)] = "a78e2cf145a61174bae85b563a2ea8f1";
            typeMd5[typeof(ConfRoleConst.ConfEverydayNotification)] = "ff262c5f88bd9b2480049417661ae248";
            typeMd5[typeof(ConfRoleConst.ConfEverydayNotification[])] = "f8d2d5214ebac7fbb2399fa471cd31c1";
            typeMd5[typeof(ConfRoleCreate)] = "21401d3cc2350e2a6e9f4f85d87b7352";
            typeMd5[typeof(ConfRoleLevel)] = "7c9c7a39839d8351a3d415afd660f670";
            typeMd5[typeof(ConfRoleTip)] = "c58a0c1739981195154dcb97427e341b";
            typeMd5[typeof(ConfRoleTip[])] = "13e3d6ebcacd1ee4860df1bd2388651f";
            typeMd5[typeof(ConfScene)] = "d5bd03c5b61d81b20a204f600f30bfc1";
            typeMd5[typeof(ConfServer)] = "46713fba02fe2bac8188bbe467a2923a";
            // ConfServer[] sits after ConfServer and before ConfServerConst because "[]" is
            // compared as part of the name. A new array entry belongs directly after its element
            // type.
            typeMd5[typeof(ConfServer[])] = "8e9c75f1cc3594b2ba0c642ae5fa2474";
            typeMd5[typeof(ConfServerConst)] = "7181bbcd707f8ebb9452ab6bd626e601";
            typeMd5[typeof(ConfShopConst)] = "948b9371b5b75683d4bf89f3d511af04";
            typeMd5[typeof(ConfSimulator)] = "8ab143dcda88d52ba2edd903c3188ed2";
            typeMd5[typeof(ConfSkillEffectAddBuff)] = "5e4fdc21a64f3c1af0bdbac595b27723";
            typeMd5[typeof(ConfSkillEffectAddDebuff)] = "3fd1d0e58df1eec7a0dcb005ecc163f4";
            typeMd5[typeof(ConfSkillEffectAttack)] = "c112a90f95d508a28a7cc432ede294d4";
            typeMd5[typeof(ConfSkillEffectAttackPlayer)] = "4a1a9f4144fff1e9ccbe31a7beb54344";
            typeMd5[typeof(ConfSkillEffectCardAttack)] = "ff598e96a15c3c9b2b854db43b3177e2";
            typeMd5[typeof(ConfSkillEffectChangeCell)] = "15439ea275811819288ae4d68b354eee";
            typeMd5[typeof(ConfSkillEffectCombineEffect)] = "9ada079a5a5acbd23ebec2752aaca11b";
            typeMd5[typeof(ConfSkillEffectCombineEffect.EffectAndCondition)] = "7c59fe86a2d53d1f0def68cd3c7428c1";
            typeMd5[typeof(ConfSkillEffectCombineEffect.EffectAndCondition[])] = "2451f7a01836b0682d154f767c037e09";
            typeMd5[typeof(ConfSkillEffectHealPlayer)] = "45ef6d4467dfe2f826fa2e6fded88346";
            typeMd5[typeof(ConfSkillEffectRemoveCell)] = "c927dc3533eb5fe8d526665e7da3d61a";
            typeMd5[typeof(ConfSkillEffectSetCell)] = "fd63359db98b2f050cc1b13311be8d14";
            typeMd5[typeof(ConfSound)] = "925671ffab6bd331f7ef9f46d2ed84c2";
            typeMd5[typeof(ConfSpecialItem)] = "8f746e7aa1f6c2cb23e6eda5ce445607";
            typeMd5[typeof(ConfSpecialItem.Type)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfStyleAction)] = "4bd1ec4ad6f72cd723e774db2c43c734";
            typeMd5[typeof(ConfTask)] = "ac8a2b8859dd56d0213358bbfb0b1f0e";
            typeMd5[typeof(ConfTask.Bonus)] = "42472e054951f8a749c17c07d50ed311";
            typeMd5[typeof(ConfTask.Bonus[])] = "3b517fcfc0744a61cc644d0c7548ed11";
            typeMd5[typeof(ConfTask.Finish_Requirement)] = "f0d3f171255799079f583b8c88677701";
            typeMd5[typeof(ConfTask.Trigger_Requirement)] = "a2081319429f0c5bf5e2dac79bc84fe3";
            typeMd5[typeof(ConfTask.Trigger_Requirement[])] = "5e30a06c1233c052ca6f601721547f08";
            typeMd5[typeof(ConfTeamMemberReplace)] = "c01e117190a3e89edbfede118998f11e";
            typeMd5[typeof(ConfTeamMemberReplace.Member)] = "2d4de167f27f2f4952ba4ce796973f24";
            typeMd5[typeof(ConfTeamMemberReplace.Member[])] = "def37ae56fff9160eb131f2bff499b28";
            typeMd5[typeof(ConfTeamSlotOpenLevel)] = "e30626d49f1c31b68c3d9366ef81f996";
            typeMd5[typeof(ConfTopList)] = "ba1ae2147ef017f0121292b8ffad2a2c";
            typeMd5[typeof(ConfTopList.TopListType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfTopListBonus)] = "b63b2125cd0c185f273a6afe70096075";
            typeMd5[typeof(ConfTutorial)] = "220b5f73bd27fab681c4d2903426b459";
            typeMd5[typeof(ConfTutorialConst)] = "aaf8ab3db17460a34f221b0a41ace100";
            typeMd5[typeof(ConfTutorialConst.BoardPos)] = "51c81289ba94102fb6bf51e19f1fa1ca";
            typeMd5[typeof(ConfTutorialConst.Swap)] = "d6684b643a8ef39969f7a006078d5aab";
            typeMd5[typeof(ConfUpdate)] = "58762b8f647e6b19da296b577c3d7a04";
            typeMd5[typeof(ConfVip)] = "4839093cce17dfa9e6a4b5cf898a7ee8";
            typeMd5[typeof(ConfVip.Bonus)] = "75841062e024922b64f277ffe0643c1f";
            typeMd5[typeof(ConfVip.Bonus[])] = "487e4bbef1dc78871f2533eef5fdac7f";
            typeMd5[typeof(ConfVisualEffectFly)] = "23a0d1eae09ccddc0d5e5d1b4b6d2ce6";
            typeMd5[typeof(ConfVisualEffectFly.VisualEffectFlyPath)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfVisualEffectFly.VisualEffectFlyPosition)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfVisualEffectFly.VisualEffectFlySpeed)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfVisualEffectGroup)] = "cbc7e7868e12bc24706ad5dec5395990";
            typeMd5[typeof(ConfVisualEffectGroup.VisualEffect)] = "724ea883b14e0a4c43a70be0aa0a8bc9";
            typeMd5[typeof(ConfVisualEffectGroup.VisualEffect[])] = "d883b0fe57511ebc40f3223da9e0ea41";
            typeMd5[typeof(ConfVisualEffectGroup.VisualEffectGroupType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfVisualEffectOnBoard)] = "5b874eb5095408d93ca57e52d452f1a4";
            typeMd5[typeof(ConfVisualEffectOnBoard.VisualEffectOnBoardType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfVisualEffectOnCard)] = "9897bc02b3e9569c0f6da82e1c917d76";
            typeMd5[typeof(ConfVisualEffectOnCard.VisualEffectOnCardType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfVisualEffectOnMonster)] = "d7cacbb3d2746a97452d2d980b7bf24d";
            typeMd5[typeof(ConfVisualEffectOnMonster.VisualEffectMonsterFilter)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfVisualEffectOnMonster.VisualEffectOnMonsterType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ConfVisualEffectOnPosition)] = "9c19532b254e9dd61452a0b4103e1fa9";
            typeMd5[typeof(ConfVisualEffectOnPosition.VisualEffectOnPositionType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataAttackMonsterParameter)] = "3332f94df817eb8548a86185770987e1";
            typeMd5[typeof(DataAttackParameter)] = "92448baf5ddecf78d943ee0eb3cc0fd7";
            typeMd5[typeof(DataBattle)] = "9823422c7b7d0f2d2bfe6937fb33e694";
            typeMd5[typeof(DataBoard)] = "9a14ee4c7bcd0ce3406d62b260c1064f";
            typeMd5[typeof(DataBuff)] = "5dc496eeac695bc540abe2d13f5688f3";
            typeMd5[typeof(DataCard)] = "5488d2358bf165ad65ae827ee4c9abfe";
            typeMd5[typeof(DataCardGallery)] = "126e2341e589795fa38b8c8b6d29000e";
            typeMd5[typeof(DataCardGallery.CardGalleryAwardState)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataCardGallery.CardGalleryState)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataCardSystem)] = "f4347d9882d6bb56bfe8334350dd7dbd";
            typeMd5[typeof(DataCell)] = "7ced8eb77c4903b77bdc2d006fd11a2c";
            typeMd5[typeof(DataCell[])] = "3d86b9d2f6cde8fba59a9c18a59320c3";
            typeMd5[typeof(DataCellPos)] = "02dd4a354a330f159bf3f453f44507da";
            typeMd5[typeof(DataChapterAwardItem)] = "b8c1c0c347b80ccad379b84a5fc39adf";
            typeMd5[typeof(DataChapterAwardItem.ChapterAwardType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataChapterAwards)] = "c2a195ce6021d303592a3975da31fce5";
            typeMd5[typeof(DataDebuff)] = "f77eaf9bd7b78a63cfa1e94f549984c2";
            typeMd5[typeof(DataDungeon)] = "e4a267eb6d74f717382e5c936afb1fd2";
            typeMd5[typeof(DataDungeon.Award)] = "911279c52c5fc605e1db0e8ca90881a6";
            typeMd5[typeof(DataDungeon.BattleAndDrop)] = "9ac33b09f2a1dcb62a69e838171fe88d";
            typeMd5[typeof(DataDungeon.Drop)] = "43ce1381b3e50f7ede481ee32c9a9c8a";
            typeMd5[typeof(DataDungeonActivities)] = "8bffcfe5b1bc85e23167706d2f594d5c";
            typeMd5[typeof(DataDungeonActivity)] = "31d3fb349745575b350aeda7df92bd49";
            typeMd5[typeof(DataDungeonActivity.ActivityType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataDungeonHistory)] = "25625a791ea90fa30150e37beada1950";
            typeMd5[typeof(DataDungeonState)] = "0d339d072a45bf66b45302f944a9af48";
            typeMd5[typeof(DataDungeonState.State)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataFightCard)] = "1273f1e614e8059602af6a04d246bf9e";
            typeMd5[typeof(DataFightDebugReplay)] = "cb8b31514f1f811b15de34ae6d00d47c";
            typeMd5[typeof(DataFightDebugReplay.Error)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataFightDebugReplay.Header)] = "3de46ef4fa2e09a79a27197a348f62a1";
            typeMd5[typeof(DataFightLog)] = "95a73bc98c5af5a90a2ff3abed6333f1";
            typeMd5[typeof(DataFightLog.EnvInfo)] = "1034e8886a8850f9caa95eb297fcf27e";
            typeMd5[typeof(DataFightLogActionCastSkill)] = "1ab7354afdf6eb01aa48a3638a8f3216";
            typeMd5[typeof(DataFightLogActionExplodeBombs)] = "131adf8898ef6c28dce3c0886308b830";
            typeMd5[typeof(DataFightLogActionKillMonsters)] = "5334b4d6e9bbfe4b25f1fc9cee0bbb6f";
            typeMd5[typeof(DataFightLogActionMoveCell)] = "295c6d3bfad024773200202c369eee26";
            typeMd5[typeof(DataFightLogActionRevive)] = "eb40f6da7f4bd3f1a2787fa250b6b5f6";
            typeMd5[typeof(DataFightLogActionSelectTarget)] = "2cb6a4ac049ccb4ac2f14d426364153d";
            typeMd5[typeof(DataFightLogItem)] = "390f88560e0fc17eb9e7c324adc8eba5";
            typeMd5[typeof(DataFightPlayer)] = "78c57f4860114aabc912aae158929f80";
            typeMd5[typeof(DataFightResult)] = "d9d3c5e7233942917ffba23693728020";
            typeMd5[typeof(DataFightStateCheckSum)] = "844f25351e99346cadb0daca1cd1fde4";
            typeMd5[typeof(DataFightStatistics)] = "cc2ceed0b1994421e5dde36a325088db";
            typeMd5[typeof(DataFriend)] = "5f4b0dd92ef2c0d62ad542a34d2cbb66";
            typeMd5[typeof(DataFriend.Type)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataFriendList)] = "aa2ff71c31107f6e52f5cda9ead0b047";
            typeMd5[typeof(DataFriendRecommand)] = "9eb5e45e13d27e2d236302dc037d584b";
            typeMd5[typeof(DataInviteCode)] = "5dc9400afbc24112578fdfecc95e6d44";
            typeMd5[typeof(DataItem)] = "ca506ba63ae83cd1b66f3957b2cbe2dd";
            typeMd5[typeof(DataItemSystem)] = "79d71634640a4d8bf0b75c7d84769d2c";
            typeMd5[typeof(DataLocal)] = "c5b92cf892a1e0836ddec9ff4e465744";
            typeMd5[typeof(DataLocalChange)] = "0ff2b71d39b8ae5abde40883f1af388a";
            typeMd5[typeof(DataLocalFight)] = "5f67dad32614c05fc7db8353d6be4538";
            typeMd5[typeof(DataLocalFight.Type)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataLoginAddFriendPoint)] = "109a427e1a0a8884069d886129b87983";
            typeMd5[typeof(DataLoginAward)] = "5e11b88030215ba5687aead0cd78878f";
            typeMd5[typeof(DataLoginAward.LoginAwardType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataLoginAwardDays)] = "b3010ece5555cd48b48f6df0bad0058b";
            typeMd5[typeof(DataLottery)] = "8267de246ebb678b7ad178005d4407c5";
            typeMd5[typeof(DataMail)] = "13a80d14f62472a60a7c5e14b776fa85";
            typeMd5[typeof(DataMail.Type)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataMailSystem)] = "545b5846d46a99b6843313f3b7bdbc0c";
            typeMd5[typeof(DataMarket)] = "7bf38066ca21bc97bcdae56ce723b717";
            typeMd5[typeof(DataMarketItem)] = "bda13ce826f65f2e57de40a7aa883a77";
            typeMd5[typeof(DataMonster)] = "5c695c54f1d4be60358273626135cb98";
            typeMd5[typeof(DataNet)] = "882247c8f856a6945bdc6bd0fd3bf942";
            typeMd5[typeof(DataNewState)] = "13930145ebcd582b4b01662ac938120c";
            typeMd5[typeof(DataRandomState)] = "24dec715dec15aebb4b44e55de1c1a44";
            typeMd5[typeof(DataRanking)] = "99200609cfe031c9e7bddd23fbaf4086";
            typeMd5[typeof(DataRankingItem)] = "e2fd5c181902418c925ea10e53f87739";
            typeMd5[typeof(DataRankingItemTeam)] = "df6cb4d4400e168eb6618c68f7469a2a";
            typeMd5[typeof(DataRegionHistory)] = "e6985241fecaf73faef0c9444e06f39d";
            typeMd5[typeof(DataRoleSystem)] = "792bc815a96fdc4469cfd54132dd292b";
            typeMd5[typeof(DataRoleTeam)] = "6403e979878f30af1ac18505dbe988d9";
            typeMd5[typeof(DataSerial)] = "3d1aadad4d171da04c44eb24083dc3ce";
            typeMd5[typeof(DataServer)] = "44bcdd75a794e0a26f28753a76a448e6";
            typeMd5[typeof(DataSettings)] = "6e39ec75a536ea96e0104fe2def6d61d";
            typeMd5[typeof(DataSignInDays)] = "2b0abf8bbf687f80828911759cf65ef4";
            typeMd5[typeof(DataSignItem)] = "a6b1f483dab1a3c23bfb2b886581798f";
            typeMd5[typeof(DataSignItem.SignAwardType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataTask)] = "f0f924183d2a01af1520885ef02d32a9";
            typeMd5[typeof(DataTaskItem)] = "80232483cfa698a3fc1f1f673ee7526a";
            typeMd5[typeof(DataTaskItem.TaskAwardType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DataTeamSystem)] = "fe6b2d8099e5a5c508bc174e20da5d67";
            typeMd5[typeof(DataTutorialHistory)] = "03e4d99f5b576e67c569d3fcc240a83f";
            typeMd5[typeof(DataVip)] = "a9cc128056f5e0e0afdd75b2438c1ff6";
            typeMd5[typeof(DataVipItem)] = "54e9976fc4e924ed90b3be1672a19018";
            typeMd5[typeof(DataVipItem.VipAwardType)] = "d41d8cd98f00b204e9800998ecf8427e";
            // Written with the full namespace, but typeof(System.DateTime) is the same Type object
            // as typeof(DateTime), so a lookup with either spelling finds this entry. It sits
            // under D by its type name DateTime, not under S for System.
            typeMd5[typeof(System.DateTime)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(DebuffTriggerType)] = "d41d8cd98f00b204e9800998ecf8427e";
            // A closed generic type is keyed by its exact type arguments. Dictionary<int,
            // DataRoleTeam> is listed, so a Dictionary<long, DataRoleTeam> or the open form
            // typeof(Dictionary<,>) finds nothing. Each instantiation needs its own line, as the
            // List, ObjectDictionary and SerializableDictionary blocks below show.
            typeMd5[typeof(System.Collections.Generic.Dictionary<int, DataRoleTeam>)] = "ca5eb6904532b4f3aeb0d05c9ec4c913";
            typeMd5[typeof(DungeonStatus)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(EquipColor)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(EquipPathType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(EquipPathType[])] = "20884e9a17e01c8e1f02e08f94e4f428";
            typeMd5[typeof(EquipPropertyType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(FightFaceToFaceAnim)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(FightFaceToFaceTrigger)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(GameData)] = "4f40186ad324a179f2727e4495f410e9";
            typeMd5[typeof(GameStep)] = "d41d8cd98f00b204e9800998ecf8427e";
            // int, int[], List<int>, SerializableList<int> and SerializableHash<int> are five
            // separate keys. Worked example: int holds the repeated shared string, while the other
            // four each have their own distinct value. Code that maps a container to its element
            // type before looking it up would get int's entry, not the container's.
            typeMd5[typeof(int)] = "d41d8cd98f00b204e9800998ecf8427e";
            // The array of a built-in type is keyed separately from the element, like the arrays
            // of the user-defined types above. typeof(int[]) and typeof(int) never share an entry.
            typeMd5[typeof(int[])] = "e3d020ef569bf42e24dbb69ad02b9b3e";
            typeMd5[typeof(long)] = "d41d8cd98f00b204e9800998ecf8427e";
            // Generic lists appear here, between long and LogLevel, because their runtime type
            // name starts with List. Each line names one exact element type, so
            // List<ConfActivityBattleGroupWeight.ConfActivityBattleGroup> is unrelated to the
            // ConfActivityBattleGroupWeight.ConfActivityBattleGroup entry near the top, and to any
            // other List instantiation.
            typeMd5[typeof(System.Collections.Generic.List<ConfActivityBattleGroupWeight.ConfActivityBattleGroup>)] = "c53ae861c690a1ecc3810ebffd673ded";
            typeMd5[typeof(System.Collections.Generic.List<ConfActivityLotteryWeight.LotteryWeight>)] = "87dfc686208b4b46a8cd1632c27af25e";
            typeMd5[typeof(System.Collections.Generic.List<ConfTask.Bonus>)] = "fb6ec1799c8915299a62b800a9bfc358";
            typeMd5[typeof(System.Collections.Generic.List<ConfVip.Bonus>)] = "01d25bc02ce9f4ffa1e63b9e2bbc35df";
            typeMd5[typeof(System.Collections.Generic.List<DataBuff>)] = "5afdbd1bd5fbfb46b985f01457967c83";
            typeMd5[typeof(System.Collections.Generic.List<DataDebuff>)] = "e6bc33cded4630411093046f7916654d";
            typeMd5[typeof(System.Collections.Generic.List<DataDungeon.BattleAndDrop>)] = "77d4e7de35ea55b493ccf64140ac4e56";
            typeMd5[typeof(System.Collections.Generic.List<DataFightCard>)] = "9cd631024dc51602f17713e4155b7e4a";
            typeMd5[typeof(System.Collections.Generic.List<DataFightLogItem>)] = "609ac26c9d052fff2f76f3025c9c79a7";
            typeMd5[typeof(System.Collections.Generic.List<DataFightStateCheckSum>)] = "ffa1e8e3ce72cb8c3d1de4ec7f557bcd";
            typeMd5[typeof(System.Collections.Generic.List<DataFriend>)] = "eac9f5a111fbe831743d3d8839b025c5";
            typeMd5[typeof(System.Collections.Generic.List<DataLocalFight>)] = "e756a42af1659aa127457ed5c5089368";
            typeMd5[typeof(System.Collections.Generic.List<DataMonster>)] = "3df5bae98e82833124436da0f078995d";
            typeMd5[typeof(System.Collections.Generic.List<DataRankingItemTeam>)] = "54ec31987e4cee6e8b05e17bff49fe8c";
            // List<int> and List<long> on the next line are different closed generic types with
            // different strings, even though the two element types share the repeated value. An
            // element type's value does not decide the value of the container's entry.
            typeMd5[typeof(System.Collections.Generic.List<int>)] = "6d8210be9805d382850a9474f7e6b33d";
            typeMd5[typeof(System.Collections.Generic.List<long>)] = "439a3f9c5690f81cd49b4342c9a10f30";
            typeMd5[typeof(System.Collections.Generic.List<string>)] = "891eb4ea18a2c35bb42819a8557c814b";
            typeMd5[typeof(LogLevel)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(ModuleName)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(MonsterActionCastType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(MonsterPropertyChangeType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(NameConstitutePos)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(NameConstitutePos[])] = "8d3ac7086f6cd6d1e38ef998eff3007b";
            // ObjectDictionary<int, X> is registered once for each value type X, with int as the
            // key argument in every line of this block. An ObjectDictionary with a different key
            // argument, such as long, has no entry. Adding a new X to the table does not cover
            // ObjectDictionary<int, X>; that needs a line of its own here.
            typeMd5[typeof(ObjectDictionary<int, ConfAccess>)] = "489235cebdc38456f68112755bd849b0";
            typeMd5[typeof(ObjectDictionary<int, ConfActivityBattleDrop>)] = "ee72c414526ed44892358402a9397de0";
            typeMd5[typeof(ObjectDictionary<int, ConfActivityBattleGroupWeight>)] = "30afb686e4bf3d02eb6227a121a816e9";
            typeMd5[typeof(ObjectDictionary<int, ConfActivityDungeon>)] = "e3e3d3ea0e1c4890356634dd6c450d75";
            typeMd5[typeof(ObjectDictionary<int, ConfActivityLotteryWeight>)] = "7505afcb20996f7346c533331f375175";
            typeMd5[typeof(ObjectDictionary<int, ConfAddCash>)] = "d35fb07944972d3a0d39b12ee2f316c6";
            typeMd5[typeof(ObjectDictionary<int, ConfAwardChapter>)] = "e16ce98e6eba514884c1826a6333a5de";
            typeMd5[typeof(ObjectDictionary<int, ConfAwardDay>)] = "e90730367e1357f34069e746ad9ec28f";
            typeMd5[typeof(ObjectDictionary<int, ConfAwardSign>)] = "7a7efba2ef1c5fe771a8e99f4e390ab6";
            typeMd5[typeof(ObjectDictionary<int, ConfBattle>)] = "123c88121e7bd44256b1560a770896f1";
            typeMd5[typeof(ObjectDictionary<int, ConfBattleGroup>)] = "479be665474fb10b12eb6d466d5859fd";
            typeMd5[typeof(ObjectDictionary<int, ConfBoard>)] = "bd69941da4d843ea957602036fee8de4";
            typeMd5[typeof(ObjectDictionary<int, ConfBuff>)] = "e4361618a7b89c84cf2eb42f970e383d";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectAttack>)] = "b21b6e5717b5f74b0787a3a31786103c";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectAttackPlayer>)] = "b4f5c56dcfe9b0d6ae56ca7d8e71166c";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectBoardChangeCell>)] = "d1550780f5a58ab90b9eac0604a60795";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectBoardChangeSelectedCell>)] = "ee172b1d4aec57ec0c6f45a03f827ce8";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectBoardRemoveCell>)] = "0b49eb62e4b6561361cd0c5057a9964b";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectBoardSetCell>)] = "54b3003ab1bc9d4d4bdc7a5ab83dceb0";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectChangeCellStore>)] = "b15ad992c61fe12aaaabba0b9bc54948";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectChangeCellWeight>)] = "f5823a4218a53a49baf3288ec8bff5ef";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectChangeProperty>)] = "737ab6b35ba8aa706611af87a8997941";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectCombineEffect>)] = "e159de0a700e419834adc2ee81e0be85";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectDisableAttack>)] = "b66d4fced8fac9f5ab3484701220819b";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectDisableDrop>)] = "b0443f463e58ec735af085356a3996c1";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectHealPlayer>)] = "6d988fb669252d14f04a6d84208e5cee";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectPreventDeath>)] = "d5afc9d68b1281b223801bad757d1ba3";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectStopSkillCd>)] = "8713c75ddf8c66431832aab56a298854";
            typeMd5[typeof(ObjectDictionary<int, ConfBuffEffectTranscolor>)] = "75ba80d3c27bbca8c5d97af4a632a95e";
            typeMd5[typeof(ObjectDictionary<int, ConfCard>)] = "a4bed48ed691612169d8621bb15f3802";
            typeMd5[typeof(ObjectDictionary<int, ConfCardEvolve>)] = "bbc755d79c6414f18c160855565f9eb5";
            typeMd5[typeof(ObjectDictionary<int, ConfCardSkill>)] = "7eb1ddd649b3610e233e112e357009e1";
            typeMd5[typeof(ObjectDictionary<int, ConfCardStandardGrow>)] = "1f760edf5c8f08b64dfe7de8c6c4435d";
            typeMd5[typeof(ObjectDictionary<int, ConfCardSuite>)] = "d007ee7e7a865a4cfaf9092aca1de13b";
            typeMd5[typeof(ObjectDictionary<int, ConfChapterConversation>)] = "ece0c4c90e54c555b70006746b253f4d";
            typeMd5[typeof(ObjectDictionary<int, ConfDebuff>)] = "3f3375c0bdbbf41dcbfb789269c68606";
            typeMd5[typeof(ObjectDictionary<int, ConfDebuffEffectAttackMonster>)] = "b0cf2422af457a4eb8f24b6e596eea3e";
            typeMd5[typeof(ObjectDictionary<int, ConfDebuffEffectBoardSetCell>)] = "d66ab7bf82ebba0d52464a8766223ed3";
            typeMd5[typeof(ObjectDictionary<int, ConfDebuffEffectChangeProperty>)] = "822041afbcf22f8b7d8f6da93d6a117b";
            typeMd5[typeof(ObjectDictionary<int, ConfDebuffEffectCombineEffect>)] = "e1a53dab57c8a5c78623ca1f5c243fea";
            typeMd5[typeof(ObjectDictionary<int, ConfDebuffEffectDoAction>)] = "f87f80236e472f722134a5e6542ddd95";
            typeMd5[typeof(ObjectDictionary<int, ConfDebuffEffectHealMonster>)] = "8127afb9182afd1b17b8815d93762039";
            typeMd5[typeof(ObjectDictionary<int, ConfDropTable>)] = "8ad6f744cd92a40860b6acbb5e56e498";
            typeMd5[typeof(ObjectDictionary<int, ConfDungeon>)] = "0ba52507aa7d28fc8a1e045895737465";
            typeMd5[typeof(ObjectDictionary<int, ConfDungeonBeginTip>)] = "f599da8d60bee5c4de5bd0dd4cb44d08";
            typeMd5[typeof(ObjectDictionary<int, ConfDungeonScene>)] = "1f3264d85a746e8bb770829edd2823a8";
            typeMd5[typeof(ObjectDictionary<int, ConfDungeonStarCombineRequirement>)] = "aa707f60c6e846f88f8372cf36162bfe";
            typeMd5[typeof(ObjectDictionary<int, ConfDungeonStarDamageRequirement>)] = "a7f3d285d6028726e2287f818154e9b3";
            typeMd5[typeof(ObjectDictionary<int, ConfDungeonStarRemoveCountRequirement>)] = "328d788fa053bc532cdf40a7a2e7b963";
            typeMd5[typeof(ObjectDictionary<int, ConfDungeonStarRoundRequirement>)] = "ff9073963ca373a6361010fc1265a7c0";
            typeMd5[typeof(ObjectDictionary<int, ConfEffectBoard>)] = "8d55c02270f1c4e781085b5949381fac";
            typeMd5[typeof(ObjectDictionary<int, ConfEquipEvolve>)] = "d15035de5356436ba8f231c07203e2ab";
            typeMd5[typeof(ObjectDictionary<int, ConfEquipEvolveProperty>)] = "2d85c6d9088bff1dd371abee630fec87";
            typeMd5[typeof(ObjectDictionary<int, ConfEquipItem>)] = "2d080f2bea03e2a01cc131836f9a2f4c";
            typeMd5[typeof(ObjectDictionary<int, ConfEquipMaterialItem>)] = "35a4e6428017e784cf863b75912117da";
            typeMd5[typeof(ObjectDictionary<int, ConfExpType>)] = "ad2d66065d76e3334f792c50de90746f";
            typeMd5[typeof(ObjectDictionary<int, ConfFightConversation>)] = "342851d0c7f755d917d528759c900ede";
            typeMd5[typeof(ObjectDictionary<int, ConfFightConversationSentence>)] = "5e95b6f1a3b3be084526b9e3de30cb3e";
            typeMd5[typeof(ObjectDictionary<int, ConfGallery>)] = "7b897c233e3c188f8a0d8d2d883b610a";
            typeMd5[typeof(ObjectDictionary<int, ConfGiftItem>)] = "9c44e44450be5f349c13a3dbefdfb751";
            typeMd5[typeof(ObjectDictionary<int, ConfLeaderSkill>)] = "5ba69e73c79a1a8e79d4c1df1304030e";
            typeMd5[typeof(ObjectDictionary<int, ConfMarket>)] = "38b43acc477654827d521db8d82534fa";
            typeMd5[typeof(ObjectDictionary<int, ConfMonster>)] = "65a003466cb1beee426148308bd2dbf5";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionAddBuff>)] = "3fab4ad52d6b9ace7db1deb530acd5a4";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionAddDebuff>)] = "05d0d18df301346295a4abf2c458678a";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionAttack>)] = "4d9b12d298d1cd2bc6040f312868de6b";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionBoardChangeCell>)] = "c9f08937b0109abcd9df6c3490c0e51b";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionBoardRemoveCell>)] = "cb549321c79438454347751838d9a953";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionBoardSetCell>)] = "027ff45e5e2f7b84e1036791a30509c3";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionChangeModel>)] = "5166e27fe9eae071613ed090db6cb03a";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionCombineAction>)] = "60ac1b92fe47beb6de4753faea4b9ed5";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionHealMonster>)] = "0b08ade3d1ef4adb9efe3640b94cc876";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionPolicy>)] = "ab2cebd42a360553a35a759fcdb659ef";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionRemoveBuff>)] = "6aaf5ba7805ec902d2210ad0b7149007";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionRemoveDebuff>)] = "2a474ef1293181d00273ae603c36c2c1";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionSuicide>)] = "724e10080c97a270429a13bef1df55f9";
            typeMd5[typeof(ObjectDictionary<int, ConfMonsterActionWait>)] = "a3dd3b00153534b3460a15c08778cb58";
            typeMd5[typeof(ObjectDictionary<int, ConfPurchaseMoney>)] = "1bf96f9e8674405a51c69f8edcf8daf3";
            typeMd5[typeof(ObjectDictionary<int, ConfRace>)] = "f65b609c695b22721628705dcfdceb66";
            typeMd5[typeof(ObjectDictionary<int, ConfRegion>)] = "f2a317089a29b449b25213a3c064e174";
            typeMd5[typeof(ObjectDictionary<int, ConfRoleLevel>)] = "b5e1334f5a919515a33422f9bc7ccc57";
            typeMd5[typeof(ObjectDictionary<int, ConfScene>)] = "e5ce6a4265e33ae62a998862ebfa7c1a";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectAddBuff>)] = "a5ee1f4908c1a2ba1f298c41872913c2";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectAddDebuff>)] = "567bd8b0c60d8ef9d2dcf91e8be26630";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectAttack>)] = "8b764d8a5bdd27a945f5abe7ecb939e6";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectAttackPlayer>)] = "5faeb885d3f55e2a67a2efb54592d6c5";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectCardAttack>)] = "db1d59273614a3af90a7ebef3f814810";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectChangeCell>)] = "3b8d6429c27f858de8c11daaa8675d8d";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectCombineEffect>)] = "22272461031b849e74f99edbfa40df71";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectHealPlayer>)] = "497dadda442be18c87a8baa95d9ba88b";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectRemoveCell>)] = "bf90fab251fc917e956e3592c68e8cc0";
            typeMd5[typeof(ObjectDictionary<int, ConfSkillEffectSetCell>)] = "5fb22d455abb3abdabbe1ac74b3e59b9";
            typeMd5[typeof(ObjectDictionary<int, ConfSpecialItem>)] = "4c91665d1284f847b38011ce20a802c3";
            typeMd5[typeof(ObjectDictionary<int, ConfTask>)] = "359b794600b1b800199fe8e3647e18af";
            typeMd5[typeof(ObjectDictionary<int, ConfTeamMemberReplace>)] = "c09b61f8d3721847132df33144b5e9e7";
            typeMd5[typeof(ObjectDictionary<int, ConfTeamSlotOpenLevel>)] = "46afcdeab6dacb767e4965e4246e649c";
            typeMd5[typeof(ObjectDictionary<int, ConfTopList>)] = "305263661b4eba1b611360a67a674b43";
            typeMd5[typeof(ObjectDictionary<int, ConfTopListBonus>)] = "68aa793e7aa6a39206dabfc94a362c5b";
            typeMd5[typeof(ObjectDictionary<int, ConfTutorial>)] = "2a143abb5a489d1226527fb15079d9ee";
            typeMd5[typeof(ObjectDictionary<int, ConfVip>)] = "19a24110f455a212a3d76310c806ee0f";
            typeMd5[typeof(ObjectDictionary<int, ConfVisualEffectFly>)] = "9da1f7f939572cc3c19b63d1e91fe69e";
            typeMd5[typeof(ObjectDictionary<int, ConfVisualEffectGroup>)] = "4a9791ba302890cfdda5207ca5272a12";
            typeMd5[typeof(ObjectDictionary<int, ConfVisualEffectOnBoard>)] = "2a6ddd8c747e76e621efa15d77ee1c36";
            typeMd5[typeof(ObjectDictionary<int, ConfVisualEffectOnCard>)] = "70577a010cc2877f31a0c83d8d0d7ffc";
            typeMd5[typeof(ObjectDictionary<int, ConfVisualEffectOnMonster>)] = "72894aacba99b7aa61bdc6d2b791c5a2";
            typeMd5[typeof(ObjectDictionary<int, ConfVisualEffectOnPosition>)] = "26b3cf5acc3beb4abd27c5c3e63d8c16";
            // Listed under D, but it is placed after the ObjectDictionary block and before
            // PropertyChangeType, not among the other D names. Its position has no effect on
            // lookups.
            typeMd5[typeof(DravonixDataFormat)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(PropertyChangeType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(RegionType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(SceneId)] = "d41d8cd98f00b204e9800998ecf8427e";
            // SerializableDictionary is keyed by both type arguments in order.
            // SerializableDictionary<CellState,int> and SerializableDictionary<CellType,int> on
            // the next line are different keys, and a swapped form such as
            // SerializableDictionary<int,CellState> would be a third, unlisted one.
            typeMd5[typeof(SerializableDictionary<CellState,int>)] = "0d152c32997ffbaddeaa73b9a07f0701";
            typeMd5[typeof(SerializableDictionary<CellType,int>)] = "5d7fdf256dffde21681c3b28b205fa5f";
            // A generic nested inside another generic is its own key. The inner
            // SerializableDictionary<CellType,int> is registered on the line before, and this
            // outer SerializableDictionary<CellType, SerializableDictionary<CellType,int>> has a
            // different string. Each level needs an entry for lookups of that level to succeed.
            typeMd5[typeof(SerializableDictionary<CellType,SerializableDictionary<CellType,int>>)] = "c525788f4b7ab2285440de3bfab4bae2";
            // The type arguments can be nested types, as with
            // DataCardGallery.CardGalleryAwardState here and CardGalleryState on the next line.
            // Both nested types share the repeated value, yet the two dictionaries built on them
            // have distinct strings.
            typeMd5[typeof(SerializableDictionary<int,DataCardGallery.CardGalleryAwardState>)] = "b5e05c206fbfdc7919a8f6b5d23c7361";
            typeMd5[typeof(SerializableDictionary<int,DataCardGallery.CardGalleryState>)] = "b7a2fb5a86c8d962d30d05f66014f2f5";
            typeMd5[typeof(SerializableDictionary<int,DataChapterAwardItem>)] = "ea17a98ec538b78b964e8cbfe425a958";
            typeMd5[typeof(SerializableDictionary<int,DataDungeonActivity>)] = "b85a9ca26e6aa7dbb48440adda79ac1a";
            typeMd5[typeof(SerializableDictionary<int,DataItem>)] = "9ab17a55b9ba3f242217acf46ddaf4aa";
            typeMd5[typeof(SerializableDictionary<int,DataLoginAward>)] = "5b29db08e11ba1fb811b93f13ae489f8";
            typeMd5[typeof(SerializableDictionary<int,DataMail>)] = "0a2e6d00c8ae25df8747fd3950761bce";
            typeMd5[typeof(SerializableDictionary<int,DataMarketItem>)] = "8e30c9a779123a9338f2a98ec3b58ad8";
            typeMd5[typeof(SerializableDictionary<int,DataSignItem>)] = "addf091821d3949d6518459052115ad7";
            typeMd5[typeof(SerializableDictionary<int,DataTaskItem>)] = "25fb5829fdbc4a12aa5c93bdca99d106";
            typeMd5[typeof(SerializableDictionary<int,DataVipItem>)] = "47c1bbe144bd2be2a68f31624eb95ded";
            typeMd5[typeof(SerializableDictionary<int,DungeonStatus>)] = "bca1383c58be07897e301f239391f25f";
            typeMd5[typeof(SerializableDictionary<int,int>)] = "e83b2babe5c51a5f5086902f14b65f9f";
            // Keyed by long rather than int, so SerializableDictionary<long,DataCard> and
            // SerializableDictionary<long,DataFriend> match only instances whose first type
            // argument is long. An int-keyed version of either would not be found.
            typeMd5[typeof(SerializableDictionary<long,DataCard>)] = "aec0386e141b61a83188088f3d38ef0f";
            typeMd5[typeof(SerializableDictionary<long,DataFriend>)] = "8e867bb9cefc8cc917d9b459ff74ec56";
            // string-keyed dictionaries are told apart by their value type.
            // SerializableDictionary<string,float> and SerializableDictionary<string,string> are
            // separate entries with separate strings.
            typeMd5[typeof(SerializableDictionary<string,float>)] = "3cbd2018db2ee4f60aa5804a7d3ad427";
            typeMd5[typeof(SerializableDictionary<string,string>)] = "238be23d7ebca175a0ed2d7266dba2b6";
            typeMd5[typeof(SerializableDictionary<StyleJoinType,ConfStyleAction>)] = "aa0d26b8b07b5f39e86028fc24d697c2";
            typeMd5[typeof(SerializableDictionary<SystemIconType,string>)] = "8004c8b209abc022c17e838c3b925dd0";
            // SerializableHash<int> and SerializableHash<long> are distinct closed types with
            // distinct strings; neither matches SerializableList or List of the same element type.
            typeMd5[typeof(SerializableHash<int>)] = "f2d7a0865a0bfc2e105328c81d2568d9";
            typeMd5[typeof(SerializableHash<long>)] = "5ceefa6d5cb0c823e788a827610b6f1d";
            // SerializableList<ConfCell> is registered alongside ConfCell itself near the top and
            // the nested SerializableList<SerializableList<ConfCell>> below. Those three lines are
            // the only forms of ConfCell the table can resolve.
            typeMd5[typeof(SerializableList<ConfCell>)] = "80a1375382d6dfa72edb263fd3ab0746";
            typeMd5[typeof(SerializableList<ConfCellEffect>)] = "8e2f40b4b69d3990d42e261331796c61";
            typeMd5[typeof(SerializableList<DataRankingItem>)] = "315812e5b81c66b246ce5dba84aa4314";
            typeMd5[typeof(SerializableList<int>)] = "b627a0e5859262d8465e34340ffef4e3";
            // A list of lists is keyed by its full nested type. Looking up this type does not use
            // the inner SerializableList<ConfCell> entry, and a third level of nesting would need
            // its own line.
            typeMd5[typeof(SerializableList<SerializableList<ConfCell>>)] = "b2dc7e1cbbb8aeb68f9ccd09d43d8679";
            // Placed here by its runtime name Single, between SerializableList and
            // SkillDamageType, not under F. It holds the repeated shared string, like the other
            // numeric built-in types.
            typeMd5[typeof(float)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(SkillDamageType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(SkillEffectBoardSelectionRange)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(SkillHealType)] = "d41d8cd98f00b204e9800998ecf8427e";
            // Unlike the other built-in types listed here, string has its own distinct value
            // instead of the repeated shared one. A check that treats built-in types as
            // interchangeable by value would therefore fail for string.
            typeMd5[typeof(string)] = "08385d001ed3f8c920513fca49db19b2";
            // string[] has a different value from string on the line above, matching the rule that
            // every array type is a separate key from its element type.
            typeMd5[typeof(string[])] = "01abcf61bd9ebda045617fef09e2565d";
            typeMd5[typeof(StyleJoinType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(SystemIconType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(TaskFinishType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(TaskRefreshType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(TaskTriggerType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(TaskType)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(TutorialTrigger)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(TutorialType)] = "d41d8cd98f00b204e9800998ecf8427e";
            // The three unsigned integer types come last because their runtime names UInt16,
            // UInt32 and UInt64 sort after the T names above. All three hold the repeated shared
            // string.
            typeMd5[typeof(ushort)] = "d41d8cd98f00b204e9800998ecf8427e";
            typeMd5[typeof(uint)] = "d41d8cd98f00b204e9800998ecf8427e";
            // Last assignment; the constructor has no other statements, so once it returns, the
            // table holds exactly the pairs written above until outside code modifies the public
            // field.
            typeMd5[typeof(ulong)] = "d41d8cd98f00b204e9800998ecf8427e";
        }
    }
}
