/*
 * Finds drop-bottom cells in row 0 of each column, and looks up the escape visual effect for a
 * cell from a configured list matched by both type and state.
 */
using System.Collections.Generic;

namespace Dravonix
{
    public class BoardEscapeCells
    {
        public static DataCellPosSet GetEscapeCells(DataBoard board)
        {
            DataCellPosSet escape = new DataCellPosSet();
            // Only row 0 is scanned, one cell per column.
            for (int col = 0; col < board.ColCount; ++col)
            {
                if (IsBottomEscape(board.GetCell(0, col)))
                {
                    escape = escape.Add(0, col);
                }
            }
            return escape;
        }

        static bool IsBottomEscape(DataCell cell)
        {
            return cell.type == CellType.CELL_TYPE_DROP_BOTTOM;
        }

        public static int GetEscapeEffectId(DataCell cell)
        {
            return FindEffectId(Config.fightconst.escape_effect, cell);
        }

        /// <summary>
        /// The first entry in list order that accepts both the type and the state wins, so narrower
        /// entries must come before broader ones. A null list or no match gives 0.
        /// </summary>
        static int FindEffectId(List<ConfCellEffect> list, DataCell cell)
        {
            if (list != null)
            {
                foreach (var effect in list)
                {
                    if (cell.AcceptType(effect.type) && cell.AcceptState(effect.state))
                    {
                        return effect.effect_id;
                    }
                }
            }
            return 0;
        }
    }
}
