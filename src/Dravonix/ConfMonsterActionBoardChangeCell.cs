/*
 * Monster action that converts board cells. Prepare narrows the targets in three steps: it selects
 * cells by select_range around (row, col) and the trigger cell, keeps those matching
 * from_cell_type and from_cell_state (both default to any), then picks cell_count of them at
 * random. TakeEffect turns the remaining cells into to_cell_type with to_cell_state.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monsteractionboardchangecell")]
	public class ConfMonsterActionBoardChangeCell : ConfMonsterAction {
		public SkillEffectBoardSelectionRange select_range;
		public int row;
		public int col;

		[Range(1, 42)]
		public int cell_count;

		public CellType to_cell_type;
		public CellState to_cell_state;

		public CellType from_cell_type = CellType.CELL_TYPE_ANY;
		public CellState from_cell_state = CellState.CELL_STATE_ANY;

		public ConfMonsterActionBoardChangeCell() {
		}

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionBoardChangeCell effect;
			private readonly DataMonster monster;

			public Result(ConfMonsterActionBoardChangeCell effect, DataMonster monster)
				: base () {
				this.effect = effect;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);

				var pos = new DataCellPos(this.effect.row, this.effect.col);
				this.Cells = BoardUtil.GetBoardSelectionList(board, this.effect.select_range, pos, trigger);

				this.Cells = BoardUtil.FilterCellPosList(board, this.Cells, this.effect.from_cell_type, this.effect.from_cell_state);

				// A cell_count of zero or less skips the random pick and keeps every filtered
				// cell; with 10 matching cells and cell_count 4, RandomPickSome draws from those
				// 10.
				if (effect.cell_count > 0) {
					this.Cells = BoardUtil.RandomPickSome(random, Cells, effect.cell_count);
				}

				// An empty selection leaves the result with no effect.
				this.HasEffect = Cells.Any();
			}

			public override void TakeEffect(FightCoordinator coord) {
				coord.ChangeCells(this.Cells, this.effect.to_cell_type, this.effect.to_cell_state);
			}
		}
	}
}
