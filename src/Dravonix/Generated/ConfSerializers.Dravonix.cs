/*
 * Converts configuration records to and from a binary form using BinaryReader and BinaryWriter,
 * with one static class per record type whose Read and Write mirror each other. Each record starts
 * with a bool presence flag: Write emits false and stops for null, and Read returns null on false.
 * Fields follow in alphabetical name order, not declaration order. Ints, longs, floats and bools
 * use the matching BinaryWriter overloads, enums travel as Int32, and strings, arrays, lists,
 * dictionaries and nested records go to their own serializers, which continue on the same stream.
 * Nothing in the stream names a field, so Read's initializer order and Write's statement order
 * must stay identical.
 */
using System;
using System.Xml.Serialization;
using System.IO;


namespace Dravonix
{
	namespace Generated
	{

		/// <summary>
		/// Each public field of ConfDungeon has a slot here. The computed properties ConfScene,
		/// Name, BeginTips and WhereEverythingBegins are not stored; they are rebuilt from the
		/// fields when used.
		/// </summary>
		public class ConfDungeonSerializer
		{
		/// <summary>
		/// Object initializer assignments run top to bottom, so the initializer's line order is the
		/// read order, and moving one line shifts every later field. The id sits deep in the
		/// stream, after icon_cell_type, so a record's id is known only after everything before it
		/// has been read.
		/// </summary>
		public static ConfDungeon Read (BinaryReader o)
		{
			// A false flag means Write was given null, and no further bytes belong to this record.
			if (!o.ReadBoolean ()) {
				return null;
			}

			// The constructor runs before these assignments, so field defaults such as
			// cost_item_count 1 and the empty award_firsts, battles and recommend_card_suites
			// arrays are replaced by the stored values.
			return new ConfDungeon
			              {
                    award_card_exp = o.ReadInt32 (),
                    award_exp = o.ReadInt32 (),
                    award_firsts = ArrayConfDungeon_AwardFirstSerializer.Read (o),
                    award_money = o.ReadInt32 (),
                    award_money_each_gold_state = o.ReadInt32 (),
                    award_money_each_gold_type = o.ReadInt32 (),
                    battles = ArrayConfDungeon_BattleWithFirstClearDropSerializer.Read (o),
                    begin_tip_id = o.ReadInt32 (),
                    bgm = StringSerializer.Read (o),
                    board_id = o.ReadInt32 (),
                    boss_bgm = StringSerializer.Read (o),
                    cost_item_count = o.ReadInt32 (),
                    cost_item_id = o.ReadInt32 (),
                    daily_enter_count = o.ReadInt32 (),
                    daily_fight_count = o.ReadInt32 (),
                    description = StringSerializer.Read (o),
                    disable_friend = o.ReadBoolean (),
                    disable_global_style_action = o.ReadBoolean (),
                    disable_leader_skill = o.ReadBoolean (),
                    disable_revive = o.ReadBoolean (),
                    disable_skill = o.ReadBoolean (),
                    dungeon_type = (ConfDungeon.DungeonType)o.ReadInt32 (),
                    enable_restart = o.ReadBoolean (),
                    enable_skills_at_first_round = o.ReadBoolean (),
                    enter_level = o.ReadInt32 (),
                    env_buffs = ArrayInt32Serializer.Read (o),
                    icon = StringSerializer.Read (o),
                    icon_cell_type = (CellType)o.ReadInt32 (),
                    id = o.ReadInt32 (),
                    mode = (ConfDungeon.Mode)o.ReadInt32 (),
                    name = StringSerializer.Read (o),
                    pre_dungeon_id = o.ReadInt32 (),
                    recommend_card_suites = ArrayInt32Serializer.Read (o),
                    reset_board_ids = ArrayInt32Serializer.Read (o),
                    scene_id = o.ReadInt32 (),
                    score_target = (ConfDungeon.ScoreTarget)o.ReadInt32 (),
                    sp_cost = o.ReadInt32 (),
                    stars = ArrayInt32Serializer.Read (o),
                    target_remove_cook = ConfDungeon_TargetRemoveCookSerializer.Read (o),
                    target_total_damage = ConfDungeon_TargetTotalDamageSerializer.Read (o),
                    team_id = o.ReadInt32 (),
                    team_member_replace = o.ReadInt32 ()
			              };

		}
		/// <summary>
		/// Mirror of Read, with the same fields, order and widths. For example, a null dungeon
		/// becomes one false byte and nothing else, which Read turns back into null.
		/// </summary>
		public static void Write (BinaryWriter o, ConfDungeon d)
		      {
		          // The flag is written for non-null records too, so every record takes at least
		          // one byte before its fields.
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          // From here each write must line up with the matching initializer line in Read:
		          // Int32 values take four little-endian bytes and bools take one.
		          o.Write (d.award_card_exp);
		          o.Write (d.award_exp);
		          ArrayConfDungeon_AwardFirstSerializer.Write (o, d.award_firsts);
		          o.Write (d.award_money);
		          o.Write (d.award_money_each_gold_state);
		          o.Write (d.award_money_each_gold_type);
		          // The battles array goes through its own serializer here, at the same position
		          // where Read calls the matching array reader.
		          ArrayConfDungeon_BattleWithFirstClearDropSerializer.Write (o, d.battles);
		          o.Write (d.begin_tip_id);
		          StringSerializer.Write (o, d.bgm);
		          o.Write (d.board_id);
		          StringSerializer.Write (o, d.boss_bgm);
		          o.Write (d.cost_item_count);
		          o.Write (d.cost_item_id);
		          o.Write (d.daily_enter_count);
		          o.Write (d.daily_fight_count);
		          StringSerializer.Write (o, d.description);
		          o.Write (d.disable_friend);
		          o.Write (d.disable_global_style_action);
		          o.Write (d.disable_leader_skill);
		          o.Write (d.disable_revive);
		          o.Write (d.disable_skill);
		          // The cast selects the Int32 overload. Read casts the Int32 back without
		          // checking it against the enum's members, so any stored integer is accepted as
		          // is.
		          o.Write ((int)d.dungeon_type);
		          o.Write (d.enable_restart);
		          o.Write (d.enable_skills_at_first_round);
		          o.Write (d.enter_level);
		          ArrayInt32Serializer.Write (o, d.env_buffs);
		          StringSerializer.Write (o, d.icon);
		          o.Write ((int)d.icon_cell_type);
		          o.Write (d.id);
		          o.Write ((int)d.mode);
		          StringSerializer.Write (o, d.name);
		          o.Write (d.pre_dungeon_id);
		          ArrayInt32Serializer.Write (o, d.recommend_card_suites);
		          ArrayInt32Serializer.Write (o, d.reset_board_ids);
		          o.Write (d.scene_id);
		          o.Write ((int)d.score_target);
		          o.Write (d.sp_cost);
		          ArrayInt32Serializer.Write (o, d.stars);
		          // Each nested target carries its own presence flag, so a null target takes one
		          // byte and reads back as null.
		          ConfDungeon_TargetRemoveCookSerializer.Write (o, d.target_remove_cook);
		          ConfDungeon_TargetTotalDamageSerializer.Write (o, d.target_total_damage);
		          o.Write (d.team_id);
		          o.Write (d.team_member_replace);

		}
		}
		/// <summary>
		/// Layout is flag, id, op as Int32, the requirements id array, then the tip string.
		/// </summary>
		public class ConfDungeonStarCombineRequirementSerializer
		{
		public static ConfDungeonStarCombineRequirement Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfDungeonStarCombineRequirement
			              {
                    id = o.ReadInt32 (),
                    op = (ConfDungeonStarCombineRequirement.CombineOp)o.ReadInt32 (),
                    requirements = ArrayInt32Serializer.Read (o),
                    tip = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// Writes in the same order Read consumes: id, op, requirements, tip.
		/// </summary>
		public static void Write (BinaryWriter o, ConfDungeonStarCombineRequirement d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.id);
		          o.Write ((int)d.op);
		       ArrayInt32Serializer.Write (o, d.requirements);
		          StringSerializer.Write (o, d.tip);

		}
		}
		/// <summary>
		/// Damage bounds are 8-byte longs on both sides. ReadInt64 in Read must match the Write
		/// overload chosen by the field's type, so changing that type means changing both methods.
		/// </summary>
		public class ConfDungeonStarDamageRequirementSerializer
		{
		public static ConfDungeonStarDamageRequirement Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfDungeonStarDamageRequirement
			              {
                    id = o.ReadInt32 (),
                    max_damage = o.ReadInt64 (),
                    min_damage = o.ReadInt64 (),
                    tip = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// max_damage is written before min_damage because names are sorted. Swapping the two lines
		/// in only one method would exchange the bounds on reload.
		/// </summary>
		public static void Write (BinaryWriter o, ConfDungeonStarDamageRequirement d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.id);
		          o.Write (d.max_damage);
		          o.Write (d.min_damage);
		          StringSerializer.Write (o, d.tip);

		}
		}
		/// <summary>
		/// cell_state and cell_type come first because of name sorting, and both are enums stored
		/// as Int32. A non-null record takes 1 + 5 × 4 = 21 bytes before its tip string.
		/// </summary>
		public class ConfDungeonStarRemoveCountRequirementSerializer
		{
		public static ConfDungeonStarRemoveCountRequirement Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfDungeonStarRemoveCountRequirement
			              {
                    cell_state = (CellState)o.ReadInt32 (),
                    cell_type = (CellType)o.ReadInt32 (),
                    id = o.ReadInt32 (),
                    max_removes = o.ReadInt32 (),
                    min_removes = o.ReadInt32 (),
                    tip = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// Writes the same five Int32 values in the same order as Read, then the tip.
		/// </summary>
		public static void Write (BinaryWriter o, ConfDungeonStarRemoveCountRequirement d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write ((int)d.cell_state);
		          o.Write ((int)d.cell_type);
		          o.Write (d.id);
		          o.Write (d.max_removes);
		          o.Write (d.min_removes);
		          StringSerializer.Write (o, d.tip);

		}
		}
		/// <summary>
		/// Layout is flag, id, max_round, min_round, tip, so 1 + 3 × 4 = 13 bytes come before the
		/// tip string.
		/// </summary>
		public class ConfDungeonStarRoundRequirementSerializer
		{
		public static ConfDungeonStarRoundRequirement Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfDungeonStarRoundRequirement
			              {
                    id = o.ReadInt32 (),
                    max_round = o.ReadInt32 (),
                    min_round = o.ReadInt32 (),
                    tip = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// Here too max_round precedes min_round, matching Read; swapping them on one side only
		/// would exchange the bounds.
		/// </summary>
		public static void Write (BinaryWriter o, ConfDungeonStarRoundRequirement d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.id);
		          o.Write (d.max_round);
		          o.Write (d.min_round);
		          StringSerializer.Write (o, d.tip);

		}
		}
		/// <summary>
		/// The stream begins with award_first_clear_card_id and ends with init_cardid, the reverse
		/// of where init_cardid sits in the class declaration. A non-null entry is 1 + 6 × 4 = 25
		/// bytes.
		/// </summary>
		public class ConfDungeon_AwardFirstSerializer
		{
		public static ConfDungeon.AwardFirst Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfDungeon.AwardFirst
			              {
                    award_first_clear_card_id = o.ReadInt32 (),
                    award_first_clear_card_level = o.ReadInt32 (),
                    award_first_clear_coin = o.ReadInt32 (),
                    award_first_clear_item_count = o.ReadInt32 (),
                    award_first_clear_item_id = o.ReadInt32 (),
                    init_cardid = o.ReadInt32 ()
			              };

		}
		/// <summary>
		/// Writes the six Int32 fields in the same sorted order Read consumes.
		/// </summary>
		public static void Write (BinaryWriter o, ConfDungeon.AwardFirst d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.award_first_clear_card_id);
		          o.Write (d.award_first_clear_card_level);
		          o.Write (d.award_first_clear_coin);
		          o.Write (d.award_first_clear_item_count);
		          o.Write (d.award_first_clear_item_id);
		          o.Write (d.init_cardid);

		}
		}
		/// <summary>
		/// battle_group_id comes before battle_id even though the class declares them the other way
		/// round. A non-null entry takes 1 + 4 + 4 + 1 = 10 bytes.
		/// </summary>
		public class ConfDungeon_BattleWithFirstClearDropSerializer
		{
		public static ConfDungeon.BattleWithFirstClearDrop Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfDungeon.BattleWithFirstClearDrop
			              {
                    battle_group_id = o.ReadInt32 (),
                    battle_id = o.ReadInt32 (),
                    first_clear_always_drop = o.ReadBoolean ()
			              };

		}
		/// <summary>
		/// Must keep battle_group_id first, as in Read, or the two ids swap on reload.
		/// </summary>
		public static void Write (BinaryWriter o, ConfDungeon.BattleWithFirstClearDrop d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.battle_group_id);
		          o.Write (d.battle_id);
		          o.Write (d.first_clear_always_drop);

		}
		}
		/// <summary>
		/// factor, then power_over_cook, both 4-byte floats, so a non-null target is 9 bytes.
		/// </summary>
		public class ConfDungeon_TargetRemoveCookSerializer
		{
		public static ConfDungeon.TargetRemoveCook Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfDungeon.TargetRemoveCook
			              {
                    factor = o.ReadSingle (),
                    power_over_cook = o.ReadSingle ()
			              };

		}
		/// <summary>
		/// Uses the Single overload for both floats, matching ReadSingle in Read.
		/// </summary>
		public static void Write (BinaryWriter o, ConfDungeon.TargetRemoveCook d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.factor);
		          o.Write (d.power_over_cook);

		}
		}
		/// <summary>
		/// Same shape as the remove-cook target: the flag, then two 4-byte floats with factor
		/// first, 9 bytes when present.
		/// </summary>
		public class ConfDungeon_TargetTotalDamageSerializer
		{
		public static ConfDungeon.TargetTotalDamage Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfDungeon.TargetTotalDamage
			              {
                    factor = o.ReadSingle (),
                    power_over_100damage = o.ReadSingle ()
			              };

		}
		/// <summary>
		/// Both values use the Single overload, matching ReadSingle in Read.
		/// </summary>
		public static void Write (BinaryWriter o, ConfDungeon.TargetTotalDamage d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.factor);
		          o.Write (d.power_over_100damage);

		}
		}
		/// <summary>
		/// The nested list-of-lists serializer reads the whole matrix immediately after id.
		/// </summary>
		public class ConfEffectBoardSerializer
		{
		public static ConfEffectBoard Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEffectBoard
			              {
                    id = o.ReadInt32 (),
                    matrix = SerializableListSerializableListConfCellSerializer.Read (o)
			              };

		}
		/// <summary>
		/// Writes id, then hands the matrix to the same list-of-lists serializer that Read uses.
		/// </summary>
		public static void Write (BinaryWriter o, ConfEffectBoard d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.id);
		       SerializableListSerializableListConfCellSerializer.Write (o, d.matrix);

		}
		}
		/// <summary>
		/// Five bools follow the flag, so a non-null record is 6 bytes, ordered by sorted name.
		/// </summary>
		public class ConfEnvSerializer
		{
		public static ConfEnv Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEnv
			              {
                    enable_console = o.ReadBoolean (),
                    enable_shopcash = o.ReadBoolean (),
                    is_debug_mode_ui = o.ReadBoolean (),
                    is_in_simulator = o.ReadBoolean (),
                    show_console = o.ReadBoolean ()
			              };

		}
		/// <summary>
		/// Writes the five bools in the same sorted order as Read.
		/// </summary>
		public static void Write (BinaryWriter o, ConfEnv d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.enable_console);
		          o.Write (d.enable_shopcash);
		          o.Write (d.is_debug_mode_ui);
		          o.Write (d.is_in_simulator);
		          o.Write (d.show_console);

		}
		}
		/// <summary>
		/// id is followed by the properties array, which uses the nested Property serializer below.
		/// </summary>
		public class ConfEquipEvolvePropertySerializer
		{
		public static ConfEquipEvolveProperty Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEquipEvolveProperty
			              {
                    id = o.ReadInt32 (),
                    properties = ArrayConfEquipEvolveProperty_PropertySerializer.Read (o)
			              };

		}
		public static void Write (BinaryWriter o, ConfEquipEvolveProperty d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.id);
		          ArrayConfEquipEvolveProperty_PropertySerializer.Write (o, d.properties);

		}
		}
		/// <summary>
		/// type is an EquipPropertyType stored as Int32, followed by value, 9 bytes for a non-null
		/// entry.
		/// </summary>
		public class ConfEquipEvolveProperty_PropertySerializer
		{
		public static ConfEquipEvolveProperty.Property Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEquipEvolveProperty.Property
			              {
                    type = (EquipPropertyType)o.ReadInt32 (),
                    value = o.ReadInt32 ()
			              };

		}
		public static void Write (BinaryWriter o, ConfEquipEvolveProperty.Property d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write ((int)d.type);
		          o.Write (d.value);

		}
		}
		/// <summary>
		/// Name sorting puts the evolve_equip_item_id array before the two Int32 fields.
		/// </summary>
		public class ConfEquipEvolveSerializer
		{
		public static ConfEquipEvolve Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEquipEvolve
			              {
                    evolve_equip_item_id = ArrayInt32Serializer.Read (o),
                    evolve_money = o.ReadInt32 (),
                    id = o.ReadInt32 ()
			              };

		}
		/// <summary>
		/// Array first, then evolve_money and id, matching Read.
		/// </summary>
		public static void Write (BinaryWriter o, ConfEquipEvolve d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          ArrayInt32Serializer.Write (o, d.evolve_equip_item_id);
		          o.Write (d.evolve_money);
		          o.Write (d.id);

		}
		}
		/// <summary>
		/// item_type is read as ConfItem.ItemType and path_types through an enum-array serializer.
		/// Forge materials use the ConfEquipItem.ForgeMaterial serializer defined below.
		/// </summary>
		public class ConfEquipItemSerializer
		{
		public static ConfEquipItem Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEquipItem
			              {
                    can_sell = o.ReadBoolean (),
                    card_level_need = o.ReadInt32 (),
                    color = (EquipColor)o.ReadInt32 (),
                    forge_materials_needed = ArrayConfEquipItem_ForgeMaterialSerializer.Read (o),
                    forge_need_money = o.ReadInt32 (),
                    icon = StringSerializer.Read (o),
                    item_type = (ConfItem.ItemType)o.ReadInt32 (),
                    itemid = o.ReadInt32 (),
                    lottery_rareness = o.ReadInt32 (),
                    name = StringSerializer.Read (o),
                    path_dungeons = ArrayInt32Serializer.Read (o),
                    path_types = ArrayEquipPathTypeSerializer.Read (o),
                    properties = ArrayConfEquipItem_PropertySerializer.Read (o),
                    sell_money = o.ReadInt32 (),
                    tips = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// Fifteen slots, written in the same order that Read assigns them.
		/// </summary>
		public static void Write (BinaryWriter o, ConfEquipItem d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.can_sell);
		          o.Write (d.card_level_need);
		          o.Write ((int)d.color);
		          ArrayConfEquipItem_ForgeMaterialSerializer.Write (o, d.forge_materials_needed);
		          o.Write (d.forge_need_money);
		          StringSerializer.Write (o, d.icon);
		          o.Write ((int)d.item_type);
		          o.Write (d.itemid);
		          o.Write (d.lottery_rareness);
		          StringSerializer.Write (o, d.name);
		          ArrayInt32Serializer.Write (o, d.path_dungeons);
		          ArrayEquipPathTypeSerializer.Write (o, d.path_types);
		          ArrayConfEquipItem_PropertySerializer.Write (o, d.properties);
		          o.Write (d.sell_money);
		          StringSerializer.Write (o, d.tips);

		}
		}
		/// <summary>
		/// count comes before material_id, 9 bytes for a non-null entry. A separate class from the
		/// material-item version is needed because each Read returns its own nested type, although
		/// the bytes are laid out alike.
		/// </summary>
		public class ConfEquipItem_ForgeMaterialSerializer
		{
		public static ConfEquipItem.ForgeMaterial Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEquipItem.ForgeMaterial
			              {
                    count = o.ReadInt32 (),
                    material_id = o.ReadInt32 ()
			              };

		}
		public static void Write (BinaryWriter o, ConfEquipItem.ForgeMaterial d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.count);
		          o.Write (d.material_id);

		}
		}
		/// <summary>
		/// Same bytes as the evolve Property serializer, but it builds ConfEquipItem.Property, so
		/// the two classes are not interchangeable.
		/// </summary>
		public class ConfEquipItem_PropertySerializer
		{
		public static ConfEquipItem.Property Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEquipItem.Property
			              {
                    type = (EquipPropertyType)o.ReadInt32 (),
                    value = o.ReadInt32 ()
			              };

		}
		public static void Write (BinaryWriter o, ConfEquipItem.Property d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write ((int)d.type);
		          o.Write (d.value);

		}
		}
		/// <summary>
		/// Shares many fields with ConfEquipItem but adds material_type and has no card_level_need
		/// or properties, so the two record layouts differ.
		/// </summary>
		public class ConfEquipMaterialItemSerializer
		{
		public static ConfEquipMaterialItem Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEquipMaterialItem
			              {
                    can_sell = o.ReadBoolean (),
                    color = (EquipColor)o.ReadInt32 (),
                    forge_materials_needed = ArrayConfEquipMaterialItem_ForgeMaterialSerializer.Read (o),
                    forge_need_money = o.ReadInt32 (),
                    icon = StringSerializer.Read (o),
                    item_type = (ConfItem.ItemType)o.ReadInt32 (),
                    itemid = o.ReadInt32 (),
                    lottery_rareness = o.ReadInt32 (),
                    material_type = (ConfEquipMaterialItem.Type)o.ReadInt32 (),
                    name = StringSerializer.Read (o),
                    path_dungeons = ArrayInt32Serializer.Read (o),
                    path_types = ArrayEquipPathTypeSerializer.Read (o),
                    sell_money = o.ReadInt32 (),
                    tips = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// material_type is written between lottery_rareness and name, matching its sorted place in
		/// Read.
		/// </summary>
		public static void Write (BinaryWriter o, ConfEquipMaterialItem d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.can_sell);
		          o.Write ((int)d.color);
		          ArrayConfEquipMaterialItem_ForgeMaterialSerializer.Write (o, d.forge_materials_needed);
		          o.Write (d.forge_need_money);
		          StringSerializer.Write (o, d.icon);
		          o.Write ((int)d.item_type);
		          o.Write (d.itemid);
		          o.Write (d.lottery_rareness);
		          o.Write ((int)d.material_type);
		          StringSerializer.Write (o, d.name);
		          ArrayInt32Serializer.Write (o, d.path_dungeons);
		          ArrayEquipPathTypeSerializer.Write (o, d.path_types);
		          o.Write (d.sell_money);
		          StringSerializer.Write (o, d.tips);

		}
		}
		/// <summary>
		/// count, then material_id, 9 bytes when present; it builds
		/// ConfEquipMaterialItem.ForgeMaterial.
		/// </summary>
		public class ConfEquipMaterialItem_ForgeMaterialSerializer
		{
		public static ConfEquipMaterialItem.ForgeMaterial Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfEquipMaterialItem.ForgeMaterial
			              {
                    count = o.ReadInt32 (),
                    material_id = o.ReadInt32 ()
			              };

		}
		public static void Write (BinaryWriter o, ConfEquipMaterialItem.ForgeMaterial d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.count);
		          o.Write (d.material_id);

		}
		}
		/// <summary>
		/// id, then the level_exp_values int array.
		/// </summary>
		public class ConfExpTypeSerializer
		{
		public static ConfExpType Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfExpType
			              {
                    id = o.ReadInt32 (),
                    level_exp_values = ArrayInt32Serializer.Read (o)
			              };

		}
		public static void Write (BinaryWriter o, ConfExpType d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.id);
		          ArrayInt32Serializer.Write (o, d.level_exp_values);

		}
		}
		/// <summary>
		/// Mixes Int32 effect ids with Single timings and speeds. shake_damage_percent is Int32
		/// while shielded_damage_percent is Single, and each side uses the matching width.
		/// </summary>
		public class ConfFightAniSerializer
		{
		public static ConfFightAni Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfFightAni
			              {
                    aoe4_remove_visual_effect = o.ReadInt32 (),
                    blood_dangerous_slime_visual_effect = o.ReadInt32 (),
                    blood_dangerous_visual_effect = o.ReadInt32 (),
                    boss_born_visual_effect = o.ReadInt32 (),
                    chain_bolt_speed = o.ReadSingle (),
                    clear_store_attack_visual_effect = o.ReadInt32 (),
                    drop_delay_per_cell = o.ReadSingle (),
                    drop_gravity = o.ReadSingle (),
                    health_increase_visual_effect = o.ReadInt32 (),
                    health_reduce_visual_effect = o.ReadInt32 (),
                    model_aoe_animation = StringSerializer.Read (o),
                    monster_die_and_drop_visual_effect = o.ReadInt32 (),
                    monster_die_visual_effect = o.ReadInt32 (),
                    monster_hit_visual_effects = ArrayInt32Serializer.Read (o),
                    monster_shield_visual_effect = o.ReadInt32 (),
                    monster_spawn_visual_effects = ArrayInt32Serializer.Read (o),
                    shake_damage_percent = o.ReadInt32 (),
                    shielded_damage_percent = o.ReadSingle (),
                    store_attack_fill_visual_effect = o.ReadInt32 (),
                    store_attack_visual_effect = o.ReadInt32 (),
                    time_for_exchange = o.ReadSingle (),
                    time_for_money_number = o.ReadSingle ()
			              };

		}
		/// <summary>
		/// The two percent fields take different overloads (Int32 then Single), which must match
		/// Read's ReadInt32 and ReadSingle.
		/// </summary>
		public static void Write (BinaryWriter o, ConfFightAni d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.aoe4_remove_visual_effect);
		          o.Write (d.blood_dangerous_slime_visual_effect);
		          o.Write (d.blood_dangerous_visual_effect);
		          o.Write (d.boss_born_visual_effect);
		          o.Write (d.chain_bolt_speed);
		          o.Write (d.clear_store_attack_visual_effect);
		          o.Write (d.drop_delay_per_cell);
		          o.Write (d.drop_gravity);
		          o.Write (d.health_increase_visual_effect);
		          o.Write (d.health_reduce_visual_effect);
		          StringSerializer.Write (o, d.model_aoe_animation);
		          o.Write (d.monster_die_and_drop_visual_effect);
		          o.Write (d.monster_die_visual_effect);
		          ArrayInt32Serializer.Write (o, d.monster_hit_visual_effects);
		          o.Write (d.monster_shield_visual_effect);
		          ArrayInt32Serializer.Write (o, d.monster_spawn_visual_effects);
		          o.Write (d.shake_damage_percent);
		          o.Write (d.shielded_damage_percent);
		          o.Write (d.store_attack_fill_visual_effect);
		          o.Write (d.store_attack_visual_effect);
		          o.Write (d.time_for_exchange);
		          o.Write (d.time_for_money_number);

		}
		}
		/// <summary>
		/// Enum-keyed dictionaries go through dedicated serializers. The CellType→Int32 one handles
		/// both reset_board_keep_type_max and type_explosion_effect, and the CellState→Int32 one
		/// handles both reset_board_keep_state_max and weaken_effect.
		/// </summary>
		public class ConfFightConstSerializer
		{
		public static ConfFightConst Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfFightConst
			              {
                    blood_dangerous_percentage = o.ReadInt32 (),
                    default_chain_bolt_remove_cell_count = o.ReadInt32 (),
                    default_evil_damage_hp_max_percantage = o.ReadInt32 (),
                    escape_effect = SerializableListConfCellEffectSerializer.Read (o),
                    evil_cell_hurt_effect_id = o.ReadInt32 (),
                    fight_store_cells = o.ReadInt32 (),
                    fight_store_max_cells = o.ReadInt32 (),
                    global_style_action = SerializableDictionary_StyleJoinType_ConfStyleActionSerializer.Read (o),
                    max_cell_state_weight = o.ReadInt32 (),
                    max_cell_type_weight = o.ReadInt32 (),
                    monsterorders = ArrayConfMonsterOrderSerializer.Read (o),
                    reset_board_keep_pos = ArrayCellTypeSerializer.Read (o),
                    reset_board_keep_state_max = SerializableDictionary_CellState_Int32Serializer.Read (o),
                    reset_board_keep_type_max = SerializableDictionary_CellType_Int32Serializer.Read (o),
                    revive_alternative_item_cost_count = o.ReadInt32 (),
                    revive_alternative_item_id = o.ReadInt32 (),
                    type_explosion_effect = SerializableDictionary_CellType_Int32Serializer.Read (o),
                    weaken_effect = SerializableDictionary_CellState_Int32Serializer.Read (o)
			              };

		}
		/// <summary>
		/// The dictionary and list writes sit at the same sorted positions as their reads in Read.
		/// </summary>
		public static void Write (BinaryWriter o, ConfFightConst d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.blood_dangerous_percentage);
		          o.Write (d.default_chain_bolt_remove_cell_count);
		          o.Write (d.default_evil_damage_hp_max_percantage);
		       SerializableListConfCellEffectSerializer.Write (o, d.escape_effect);
		          o.Write (d.evil_cell_hurt_effect_id);
		          o.Write (d.fight_store_cells);
		          o.Write (d.fight_store_max_cells);
		       SerializableDictionary_StyleJoinType_ConfStyleActionSerializer.Write (o, d.global_style_action);
		          o.Write (d.max_cell_state_weight);
		          o.Write (d.max_cell_type_weight);
		          ArrayConfMonsterOrderSerializer.Write (o, d.monsterorders);
		          ArrayCellTypeSerializer.Write (o, d.reset_board_keep_pos);
		       SerializableDictionary_CellState_Int32Serializer.Write (o, d.reset_board_keep_state_max);
		       SerializableDictionary_CellType_Int32Serializer.Write (o, d.reset_board_keep_type_max);
		          o.Write (d.revive_alternative_item_cost_count);
		          o.Write (d.revive_alternative_item_id);
		       SerializableDictionary_CellType_Int32Serializer.Write (o, d.type_explosion_effect);
		       SerializableDictionary_CellState_Int32Serializer.Write (o, d.weaken_effect);

		}
		}
		/// <summary>
		/// Three strings are interleaved with id and the position enum, following sorted names.
		/// </summary>
		public class ConfFightConversationSentenceSerializer
		{
		public static ConfFightConversationSentence Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfFightConversationSentence
			              {
                    icon = StringSerializer.Read (o),
                    id = o.ReadInt32 (),
                    name = StringSerializer.Read (o),
                    position = (ConfFightConversationSentence.FightConversationPosition)o.ReadInt32 (),
                    sentence = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// icon, id, name, position as Int32, then sentence, mirroring Read.
		/// </summary>
		public static void Write (BinaryWriter o, ConfFightConversationSentence d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          StringSerializer.Write (o, d.icon);
		          o.Write (d.id);
		          StringSerializer.Write (o, d.name);
		          o.Write ((int)d.position);
		          StringSerializer.Write (o, d.sentence);

		}
		}
		/// <summary>
		/// sentences holds sentence ids as an int array, and trigger_type is stored as Int32.
		/// </summary>
		public class ConfFightConversationSerializer
		{
		public static ConfFightConversation Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfFightConversation
			              {
                    id = o.ReadInt32 (),
                    repeat = o.ReadBoolean (),
                    sentences = ArrayInt32Serializer.Read (o),
                    trigger_id = o.ReadInt32 (),
                    trigger_type = (ConfFightConversation.FightConversationTrigger)o.ReadInt32 ()
			              };

		}
		/// <summary>
		/// Writes id, repeat, sentences, trigger_id, then trigger_type, the same order as Read.
		/// </summary>
		public static void Write (BinaryWriter o, ConfFightConversation d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.id);
		          o.Write (d.repeat);
		          ArrayInt32Serializer.Write (o, d.sentences);
		          o.Write (d.trigger_id);
		          o.Write ((int)d.trigger_type);

		}
		}
		/// <summary>
		/// anim and trigger are enums stored as Int32; dungeon_id and show_once are plain values.
		/// </summary>
		public class ConfFightFaceToFaceAnimSerializer
		{
		public static ConfFightFaceToFaceAnim Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfFightFaceToFaceAnim
			              {
                    anim = (FightFaceToFaceAnim)o.ReadInt32 (),
                    dungeon_id = o.ReadInt32 (),
                    show_once = o.ReadBoolean (),
                    trigger = (FightFaceToFaceTrigger)o.ReadInt32 (),
                    ui_file = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// Writes the anim enum, dungeon_id, show_once, the trigger enum, then ui_file, mirroring
		/// Read.
		/// </summary>
		public static void Write (BinaryWriter o, ConfFightFaceToFaceAnim d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write ((int)d.anim);
		          o.Write (d.dungeon_id);
		          o.Write (d.show_once);
		          o.Write ((int)d.trigger);
		          StringSerializer.Write (o, d.ui_file);

		}
		}
		/// <summary>
		/// Twelve fields: desc, icon and name are strings, members is an int array, and the rest
		/// are Int32.
		/// </summary>
		public class ConfGallerySerializer
		{
		public static ConfGallery Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfGallery
			              {
                    card_id = o.ReadInt32 (),
                    card_level = o.ReadInt32 (),
                    cash = o.ReadInt32 (),
                    desc = StringSerializer.Read (o),
                    friendpoint = o.ReadInt32 (),
                    icon = StringSerializer.Read (o),
                    id = o.ReadInt32 (),
                    item_count = o.ReadInt32 (),
                    item_id = o.ReadInt32 (),
                    members = ArrayInt32Serializer.Read (o),
                    money = o.ReadInt32 (),
                    name = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// Writes the twelve fields in the same sorted order, with members going through the
		/// int-array serializer.
		/// </summary>
		public static void Write (BinaryWriter o, ConfGallery d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.card_id);
		          o.Write (d.card_level);
		          o.Write (d.cash);
		          StringSerializer.Write (o, d.desc);
		          o.Write (d.friendpoint);
		          StringSerializer.Write (o, d.icon);
		          o.Write (d.id);
		          o.Write (d.item_count);
		          o.Write (d.item_id);
		          ArrayInt32Serializer.Write (o, d.members);
		          o.Write (d.money);
		          StringSerializer.Write (o, d.name);

		}
		}
		/// <summary>
		/// Bonuses go through the ConfGiftItem.Bonus array serializer. gift_item_type and item_type
		/// are different enums, both stored as Int32.
		/// </summary>
		public class ConfGiftItemSerializer
		{
		public static ConfGiftItem Read (BinaryReader o)
		{
			if (!o.ReadBoolean ()) {
				return null;
			}

			return new ConfGiftItem
			              {
                    can_sell = o.ReadBoolean (),
                    gift_item_bonuses = ArrayConfGiftItem_BonusSerializer.Read (o),
                    gift_item_type = (ConfGiftItem.GiftType)o.ReadInt32 (),
                    icon = StringSerializer.Read (o),
                    item_type = (ConfItem.ItemType)o.ReadInt32 (),
                    itemid = o.ReadInt32 (),
                    lottery_rareness = o.ReadInt32 (),
                    name = StringSerializer.Read (o),
                    sell_money = o.ReadInt32 (),
                    tips = StringSerializer.Read (o)
			              };

		}
		/// <summary>
		/// Writes can_sell, bonuses, both enums and the remaining fields in the same order Read
		/// assigns them.
		/// </summary>
		public static void Write (BinaryWriter o, ConfGiftItem d)
		      {
		          o.Write (d != null);
		     if (d == null) {
		            return;
		      }
		          o.Write (d.can_sell);
		          ArrayConfGiftItem_BonusSerializer.Write (o, d.gift_item_bonuses);
		          o.Write ((int)d.gift_item_type);
		          StringSerializer.Write (o, d.icon);
		          o.Write ((int)d.item_type);
		          o.Write (d.itemid);
		          o.Write (d.lottery_rareness);
		          StringSerializer.Write (o, d.name);
		          o.Write (d.sell_money);
		          StringSerializer.Write (o, d.tips);

		}
		}
		}
	}
