/*
 * Monster action that removes a debuff from the acting monster, or from every alive monster when
 * to_all_monster is set. Prepare fixes the target indices and records the acting monster as the
 * source. TakeEffect calls RemoveDebuff with debuff_id once for each target.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_remove_debuff")]
	public	class ConfMonsterActionRemoveDebuff : ConfMonsterAction {
		[RefID(dict = typeof(ConfDebuff))]
		public int debuff_id;

		public bool to_all_monster;

		public ConfMonsterActionRemoveDebuff() { }

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionRemoveDebuff conf;
			private readonly DataMonster monster;

			public Result(ConfMonsterActionRemoveDebuff conf, DataMonster monster)
				: base () {
				this.conf = conf;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);

				if (this.conf.to_all_monster) {
					this.Monsters = dungeon.battle.GetAliveMonsters();
				} else {
					this.Monsters = new DataIndexSet(monster.index);
				}
			}

			public override void TakeEffect(FightCoordinator coord) {
				// The targets come from the set built in Prepare, so Prepare must run first.
				foreach (int monster in this.Monsters) {
					coord.RemoveDebuff(monster, this.conf.debuff_id);
				}
			}
		}
	}
}
