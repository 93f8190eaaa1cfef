/*
 * Builds the opening board from configuration and fills emptied cells during play. InitBoard
 * repeats _InitBoard until the board shows no removable group and needs no reset, giving up after
 * 1000 attempts. Each attempt lays out the configured matrix, or an all-random board, then puts
 * the fixed type and state counts on random open positions. The remaining open positions are
 * filled from cumulative initial weights. CreateNewCells draws drop cells through the
 * BoardDropProbability singleton and shuffles in any cells whose type and state are carried over.
 */
using System.Collections.Generic;

namespace Dravonix
{
    public class BoardFactory
    {
        /// <summary>
        /// Only these five colours can come from CreateRandomAttackCellType.
        /// </summary>
        private static readonly CellType[] AttackCellTypes = new[]
        {
            CellType.CELL_TYPE_RED,
            CellType.CELL_TYPE_GREEN,
            CellType.CELL_TYPE_BLUE,
            CellType.CELL_TYPE_YELLOW,
            CellType.CELL_TYPE_PURPLE,
        };

        public static bool InitBoard(IRandomGenerator rand, DataBoard board)
        {
            int count = 0;
            do
            {
                // A false result means a config error, such as a matrix size mismatch. Retrying
                // cannot help then, so the loop stops and the method logs and returns false.
                if(!_InitBoard(rand, board))
                {
                    break;
                }
                ++count;
                // A board is accepted only when no group is already removable and no reset is
                // needed. Otherwise a new layout is rolled.
                if(!BoardScanner.CheckBoardRemovable(board) && !BoardScanner.NeedReset(board))
                {
                    return true;
                }
            } while(count < 1000);
            LogMan.Error("Failed to init a stable and removable board");
            return false;
        }

        public static void CreateNewCells(IRandomGenerator random, DataBoard board, DataCellPosSet posList, ConfBoard conf,
            PlayerPropertyChangeMap weightChange, List<DataCell> keepTypeState)
        {
            // Begin builds the drop tables for this conf and weightChange, and the matching End
            // releases them after the cells are placed.
            BoardDropProbability.Instance.Begin(conf, weightChange);
            using(var newCells = TempList<DataCell>.Alloc())
            {
                // Example: 6 positions with 2 kept cells gives 4 random draws. The 2 kept cells
                // are then appended and all 6 are shuffled, so the kept cells land on random
                // positions. If there are more kept cells than positions, no draws happen and the
                // surplus left after the shuffle goes unused.
                int needGenCount = posList.Count - ((keepTypeState != null) ? keepTypeState.Count : 0);
                while(newCells.Count < needGenCount)
                {
                    newCells.Add(BoardDropProbability.Instance.Rand(random));
                }
                if(keepTypeState != null)
                {
                    newCells.AddRange(keepTypeState);
                    FightRandomUtils.Shuffle(random, newCells);
                }

                // Each position in posList takes the next cell from newCells in the order the set
                // enumerates.
                int i = 0;
                foreach(var pos in posList)
                {
                    board.SetCell(pos.Row, pos.Col, newCells[i].type, newCells[i].state);
                    ++i;
                }
            }
            BoardDropProbability.Instance.End();
        }

        public static CellType CreateRandomAttackCellType(IRandomGenerator random)
        {
            // Indexing the array with this result assumes the upper bound is exclusive.
            int index = random.RandomIntRange(0, AttackCellTypes.Length);
            return AttackCellTypes[index];
        }

