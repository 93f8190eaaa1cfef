/*
 * Monster action with no board or monster change. Prepare only records the acting monster as the
 * source and TakeEffect is empty, so only the inherited fields such as the tip and the visual
 * effect carry data.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_wait")]
	public	class ConfMonsterActionWait : ConfMonsterAction {
		public ConfMonsterActionWait() { }

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly DataMonster monster;

			public Result(DataMonster monster)
				: base () {
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);
			}

			public override void TakeEffect(FightCoordinator coord) {
			}
		}
	}
}
