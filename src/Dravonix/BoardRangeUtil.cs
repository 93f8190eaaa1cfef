/*
 * Turns a skill's selection range and an anchor position into the set of board cells it covers.
 * Both public overloads end in the function-based one, which dispatches on the range to private
 * shape builders. Only the same-color case reads cells, through the lookup function. Shapes near
 * an edge are clamped to columns 0..6 and rows 0..5, so they shrink instead of reaching past those
 * limits. The builders keep no state, and each stores back every Add result.
 */
using System;
using System.Linq;

namespace Dravonix
{
    public static class BoardRangeUtil
    {
        /// <summary>
        /// Wraps board.GetCell in a lambda so the selection logic below needs nothing but a
        /// position-to-cell lookup.
        /// </summary>
        public static DataCellPosSet GetBoardSelectionList(DataBoard board, SkillEffectBoardSelectionRange range, DataCellPos pos)
        {
            return GetBoardSelectionList(p => board.GetCell(p), range, pos);
        }

        public static DataCellPosSet GetBoardSelectionList(Func<DataCellPos, DataCell> board, SkillEffectBoardSelectionRange range, DataCellPos pos)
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
                    // The anchor's own cell type is the reference, so the anchor is in the result
                    // whenever it is one of the positions in All.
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
                // Ranges with no case here, such as SKILL_BOARD_SELECT_TRIGGER_CELL, which
                // BoardUtil handles, give default(DataCellPosSet).
                default:
                    return default(DataCellPosSet);
            }
        }

        /// <summary>
        /// The row index is used as given; columns run from 0 to ColCount - 1.
        /// </summary>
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
            // Skipping i == row keeps the crossing cell, already added with the row, from being
            // added a second time.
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
        /// Covers columns col-1 to col+2 and rows row-1 to row. For row 3, col 2 that is rows 2..3
        /// by columns 1..4, 8 cells. At row 0, col 5 the clamps give top 0 and right 6, leaving row
        /// 0, columns 4..6: 3 cells.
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
        /// Square of radius one around the anchor; at corner (0,0) the clamps leave rows 0..1 by
        /// columns 0..1, 4 cells.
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
        /// Up to five cells on the anchor's row, two on each side, cut short by the column clamp.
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
        /// Plus sign with arms of length two. At row 0, col 0 the row part is (0,0),(0,1),(0,2) and
        /// the column part adds (1,0),(2,0), skipping the anchor row as the full cross does: 5
        /// cells.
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
