/*
 * Finds and weakens multi-life cells; only the locked state counts as multi-life. GetMultilife
 * filters a position set down to locked cells, GetWeakenCell turns a locked cell into a normal
 * one, and GetWeakenEffectId looks up a visual effect by state.
 */
namespace Dravonix
{
    /// <summary>
    /// 方块系统的帮助类
    /// </summary>
    public class BoardCellMultiLife
    {
        /// <summary>
        /// 从指定的点集中找出多血块
        /// </summary>
        public static DataCellPosSet GetMultilife(DataBoard board, DataCellPosSet cells)
        {
            var multilife = new DataCellPosSet();
            foreach (var pos in cells)
            {
                if (HasMultiLife(board.GetCell(pos))) multilife = multilife.Add(pos);
            }
            return multilife;
        }

        public static DataCell GetWeakenCell(DataCell cell)
        {
            if (cell.state == CellState.CELL_STATE_LOCKED)
            {
                // The type and position are kept and only the state drops from locked to normal.
                // Any other cell is returned unchanged, so weakening a cell that is not locked
                // does nothing.
                return new DataCell(cell.type, CellState.CELL_STATE_NORMAL, cell.row, cell.col);
            }
            else
            {
                return cell;
            }
        }

        public static int GetWeakenEffectId(DataCell cell)
        {
            int weaken_id;
            // A missing table or an unlisted state gives 0.
            if (Config.fightconst.weaken_effect != null && Config.fightconst.weaken_effect.TryGetValue(cell.state, out weaken_id))
            {
                return weaken_id;
            }
            return 0;
        }

        private static bool HasMultiLife(DataCell cell)
        {
            return cell.state == CellState.CELL_STATE_LOCKED;
        }
    }
}
