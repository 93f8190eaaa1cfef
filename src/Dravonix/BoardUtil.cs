/*
 * Reads and narrows cell-position sets for board effects. Each Add or Except result is stored back
 * into its variable, and nothing here writes to the board, which is read only through GetCell or a
 * supplied lookup. The selection methods repeat BoardRangeUtil's shapes and clamps and add a
 * trigger-cell range, so a shape change belongs in both places. Random thinning draws through the
 * caller's IRandomGenerator.
 */
using System;
using System.Linq;

namespace Dravonix
{
    public static class BoardUtil
    {
        /// <summary>
        /// Down lowers the row index and up raises it. Any other direction leaves both coordinates
        /// at -1 before the IsValid check. When that check fails, isValid is false and
        /// DataCellPos.Invalid is returned.
        /// </summary>
        public static DataCellPos GetAdjacentCellPos(DataBoard board, DataCellPos posFrom, MoveDirection direction, out bool isValid)
        {
            var destRow = -1;
            var destCol = -1;
            switch (direction)
            {
                case MoveDirection.MOVE_LEFT:   destRow = posFrom.Row;      destCol = posFrom.Col - 1;  break;
                case MoveDirection.MOVE_RIGHT:  destRow = posFrom.Row;      destCol = posFrom.Col + 1;  break;
                case MoveDirection.MOVE_DOWN:   destCol = posFrom.Col;      destRow = posFrom.Row - 1;  break;
                case MoveDirection.MOVE_UP:     destCol = posFrom.Col;      destRow = posFrom.Row + 1;  break;
            }

            var destPos = new DataCellPos(destRow, destCol);
            if (destPos.IsValid)
            {
                isValid = true;
                return destPos;
            }
            isValid = false;
            return DataCellPos.Invalid;
        }

        /// <summary>
        /// The foreach expression is evaluated once, so later assignments to posList do not change
        /// which positions the loop visits. Each position whose cell fails Accept is dropped with
        /// Except, and the narrowed set is returned.
        /// </summary>
        public static DataCellPosSet FilterCellPosList(DataBoard board, DataCellPosSet posList, CellType cellType, CellState cellState)
        {
            foreach (var pos in posList)
            {
                var cell = board.GetCell(pos.Row, pos.Col);
                if (!cell.Accept(cellType, cellState))
                {
                    posList = posList.Except(pos);
                }
            }
            return posList;
        }
        
        /// <summary>
        /// Removes one randomly chosen position per pass until cellCount remain. If cellCount
        /// already meets or exceeds the set's size, the set comes back unchanged, and zero or less
        /// gives Empty.
        /// </summary>
        public static DataCellPosSet RandomPickSome(IRandomGenerator random, DataCellPosSet cellList, int cellCount)
        {
            if (cellCount <= 0) return DataCellPosSet.Empty;
			while (cellCount < cellList.Count)
			{
                // Picks the position to drop by reservoir sampling. RandomIntRange's upper bound
                // is exclusive, as the FightRandomUtils comment states, so the k-th position
                // visited replaces winner with chance 1/k and each position is equally likely to
                // end as winner. The first position always wins its draw, since 0..0 holds only
                // zero. For 5 positions and cellCount 3 there are two passes.
                var n = 1;
				var winner = DataCellPos.Invalid;
				foreach(var pos in cellList)
				{
					if (random.RandomIntRange(0, n) == 0)
					{
						winner = pos;
					}
					n++;
				}
                cellList = cellList.Except(winner);
			}
            return cellList;
        }
        
        /// <summary>
        /// Same lookup wrapping as BoardRangeUtil; trigger is read only for the trigger-cell range.
        /// </summary>
        public static DataCellPosSet GetBoardSelectionList(DataBoard board, SkillEffectBoardSelectionRange range, DataCellPos pos, DataCell trigger)
        {
            return GetBoardSelectionList(p => board.GetCell(p), range, pos, trigger);
        }

