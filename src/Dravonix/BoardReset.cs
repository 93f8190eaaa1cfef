/*
 * Decides what survives a board reset. Cells whose type is listed in reset_board_keep_pos keep
 * their place. Other cells whose state or type has a configured cap are recorded in keepTypeState,
 * counted per type and per state, until a cap is reached. Every position not kept in place is
 * returned in remove, and IsClear reports whether any matchable cell remains.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dravonix
{
	public class BoardReset
	{
        public static void GetStableCellsOnReset(DataBoard board, out DataCellPosSet remove, List<DataCell> keepTypeState)
        {
            var keepPos = new DataCellPosSet();
            // Cleared so that the output describes only this board.
            keepTypeState.Clear();

            using (var typeCount = TempDictionary<CellType, int>.Alloc(CellTypeEqualityComparer.Instance))
            using (var stateCount = TempDictionary<CellState, int>.Alloc(CellStateEqualityComparer.Instance))
            {
                var keep_pos = Config.fightconst.reset_board_keep_pos;
                var keep_type_max = Config.fightconst.reset_board_keep_type_max;
                var keep_state_max = Config.fightconst.reset_board_keep_state_max;

                foreach (var pos in board)
                {
                    var cell = board.GetCell(pos);
                    // Keep-in-place is checked first, so those cells never count toward the type
                    // or state caps.
                    if (keep_pos.Contains(cell.type))
                    {
                        keepPos = keepPos.Add(pos);
                    }
                    else if (keep_state_max.ContainsKey(cell.state) || keep_type_max.ContainsKey(cell.type))
                    {
                        // Both counters are created before either cap is checked, because the cap
                        // checks and the increments below read both.
                        if (!typeCount.ContainsKey(cell.type)) typeCount[cell.type] = 0;
                        if (!stateCount.ContainsKey(cell.state)) stateCount[cell.state] = 0;

                        // A cap of 0 means no limit. With a type cap of 2, the third cell of that
                        // type is skipped. A cell must be under both its type cap and its state
                        // cap, and a skipped cell does not raise either count.
                        if (keep_type_max.ContainsKey(cell.type) && keep_type_max[cell.type] != 0 && typeCount[cell.type] >= keep_type_max[cell.type])
                        {
                            continue;
                        }
                        if (keep_state_max.ContainsKey(cell.state) && keep_state_max[cell.state] != 0 && stateCount[cell.state] >= keep_state_max[cell.state])
                        {
                            continue;
                        }
                        keepTypeState.Add(cell);
                        // Both counts rise even when only one of type or state has a cap.
                        typeCount[cell.type]++;
                        stateCount[cell.state]++;
                    }
                }
            }
            // Cells recorded in keepTypeState are still included in remove; only keep-in-place
            // positions are excluded.
            remove = board.All().Except(keepPos);
        }

        public static bool IsClear(DataBoard board)
	    {
			foreach (var pos in board)
			{
				// One matchable cell is enough to return false; a board with no matchable cells
				// returns true.
				if (board.GetCell(pos).AcceptType(CellType.CELL_TYPE_ANY_MATCHABLE))
				{
					return false;
				}
			}

			return true;
	    }
	}
}
