/*
 * Monster action that adds a debuff. Prepare chooses the targets: the acting monster alone, or
 * every monster returned by GetAliveMonsters when to_all_monster is set. TakeEffect applies
 * debuff_id with the configured life to each chosen index.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_add_debuff")]
	public	class ConfMonsterActionAddDebuff : ConfMonsterAction {
		[RefID(dict = typeof(ConfDebuff))]
		public int debuff_id;

		[Min(1)]
		public int life;

		public bool to_all_monster;

		public ConfMonsterActionAddDebuff() { }

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionAddDebuff conf;
			private readonly DataMonster monster;

			public Result(ConfMonsterActionAddDebuff conf, DataMonster monster)
				: base () {
				this.conf = conf;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				// The acting monster stays the only source even when all alive monsters are
				// targets.
				this.SourceMonsters = new DataIndexSet(this.monster.index);
				if (this.conf.to_all_monster) {
					this.Monsters = dungeon.battle.GetAliveMonsters();
				} else {
					this.Monsters = new DataIndexSet(monster.index);
				}
			}

			public override void TakeEffect(FightCoordinator coord) {
				// Each target gets its own AddDebuff call, in the order the index set enumerates.
				foreach (int monster in this.Monsters) {
					coord.AddDebuff(monster, this.conf.debuff_id, this.conf.life);
				}
			}
		}
	}
}