        static bool _InitBoard(IRandomGenerator random, DataBoard board)
        {
            // Each attempt starts from a cleared board, so a retry does not build on the previous
            // layout.
            board.Clear();
            var anyTypeList = new List<DataCellPos>();
            var anyStateList = new List<DataCellPos>();

            // The matrix size must match row_count and col_count. Cells whose configured type or
            // state is ANY are queued for random filling, and all other values are kept as given.
            if(board.Conf.matrix != null)
            {
                if(board.Conf.matrix.Count != board.Conf.row_count)
                {
                    LogMan.Error("Incorrect board config: board.matrix's rowCount not equals to 'board.row_count'");
                    return false;
                }
                for(int ri = 0; ri < board.Conf.row_count; ++ri)
                {
                    var rowData = board.Conf.matrix[ri];
                    if(rowData.Count != board.Conf.col_count)
                    {
                        LogMan.Error("Incorrect board config: board.matrix's colCount not equals to 'board.col_count'");
                        return false;
                    }
                    for(int ci = 0; ci < board.Conf.col_count; ++ci)
                    {
                        var c = rowData[ci];
                        board.SetCell(ri, ci, c.type, c.state);
                        if(c.type == CellType.CELL_TYPE_ANY)
                        {
                            anyTypeList.Add(new DataCellPos(ri, ci));
                        }
                        if(c.state == CellState.CELL_STATE_ANY)
                        {
                            anyStateList.Add(new DataCellPos(ri, ci));
                        }
                    }
                }
            }
            else
            {
                // With no matrix, every cell's type and state is random.
                for(int ri = 0; ri < board.Conf.row_count; ++ri)
                {
                    for(int ci = 0; ci < board.Conf.col_count; ++ci)
                    {
                        anyTypeList.Add(new DataCellPos(ri, ci));
                        anyStateList.Add(new DataCellPos(ri, ci));
                    }
                }
            }

            foreach(var pair in board.Conf.fixed_type_count)
            {
                CellType type = pair.Key;
                int count = pair.Value;
                // A random open position is taken until the count is used up or no open positions
                // remain, so a count larger than the open positions is silently cut short. Each
                // filled position is removed, so later fixed types only see what is left.
                while(count > 0 && anyTypeList.Count > 0)
                {
                    int index = random.RandomIntRange(0, anyTypeList.Count);
                    DataCellPos pos = anyTypeList[index];
                    DataCell cell = board.GetCell(pos.Row, pos.Col);
                    if(cell.type == CellType.CELL_TYPE_ANY)
                    {
                        board.SetCell(pos.Row, pos.Col, type, cell.state);
                        --count;
                        anyTypeList.RemoveAt(index);
                    }
                }
            }

            foreach(var pair in board.Conf.fixed_state_count)
            {
                CellState state = pair.Key;
                int count = pair.Value;
                while(count > 0 && anyStateList.Count > 0)
                {
                    int index = random.RandomIntRange(0, anyStateList.Count);
                    DataCellPos pos = anyStateList[index];
                    DataCell cell = board.GetCell(pos.Row, pos.Col);
                    if(cell.state == CellState.CELL_STATE_ANY)
                    {
                        board.SetCell(pos.Row, pos.Col, cell.type, state);
                        --count;
                        anyStateList.RemoveAt(index);
                    }
                }
            }

            // Fixed counts are placed first, and only the positions still open are filled by
            // weight.
            SetCellTypeByWeight(random, board, anyTypeList);
            SetCellStateByWeight(random, board, anyStateList);
            return true;
        }

        static void SetCellTypeByWeight(IRandomGenerator rand, DataBoard board, List<DataCellPos> anyTypeList)
        {
            var weightList = new List<int>();
            var attrList = new List<CellType>();

            // Weights are stored as running totals. For example, RED 3 then BLUE 5 gives
            // weightList [3, 8] and totalWeight 8. The order follows the enumeration of
            // init_type_weight.
            int totalWeight = 0;
            foreach(var pair in board.Conf.init_type_weight)
            {
                var type = pair.Key;
                int weight = pair.Value;
                totalWeight += weight;
                weightList.Add(totalWeight);
                attrList.Add(type);
            }

            foreach(var pos in anyTypeList)
            {
                var newType = RandomCellAttribute(rand, totalWeight, weightList, attrList, CellType.CELL_TYPE_ANY);
                DataCell oldCell = board.GetCell(pos.Row, pos.Col);
                board.SetCell(pos.Row, pos.Col, newType, oldCell.state);
            }
        }

        static void SetCellStateByWeight(IRandomGenerator rand, DataBoard board, List<DataCellPos> anyStateList)
        {
            var weightList = new List<int>();
            var attrList = new List<CellState>();

            int totalWeight = 0;
            foreach(var pair in board.Conf.init_state_weight)
            {
                var state = pair.Key;
                int weight = pair.Value;
                totalWeight += weight;
                weightList.Add(totalWeight);
                attrList.Add(state);
            }

            foreach(var pos in anyStateList)
            {
                var newState = RandomCellAttribute(rand, totalWeight, weightList, attrList, CellState.CELL_STATE_ANY);
                DataCell oldCell = board.GetCell(pos.Row, pos.Col);
                board.SetCell(pos.Row, pos.Col, oldCell.type, newState);
            }
        }

        static T RandomCellAttribute<T>(IRandomGenerator rand, int totalWeight, List<int> weightList, List<T> attrList, T defaultValue)
        {
            T ret = defaultValue;
            // The roll falls in 1..totalWeight, and the first running total at or above it wins.
            // With [3, 8], a roll of 5 passes 3 and stops at 8, picking the second entry. If no
            // bound is reached, defaultValue is returned.
            int state = rand.RandomIntRange(1, totalWeight + 1);
            for(int w = 0; w < weightList.Count; ++w)
            {
                int weight = weightList[w];
                if(state <= weight)
                {
                    ret = attrList[w];
                    break;
                }
            }
            return ret;
        }
    }
}
