/*
 * Monster action that kills monsters. Prepare picks the acting monster alone, or every monster
 * from GetAliveMonsters when kill_them_all is set, and TakeEffect calls KillMonster once for each
 * chosen index.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monsteractionsuicide")]
	public	class ConfMonsterActionSuicide : ConfMonsterAction {
		public bool kill_them_all;

		public ConfMonsterActionSuicide() {
		}

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionSuicide conf;
			private readonly DataMonster monster;

			public Result(ConfMonsterActionSuicide conf, DataMonster monster)
				: base () {
				this.conf = conf;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);
				// The acting monster stays the only source even when all alive monsters are
				// targets.
				if (this.conf.kill_them_all) {
					this.Monsters = dungeon.battle.GetAliveMonsters();
				} else {
					this.Monsters = new DataIndexSet(monster.index);
				}
			}

			public override void TakeEffect(FightCoordinator coord) {
				foreach (int monster in this.Monsters) {
					coord.KillMonster(monster);
				}
			}
		}
	}
}
