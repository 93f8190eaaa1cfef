/*
 * Monster action that removes a buff by id. Prepare records the acting monster as the source and
 * sets no targets, and TakeEffect passes only buff_id to the coordinator.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_remove_buff")]
	public	class ConfMonsterActionRemoveBuff : ConfMonsterAction {
		[RefID(dict = typeof(ConfBuff))]
		public int buff_id;

		public ConfMonsterActionRemoveBuff() { }

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionRemoveBuff conf;
			private readonly DataMonster monster;

			public Result(ConfMonsterActionRemoveBuff conf, DataMonster monster)
				: base () {
				this.conf = conf;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);
			}

			public override void TakeEffect(FightCoordinator coord) {
				// No monster index goes with this call, unlike the debuff removal, which names
				// each target.
				coord.RemoveBuff(this.conf.buff_id);
			}
		}
	}
}
