/*
 * Monster attack on the player. Prepare works out the damage, and whether defense is bypassed,
 * through SkillUtil.CalcAttackToPlayer and keeps both in the Result. TakeEffect then hurts the
 * player with them, so it relies on Prepare having run first. The monster attack value fed into
 * the calculation depends on the damage type.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_attack")]
	public	class ConfMonsterActionAttack : ConfMonsterAction {
		public DataAttackParameter attack_parameter;

		public ConfMonsterActionAttack() { }

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(monster, this.attack_parameter, changeMap);
		}

		public class Result : BaseEffectCastResult {
			private readonly DataAttackParameter parameter;
			private readonly MonsterPropertyChangeMap changeMap;
			private readonly DataMonster monster;
			private long attack;
			private bool ignoreDefense;

			public Result(DataMonster monster, DataAttackParameter parameter, MonsterPropertyChangeMap changeMap)
				: base () {
				this.parameter = parameter;
				this.changeMap = changeMap;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);

				// Source cells are recorded only for damage scaled by a cell count; they list the
				// board cells of board_cell_type.
				if (this.parameter.IsDamageByCellCount())
					this.SourceCells = board.Filter(this.parameter.board_cell_type);

				long monsterAttack = GetMonsterAttack(this.parameter.damage_type);

				SkillUtil.CalcAttackToPlayer(out this.attack, out this.ignoreDefense, board, player, this.parameter, monsterAttack);
			}

			public override void TakeEffect(FightCoordinator coord) {
				// Normal damage carries a colour taken from the attack parameter and the monster's
				// cell type; the defense-ignoring path passes only the amount.
				if (!this.ignoreDefense) {
					coord.HurtPlayer(this.attack, this.parameter.GetAtkColor(this.monster.CellType));
				} else {
					coord.HurtPlayerIgnoreDefense(this.attack);
				}
			}

			private long GetMonsterAttack(SkillDamageType skillDamageType) {
				// Only the change-map damage type reads the attack through the change map; every
				// other type uses BaseAtk.
				if (skillDamageType == SkillDamageType.SKILL_DAMAGE_TYPE_ATK_PERCENTAGE_WITHCHANGE_MAP) {
					return this.monster.GetAtk(this.changeMap);
				} else {
					return this.monster.BaseAtk;
				}
			}
		}
	}
}