        public static DataCellPosSet GetBoardSelectionList(Func<DataCellPos, DataCell> board, SkillEffectBoardSelectionRange range, DataCellPos pos, DataCell trigger)
        {
            switch (range)
            {
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_ROW:
                    return GetRowPosList(pos.Row);
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_COLUMN:
                    return GetColPosList(pos.Col);
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_CELL:
                    return new DataCellPosSet(pos);
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_SAME_COLOR:
                    // The anchor's own type is the reference, so the anchor is in the result
                    // whenever All contains it.
                    var cell = board(pos);
                    var pool = new DataCellPosSet();
                    foreach (var p in DataCellPosSet.All)
                    {
                        var c = board(p);
                        if (c.type == cell.type)
                        {
                            pool = pool.Add(p.Row, p.Col);
                        }
                    }
                    return pool;
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_4x2:
                    return Get4X2PosList(pos.Row, pos.Col);
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_3X3:
                    return Get3X3PosList(pos.Row, pos.Col);
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_CROSS:
                    return GetCrossPosList(pos.Row, pos.Col);
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_H_5:
                    return GetH5PosList(pos.Row, pos.Col);
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_CROSS_5:
                    return GetCross5PosList(pos.Row, pos.Col);
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_ALL:
                    return DataCellPosSet.All;
                // Selects the position held by the trigger cell and ignores pos.
                case SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_TRIGGER_CELL:
                    return new DataCellPosSet(trigger.Pos);
                default:
                    return default(DataCellPosSet);
            }
        }

        private static DataCellPosSet GetRowPosList(int row)
        {
            var ret = new DataCellPosSet();
            for(var c = 0; c < DataCellPos.ColCount; ++c)
            {
                ret = ret.Add(row, c);
            }
            return ret;
        }
        
        private static DataCellPosSet GetColPosList(int col)
        {
            var ret = new DataCellPosSet();
            for (var r = 0; r < DataCellPos.RowCount; ++r)
            {
                ret = ret.Add(r, col);
            }
            return ret;
        }
        
        private static DataCellPosSet GetCrossPosList(int row, int col)
        {
            var ret = DataCellPosSet.Empty;
            for (var i = 0; i < DataCellPos.ColCount; ++i)
            {
                ret = ret.Add(row, i);
            }
            // The i != row test stops the crossing cell being added twice.
            for (var i = 0; i < DataCellPos.RowCount; ++i)
            {
                if (i != row)
                {
                    ret = ret.Add(i, col);
                }
            }
            return ret;
        }

        /// <summary>
        /// Columns col-1 to col+2 and rows row-1 to row. At row 3, col 2 that is 8 cells; at row 0,
        /// col 5 the clamps leave 3.
        /// </summary>
        private static DataCellPosSet Get4X2PosList(int row, int col)
        {
            var ret = DataCellPosSet.Empty;
            var left = IntUtil.Clamp(col - 1, 0, 6);
            var right = IntUtil.Clamp(col + 2, 0, 6);
            var bottom = IntUtil.Clamp(row, 0, 5);
            var top = IntUtil.Clamp(row - 1, 0, 5);
            for (var r = top; r <= bottom; ++r)
            {
                for (var c = left; c <= right; ++c)
                {
                    ret = ret.Add(r, c);
                }
            }
            return ret;
        }

        /// <summary>
        /// Radius-one square clamped to columns 0..6 and rows 0..5.
        /// </summary>
        private static DataCellPosSet Get3X3PosList(int row, int col)
        {
            var ret = DataCellPosSet.Empty;
            var left = IntUtil.Clamp(col - 1, 0, 6);
            var right = IntUtil.Clamp(col + 1, 0, 6);
            var bottom = IntUtil.Clamp(row + 1, 0, 5);
            var top = IntUtil.Clamp(row - 1, 0, 5);
            for (var r = top; r <= bottom; ++r)
            {
                for (var c = left; c <= right; ++c)
                {
                    ret = ret.Add(r, c);
                }
            }
            return ret;
        }

        /// <summary>
        /// Anchor row only, from col-2 to col+2 after clamping: col 1 gives columns 0..3.
        /// </summary>
        private static DataCellPosSet GetH5PosList(int row, int col)
        {
            var ret = DataCellPosSet.Empty;
            var xmin = IntUtil.Clamp(col - 2, 0, 6);
            var xmax = IntUtil.Clamp(col + 2, 0, 6);
            for (var i = xmin; i <= xmax; ++i)
            {
                ret = ret.Add(row, i);
            }
            return ret;
        }

        /// <summary>
        /// Row arm and column arm of length two. The column loop skips the anchor row so the center
        /// is added once.
        /// </summary>
        private static DataCellPosSet GetCross5PosList(int row, int col)
        {
            var ret = DataCellPosSet.Empty;
            var xmin = IntUtil.Clamp(col - 2, 0, 6);
            var xmax = IntUtil.Clamp(col + 2, 0, 6);
            var ymin = IntUtil.Clamp(row - 2, 0, 5);
            var ymax = IntUtil.Clamp(row + 2, 0, 5);
            for (var i = xmin; i <= xmax; ++i)
            {
                ret = ret.Add(row, i);
            }
            for (var i = ymin; i <= ymax; ++i)
            {
                if (i != row)
                {
                    ret = ret.Add(i, col);
                }
            }
            return ret;
        }
    }
}
