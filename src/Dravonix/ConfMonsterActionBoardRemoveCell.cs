/*
 * Monster action that removes random board cells. Prepare asks SkillUtil.FindRandomCellList for
 * cell_count cells that match from_cell_type and from_cell_state, which default to any type and
 * any state. TakeEffect removes the chosen cells with remove_style.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monsteractionboardremovecell")]
	public class ConfMonsterActionBoardRemoveCell : ConfMonsterAction {
		[Range(1, 42)]
		public int cell_count;

		public CellRemoveStyle remove_style;

		public CellType from_cell_type = CellType.CELL_TYPE_ANY;
		public CellState from_cell_state = CellState.CELL_STATE_ANY;

		public bool cause_effect = true;

		public ConfMonsterActionBoardRemoveCell() {
		}

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionBoardRemoveCell effect;
			private readonly DataMonster monster;

			public Result(ConfMonsterActionBoardRemoveCell effect, DataMonster monster)
				: base () {
				this.effect = effect;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);

				// The generator passed to Prepare drives the pick, so the chosen cells follow its
				// current state and advance it.
				this.Cells = SkillUtil.FindRandomCellList(random, board, this.effect.cell_count, this.effect.from_cell_type, this.effect.from_cell_state, null);

				// If no cell matches, HasEffect stays false.
				this.HasEffect = Cells.Any();
			}

			public override void TakeEffect(FightCoordinator coord) {
				coord.RemoveCellBySkill(this.Cells, this.effect.remove_style);
			}
		}
	}
}
