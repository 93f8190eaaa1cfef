/*
 * Monster action that heals the acting monster, or every alive monster when heal_all is set.
 * Prepare computes one amount per target with SkillUtil.CalcMonsterHeal from hp, heal_type and
 * heal_cell_type, and stores the amounts in heals in the order the target set enumerates.
 * TakeEffect walks the same set again and pairs each index with its amount by position.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_heal_monster")]
	public	class ConfMonsterActionHealMonster : ConfMonsterAction {
		[Min(1)]
		public long hp;

		public SkillHealType heal_type;

		[Optional]
		public CellType heal_cell_type;

		public bool heal_all;

		public ConfMonsterActionHealMonster() { }

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly DataMonster monster;
			private readonly ConfMonsterActionHealMonster conf;
			private DataSimpleArray<long> heals;

			public Result(ConfMonsterActionHealMonster conf, DataMonster monster)
				: base () {
				this.conf = conf;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);

				if (this.conf.heal_all) {
					this.Monsters = dungeon.battle.GetAliveMonsters();
				} else {
					this.Monsters = new DataIndexSet(monster.index);
				}

				int i = 0;
				this.HasEffect = false;

				foreach (int index in this.Monsters) {
					var heal = SkillUtil.CalcMonsterHeal(board, dungeon.battle.GetMonster(index), this.conf.hp, this.conf.heal_type, this.conf.heal_cell_type);
					this.heals[i] = heal;
					// Any non-zero amount marks the result effective; if every amount is zero,
					// HasEffect stays false.
					if (heal != 0)
						this.HasEffect = true;
					i++;
				}
			}

			public override void TakeEffect(FightCoordinator coord) {
				int i = 0;
				// Amounts are matched to targets only by position, so Monsters must stay the same
				// between Prepare and TakeEffect. Zero amounts are still passed on.
				foreach (int index in this.Monsters) {
					coord.HealMonster(index, heals[i]);
					i++;
				}
			}
		}
	}
}
