/*
 * Monster action that adds a buff. Cast wraps the config and the acting monster in a Result.
 * Prepare records only that monster as the source, and TakeEffect passes buff_id and life to the
 * coordinator. Prepare must run before the source set is filled.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_add_buff")]
	public	class ConfMonsterActionAddBuff : ConfMonsterAction {
		[RefID(dict = typeof(ConfBuff))]
		public int buff_id;

		[Min(1)]
		public int life;

		public ConfMonsterActionAddBuff() { }

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionAddBuff conf;
			private readonly DataMonster monster;

			public Result(ConfMonsterActionAddBuff conf, DataMonster monster)
				: base () {
				this.conf = conf;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);
			}

			public override void TakeEffect(FightCoordinator coord) {
				// No monster index is passed with the call, and no target set is filled in
				// Prepare.
				coord.AddBuff(this.conf.buff_id, this.conf.life);
			}
		}
	}
}
