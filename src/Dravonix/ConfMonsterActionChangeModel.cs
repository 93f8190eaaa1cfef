/*
 * Monster action that swaps the acting monster's model for the prefab named in model. Prepare
 * records the monster as the source, and TakeEffect passes its index and the model string to the
 * coordinator. No other targets are set.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_change_model")]
	public	class ConfMonsterActionChangeModel : ConfMonsterAction {
		[Prefab]
		public string model;

		public ConfMonsterActionChangeModel() { }

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(monster, this);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionChangeModel conf;
			private readonly DataMonster monster;

			public Result(DataMonster monster, ConfMonsterActionChangeModel conf)
				: base () {
				this.monster = monster;
				this.conf = conf;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);
			}

			public override void TakeEffect(FightCoordinator coord) {
				// The model string is passed on as configured, with no lookup here.
				coord.ChangeMonsterModel(this.monster.index, this.conf.model);
			}
		}
	}
}
