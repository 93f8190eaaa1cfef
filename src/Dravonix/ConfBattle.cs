/*
 * Builds one battle's monster line-up and optional loot drop from configuration, for play without
 * a server. GenerateBattleLocalDebug draws the line-up first and then the drop, which picks one of
 * those monsters by its drop weight. CheckValid gates the line-up: a failed check logs an error
 * and yields a null list. RandMonster entries supply the weights for the random slots, and
 * ConfBattleGroup lists battles with their own weights.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace Dravonix {
	[Serializable]
	[XmlTypeAttribute("battle")]
	public class ConfBattle {
		[Serializable]
		[XmlTypeAttribute("randmonster")]
		public class RandMonster {
			[RefID(dict = typeof(ConfMonster))]
			public int id;    // 怪物ID
			[Min(0)]
			public int weight; // 权重
		}

		[ID]
		public int id;               // 战斗ID
		[Range(0, 1.0f)]
		public float drop_chance;         // 怪物掉落概率
		public bool activity_replaceable;
		/// <summary>
		/// CheckValid also requires monster_min to be at least 1 and no smaller than the number of
		/// fixed monsters.
		/// </summary>
		[Min(0), Compare(op = CompareAttribute.OP.LESS_EQUAL, target = "monster_max")]
		public int monster_min;       // 该战斗包含怪物最小个数
		public int monster_max;       // 该战斗包含怪物最大个数
		[RefID(dict = typeof(ConfMonster))]
		public int[] fix_monster_ids = new int[0];// 战斗包含的固定怪物, ID
		public RandMonster[] rand_monster_ids = new RandMonster[0];// 战斗包含的随机怪物

		// 用于非联机模式
		public DataDungeon.BattleAndDrop GenerateBattleLocalDebug(ref long nextserial, bool forceDrop) {
			// The monsters are generated before the drop because the drop is chosen by index into
			// this list.
			var monsters = GenerateMonstersLocalDebug();
			var drop = GenerateDropLocalDebug(monsters, ref nextserial, forceDrop);
			return new DataDungeon.BattleAndDrop() {
				battleId = id,
				monsters = monsters,
				drop = drop
			};
		}

		// 根据战斗ID，生成一场怪物
		private List<int> GenerateMonstersLocalDebug() {
			if (!CheckValid()) {
				return null;
			}
			// monster_max + 1 is passed as the upper argument of RandomInt, so monster_max is
			// meant to be a reachable count.
			int monsterNum = Rand.RandomInt(monster_min, monster_max + 1);
			// Never negative, because CheckValid rejects configs where fixed monsters outnumber
			// monster_min; e.g. a count of 3 with 1 fixed monster leaves 2 random slots.
			int randomMonsterNum = monsterNum - fix_monster_ids.Length;
			var monsters = new List<int>(monsterNum);
			for (int i = 0; i < fix_monster_ids.Length; i++) {
				monsters.Add(fix_monster_ids[i]);
			}
			for (int i = 0; i < randomMonsterNum; i++) {
				monsters.Add(GenerateRandMonsterId());
			}
			return monsters;
		}

		private bool CheckValid() {
			// A minimum of zero or less is rejected, so every valid battle has at least one
			// monster.
			if (monster_min > monster_max || monster_min <= 0) {
				LogMan.Error("ConfBattle.CheckDataValid() id={0}, bad monster number min max: {1}~{2}", id, monster_min, monster_max);
				return false;
			}
			if (fix_monster_ids.Length > monster_min) {
				LogMan.Error("ConfBattle.CheckDataValid() id={0}, monster_min({1}) < fix_monsters.Length({2})",
					id, monster_min, fix_monster_ids.Length);
				return false;
			}
			// If the fixed monsters can fall short of monster_max, random slots may be needed, so
			// an empty random list is an error.
			if (fix_monster_ids.Length < monster_max && rand_monster_ids.Length == 0) {
				LogMan.Error("ConfBattle.CheckDataValid() id={0}, fix monster not enough for max monster, but random monster list is empty", id);
				return false;
			}
			for (int i = 0; i < fix_monster_ids.Length; ++i) {
				if (fix_monster_ids[i] == 0 || Config.Get<ConfMonster>(fix_monster_ids[i], true) == null) {
					LogMan.Error("ConfBattle.CheckDataValid(): id={0}, fix_monsters[{1}] id {2} has no config", id, i, fix_monster_ids[i]);
					return false;
				}
			}
			for (int i = 0; i < rand_monster_ids.Length; ++i) {
				if (rand_monster_ids[i] == null || Config.Get<ConfMonster>(rand_monster_ids[i].id, true) == null) {
					LogMan.Error("ConfBattle.CheckDataValid(): id={0}, rand_monsters id [{1}] is null or has no config", id, i);
					return false;
				}
			}
			// Null entries were already rejected above, so reading weight here cannot hit a null
			// entry.
			if (rand_monster_ids.Length > 0) {
				if (rand_monster_ids.All(o => o.weight <= 0)) {
					LogMan.Error("ConfBattle.CheckDataValid(): id={0}, no rand_monsters has positive weight", id);
					return false;
				}
			}
			return true;
		}

		private int GenerateRandMonsterId() {
			int selectNum = Rand.RandomSelectByWeight(GetRandMonsterWeight());
			// An index of -1 from the weighted pick is turned into monster id 0.
			return selectNum != -1 ? rand_monster_ids[selectNum].id : 0;
		}

		private DataDungeon.Drop GenerateDropLocalDebug(List<int> monsterIds, ref long nextserial, bool forceDrop) {
			// -1 means no drop this battle, either from the chance roll or from the weighted pick.
			int selected = SelectRandomMonsterToDrop(monsterIds, forceDrop);
			if (selected == -1)
				return null;
			ConfMonster monsterConf = Config.Get<ConfMonster>(monsterIds[selected], true);
			if (monsterConf != null) {
				ConfDropTable.Cell dropCell = monsterConf.GetRandomDropCell();
				// Item fields are filled only when the cell has no card, so a cell with both ids
				// set yields just the card; a null cell gives a drop of all zeros that still takes
				// a serial.
				DataDungeon.Drop drop = new DataDungeon.Drop() {
					monsterIndex = selected,
					serial = nextserial++,
					cardId = dropCell != null ? dropCell.card_id : 0,
					cardLevel = dropCell != null ? dropCell.card_level : 0,
					itemId = dropCell != null && dropCell.card_id == 0 ? dropCell.item_id : 0,
					itemCount = dropCell != null && dropCell.card_id == 0 ? dropCell.item_count : 0
				};
				return drop;
			}
			return null;
		}

		private int SelectRandomMonsterToDrop(IEnumerable<int> monsterIds, bool forceDrop) {
			// forceDrop skips the drop_chance roll but still chooses which monster drops by
			// weight.
			if (forceDrop || Rand.Random() < drop_chance)
				return Rand.RandomSelectByWeight(GetMonsterDropWeight(monsterIds));
			return -1;
		}

		private int[] GetMonsterDropWeight(IEnumerable<int> monsterIds) {
			// The weights line up with monsterIds by index; a monster with no config or CanDrop
			// false gets weight 0 and cannot be chosen.
			return monsterIds.Select(id => {
				ConfMonster monster = Config.Get<ConfMonster>(id, true);
				return monster != null && monster.CanDrop ? monster.drop_weight : 0;
			}).ToArray();
		}

		private int[] GetRandMonsterWeight() {
			return rand_monster_ids.Select(o => o.weight).ToArray();
		}
	}

	/// <summary>
	/// A weighted list of battle ids; the selection is done by code that reads this config.
	/// </summary>
	[Serializable]
	[XmlTypeAttribute("battlegroup")]
	public class ConfBattleGroup {
		[Serializable]
		[XmlTypeAttribute("battle")]
		public class WeightedBattle {
			[RefID(dict = typeof(ConfBattle))]
			public int battle_id;
			[Min(0)]
			public int weight;
		}
		[ID]
		public int id;
		public WeightedBattle[] battles;
	}
}
