/*
 * Monster action that rewrites cells from a ConfEffectBoard layout. Prepare asks the referenced
 * layout to fill three index-aligned lists of position, cell type and cell state for the current
 * board. TakeEffect hands the same lists to the coordinator, so entry i of each list describes one
 * cell.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Dravonix {
	[Serializable]
	[XmlType("monsteractionboardsetcell")]
	public	class ConfMonsterActionBoardSetCell : ConfMonsterAction {

		[RefID(dict = typeof(ConfEffectBoard))]
		public int effect_board_id;

		public ConfMonsterActionBoardSetCell() {
		}

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionBoardSetCell effect;
			private readonly DataMonster monster;
			private readonly List<DataCellPos> posList = new List<DataCellPos>(42);
			private readonly List<CellType> typeList = new List<CellType>(42);
			private readonly List<CellState> statList = new List<CellState>(42);

			public Result(ConfMonsterActionBoardSetCell effect, DataMonster monster)
				: base () {
				this.effect = effect;
				this.monster = monster;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.SourceMonsters = new DataIndexSet(this.monster.index);

				ConfEffectBoard subConf = Config.Get<ConfEffectBoard>(this.effect.effect_board_id);
				// The lists are filled in place on this Result's fields, so TakeEffect must run on
				// the same Result instance that ran Prepare.
				subConf.GetChangeListOfSetCells(posList, typeList, statList, board);

				// The target set is built from the positions alone. It decides HasEffect, which is
				// false when the layout yields no change.
				this.Cells = DataCellPosSet.Union(this.posList);

				this.HasEffect = Cells.Any();
			}

			public override void TakeEffect(FightCoordinator coord) {
				coord.ChangeCells(this.posList, this.typeList, this.statList);
			}
		}
	}
}
