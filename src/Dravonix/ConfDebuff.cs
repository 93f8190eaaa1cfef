/*
 * Defines debuff configuration read from XML. A ConfDebuff record points by id to a
 * ConfDebuffEffect and to optional visual effects, and these are looked up through Config.Get each
 * time a property is read. Effects come in two families. Property effects (ChangeProperty,
 * CombineEffect) write into a MonsterPropertyChangeMap. One-shot effects have a Cast method that
 * returns an IEffectCastResult. Most of those results work in two steps: Prepare reads board and
 * dungeon state and stores targets, amounts and HasEffect in the result's fields, and TakeEffect
 * later replays that stored data through the FightCoordinator, so Prepare has to run first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {

	[XmlType("debuff")]
	[System.Serializable]
	public class ConfDebuff {
		[ID]
		public int id;
		/// <summary>
		/// Debuff显示的图标
		/// </summary>
		[Icon]
		public string icon;
		/// <summary>
		/// Resolved by the Effect property on every access; the object is not cached in this
		/// record.
		/// </summary>
		[RefID(dict = typeof(ConfDebuffEffect))]
		public int debuff_effect_id;

		/// <summary>
		/// 触发时机
		/// </summary>
		public DebuffTriggerType trigger_type;

		/// <summary>
		/// 触发时的视效，可选
		/// </summary>
		[Optional, RefID(dict = typeof(ConfVisualEffect), ignoreZero = true)]
		public int trigger_visual_effect_id;

		/// <summary>
		/// 持续视效，可选
		/// </summary>
		[Optional, RefID(dict = typeof(ConfVisualEffect), ignoreZero = true)]
		public int exists_visual_effect_id;

		/// <summary>
		/// Defaults to 1 when the XML leaves it out; the Min attribute sets zero as the lowest
		/// value.
		/// </summary>
		[Min(0)]
		public int cooldown = 1;

		public ConfDebuffEffect Effect
		{
			get { return Config.Get<ConfDebuffEffect>(debuff_effect_id, true); }
		}

		public ConfVisualEffect TriggerVisualEffect
		{
			get
			{
				// An id of 0 means no effect is configured, so the property returns null without a
				// lookup, which matches ignoreZero on the field.
				return trigger_visual_effect_id == 0 ? null : Config.Get<ConfVisualEffect>(trigger_visual_effect_id, true);
			}
		}

		public ConfVisualEffect ExistsVisualEffect
		{
			get
			{
				return exists_visual_effect_id == 0 ? null : Config.Get<ConfVisualEffect>(exists_visual_effect_id, true);
			}
		}

		public bool HasIcon
		{
			// Returns false for both a null and an empty icon name.
			get { return !string.IsNullOrEmpty(icon); }
		}
	} // ConfDebuff

	[System.Serializable]
	public abstract class ConfDebuffEffect
	{
		[ID]
		public int id;
	}

	[System.Serializable]
	[XmlType("debuff_effect_combine_effect")]
	public class ConfDebuffEffectCombineEffect : ConfDebuffEffect
	{
		[System.Serializable]
		[XmlType("effect")]
		public class EffectAndCondition
		{
			/// <summary>
			/// Tested against the debuff context before the paired effect_id is applied.
			/// </summary>
			public ConfConditionAll condition;

			[RefID(dict = typeof(ConfDebuffEffect))]
			public int effect_id;
		}
		public EffectAndCondition[] effects;

		/// <summary>
		/// Walks the effects in array order and applies each entry whose condition passes. A nested
		/// combine effect recurses with the same change map and context. A change-property effect
		/// gets only the round number from the context. Any other effect type found under that id
		/// is skipped without an error.
		/// </summary>
		public void ChangeProperty(MonsterPropertyChangeMap changeMap, ConditionDebuffContext context)
		{
			for (int i = 0; i < effects.Length; ++i)
			{
				var e = effects[i];
				if (e.condition.Test(context))
				{
					var debuff = Config.Get<ConfDebuffEffect>(e.effect_id, true);
					if (debuff is ConfDebuffEffectChangeProperty)
					{
						(debuff as ConfDebuffEffectChangeProperty).ChangeProperty(changeMap, context.GetRound());
					}
					else if (debuff is ConfDebuffEffectCombineEffect)
					{
						(debuff as ConfDebuffEffectCombineEffect).ChangeProperty(changeMap, context);
					}
				}
			}
		}
	}

	[System.Serializable]
	[XmlType("debuff_effect_change_property")]
	public class ConfDebuffEffectChangeProperty : ConfDebuffEffect
	{
		public int value; // 对值修改，可填负数

		public int value_inc_per_round; // 每回合递增修改，可填负数
		public MonsterPropertyChangeType change_type;

		public void ChangeProperty(MonsterPropertyChangeMap changeMap, int round)
		{
			// The local value hides the field. The result grows linearly with the round: with
			// value 10, value_inc_per_round -2 and round 3, the change is 10 + 3 * -2 = 4.
			int value = this.value + round * this.value_inc_per_round;
			changeMap.ChangeProperty(change_type, value);
		}
	}

	[System.Serializable]
	public abstract class ConfDebuffEffectOneShot : ConfDebuffEffect
	{
		/// <summary>
		/// Cast only builds a result bound to the monster; no board work happens until Prepare is
		/// called on that result.
		/// </summary>
		public abstract IEffectCastResult Cast(DataMonster monster);
	}

	[System.Serializable]
	[XmlType("debuff_effect_set_cell")]
	public class ConfDebuffEffectBoardSetCell : ConfDebuffEffectOneShot
	{
		[RefID(dict = typeof(ConfEffectBoard))]
		public int effect_board_id;
		
		private class Result : BaseEffectCastResult
		{
			private readonly ConfDebuffEffectBoardSetCell effect;
			private readonly DataMonster monster;

			private readonly List<DataCellPos> posList = new List<DataCellPos>(42);
			private readonly List<CellType> typeList = new List<CellType>(42);
			private readonly List<CellState> statList = new List<CellState>(42);

			public Result(ConfDebuffEffectBoardSetCell effect, DataMonster monster)
			{
				this.effect = effect;
				this.monster = monster;
			}
			
			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
			{

				var effectboard = Config.Get<ConfEffectBoard>(effect.effect_board_id, true);

				// Fills the three lists in parallel, so index i of each list describes one cell
				// change; TakeEffect passes the same lists unchanged to ChangeCells.
				effectboard.GetChangeListOfSetCells(posList,typeList,statList,board);

				SourceMonsters = new DataIndexSet(monster.index);
				DataCellPosSet set = new DataCellPosSet();
                foreach (var pos in posList)
                {
                    // Add returns the set to keep, so the variable is reassigned on every
                    // position.
                    set = set.Add(pos);
                }
				this.Cells = set;
				// An empty change list leaves HasEffect false.
				HasEffect = Cells.Any();
			}

			public override void TakeEffect(FightCoordinator coord)
			{
				coord.ChangeCells(posList, typeList, statList);
			}
		}

		public override IEffectCastResult Cast(DataMonster monster)
		{
			return new Result(this, monster);
		}
	}
	

	[System.Serializable]
	[XmlType("debuffeffectdoaction")]
	public class ConfDebuffEffectDoAction : ConfDebuffEffectOneShot
	{
		[RefID(dict = typeof(ConfMonsterAction))]
		public int action_id;
		public MonsterActionCastType type;

		private class Result : BaseEffectCastResult
		{
			private readonly ConfDebuffEffectDoAction conf;
			private readonly DataMonster monster;

			public Result(ConfDebuffEffectDoAction conf, DataMonster monster)
			{
				this.conf = conf;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
			{
				// Reports an effect unconditionally; no board state is inspected here.
				HasEffect = true;
				SourceMonsters = new DataIndexSet(monster.index);
			}

			public override void TakeEffect(FightCoordinator coord)
			{
				// An action_id of 0 means no specific action is configured, so SingleMonsterAction
				// runs instead of casting a ConfMonsterAction by id.
				if (conf.action_id == 0)
				{
					coord.SingleMonsterAction(monster.index, conf.type);
				}
				else
				{
					coord.DirectCastMonsterAction(monster.index, conf.action_id, conf.type);
				}
			}
		}

		public override IEffectCastResult Cast(DataMonster monster)
		{
			return new Result(this, monster);
		}
	}


	[System.Serializable]
	[XmlType("debuffeffecthealmonster")]
	public class ConfDebuffEffectHealMonster : ConfDebuffEffectOneShot
	{
		[Min(1)]
		public long hp;
		public SkillHealType heal_type;
		[Optional]
		public CellType heal_cell_type;
		public bool heal_all;

		private class Result : BaseEffectCastResult
		{
			private readonly DataMonster monster;
			private readonly ConfDebuffEffectHealMonster conf;
			private DataSimpleArray<long> heals;

			public Result(ConfDebuffEffectHealMonster conf, DataMonster monster)
			{
				this.conf = conf;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
			{
				SourceMonsters = new DataIndexSet(monster.index);
				// With heal_all, every alive monster in the battle is targeted; otherwise only the
				// monster carrying the debuff is targeted.
				if (conf.heal_all)
				{
					Monsters = dungeon.battle.GetAliveMonsters();
				}
				else
				{
					Monsters = new DataIndexSet(monster.index);
				}

				int i = 0;
				HasEffect = false;
				foreach (var index in Monsters)
				{
					long heal = SkillUtil.CalcMonsterHeal(board, dungeon.battle.GetMonster(index), conf.hp, conf.heal_type, conf.heal_cell_type);
					// i pairs each heal with the position of its monster in Monsters; TakeEffect
					// walks Monsters again in the same order to read the amounts back.
					heals[i] = heal;
					// HasEffect becomes true as soon as one target gets a nonzero heal.
					if (heal != 0) HasEffect = true;
					++i;
				}
			}

			public override void TakeEffect(FightCoordinator coord)
			{
				int i = 0;
				foreach (var index in Monsters)
				{
					coord.HealMonster(index, heals[i]);
					++i;
				}
			}
		}

		public override IEffectCastResult Cast(DataMonster monster)
		{
			return new Result(this, monster);
		}
	}

	[System.Serializable]
	[XmlType("debuffeffectattackmonster")]
	public class ConfDebuffEffectAttackMonster : ConfDebuffEffectOneShot
	{
		public DataAttackMonsterParameter attack_type;
		
		private class Result : BaseEffectCastResult
		{
			private readonly DataMonster monster;
			private readonly DataAttackMonsterParameter attackParameter;
			private readonly List<long> attacks = new List<long>(6);

			public Result(DataMonster monster, DataAttackMonsterParameter attackParameter)
			{
				this.monster = monster;
				this.attackParameter = attackParameter;
			}
			
			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
			{
				SourceMonsters = new DataIndexSet(monster.index);
				if (attackParameter.to_all_monster)
					Monsters = dungeon.battle.GetAliveMonsters();
				else
					Monsters = new DataIndexSet(monster.index);
				// Source cells are recorded only when damage depends on a cell count, and they are
				// filtered by the configured board cell type.
				if (attackParameter.IsDamageByCellCount()) {
					SourceCells = board.Filter(attackParameter.board_cell_type);
				}
				// Fills attacks with one amount per target in Monsters, based on the debuffed
				// monster's BaseAtk; the loop below then sets HasEffect if any amount is nonzero.
				SkillUtil.CalcAttackToMonsterList(attacks, board, dungeon.battle, attackParameter, monster.BaseAtk, Monsters);
				HasEffect = false;
				for (int i = 0; i < attacks.Count; ++i) {
					if (attacks[i] != 0) {
						HasEffect = true;
					}
				}
			}

			public override void TakeEffect(FightCoordinator coord)
			{
				// The attack colour comes from the debuffed monster's own cell type, passed
				// through GetAtkColor.
				coord.AttackMonsters(attackParameter.GetAtkColor(monster.CellType), Monsters, attacks, attackParameter.ignore_defense);
			}
		}
		
		public override IEffectCastResult Cast(DataMonster monster)
		{
			return new Result(monster, this.attack_type);
		}
	}
}
