/*
 * Finds straight runs of three or more matching cells on a match-three grid, and builds moves and
 * removal effects from them. In BoardScanner, ScanMatchable walks one row or column and reports
 * each run through a callback. FindRemoveableTuples drives it over ranges of rows and columns.
 * Each public query (removability, joined tuples, swap legality, hint search, reset need) is a
 * different callback or range over that one walk. Swap tests scan an OverrideBoard that holds the
 * two exchanged types rather than changing the board. GetStyleRemove turns the found runs into
 * join and cross effects, and CalculateStyleRemovePos must run after it to place them.
 */
namespace Dravonix
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Static helpers with no fields of their own; each call builds its own OverrideBoard and
    /// pooled lists.
    /// </summary>
    public class BoardScanner
    {
        /// <summary>
        /// Upper bound on how many candidate swaps FindBestMove scores; it is compared with an int
        /// counter, so candidates 1 through 20 are considered.
        /// </summary>
        private const float MAX_SCAN_REMOVE_TUPLES = 20f;

        /// <summary>
        /// Returns true as soon as any row or column holds a run of three or more. The callback
        /// records the hit and returns false, so the scan stops at the first run instead of
        /// visiting the whole board.
        /// </summary>
        public static bool CheckBoardRemovable(DataBoard board)
        {
            bool removable = false;
            OverrideBoard ob = new OverrideBoard {
                board = board,
                row1 = -1,
                col1 = -1,
                row2 = -1,
                col2 = -1
            };
            // Rows 0 to RowCount-1 are scanned first, then columns 0 to ColCount-1.
            FindRemoveableTuples(ref ob, new FindRemoveableTuplesCallback((bool isRowMajor, int major, int minorMin, int minorMax) => {
                removable = true;
                return false;
            }), 0, board.RowCount, 0, board.ColCount);
            return removable;
        }

        /// <summary>
        /// Collects every run on the board as it stands; a cell lying in both a horizontal and a
        /// vertical run appears in two sets.
        /// </summary>
        public static void GetAllJoinedTuple(DataBoard board, List<DataCellPosSet> oJoin)
        {
            OverrideBoard ob = new OverrideBoard {
                board = board,
                row1 = -1,
                col1 = -1,
                row2 = -1,
                col2 = -1
            };
            GetAllJoinedTuple(board, ref ob, oJoin);
        }

        /// <summary>
        /// Scans through a caller-supplied OverrideBoard, so FindBestMove can score a swap without
        /// touching the board. The output list is cleared first, so it holds only this call's runs.
        /// </summary>
        public static void GetAllJoinedTuple(DataBoard board, ref OverrideBoard ob, List<DataCellPosSet> oJoin)
        {
            oJoin.Clear();
            // The callback returns true so the scan continues and every run is collected.
            FindRemoveableTuples(ref ob, new FindRemoveableTuplesCallback((bool isRowMajor, int major, int minorMin, int minorMax) => {
                DataCellPosSet empty = DataCellPosSet.Empty;
                // For a row run, major is the row and minorMin to minorMax-1 are columns; for a
                // column run the roles flip. Example: a row run (true, 2, 1, 4) yields cells
                // (2,1), (2,2) and (2,3).
                if (isRowMajor)
                {
                    for (int i = minorMin; i < minorMax; i++)
                    {
                        empty = empty.Add(major, i);
                    }
                }
                else
                {
                    for (int i = minorMin; i < minorMax; i++)
                    {
                        empty = empty.Add(i, major);
                    }
                }
                oJoin.Add(empty);
                return true;
            }), 0, board.RowCount, 0, board.ColCount);
        }

        /// <summary>
        /// Classifies a proposed swap. The tests run in this order: position validity, bomb pair,
        /// adjacency, fixed cells, and then whether the exchange creates a run.
        /// </summary>
        public static BoardSwapState CheckSwapable(DataBoard board, int row1, int col1, int row2, int col2)
        {
            DataCellPos pos1 = new DataCellPos(row1, col1);
            if (!pos1.IsValid || !new DataCellPos(row2, col2).IsValid)
            {
                return BoardSwapState.InvalidMove;
            }
            DataCell cell1 = board.GetCell(row1, col1);
            DataCell cell2 = board.GetCell(row2, col2);
            // A bomb paired with an acceptable partner is approved before the adjacency test, so
            // such a pair counts as swapable at any distance.
            if (BoardCellBombAny.IsSwapableBombAnyPair(cell1, cell2))
            {
                return BoardSwapState.Swapable;
            }
            int rowDistance = Math.Abs(cell1.row - cell2.row);
            int colDistance = Math.Abs(cell1.col - cell2.col);
            // Accepts only a single orthogonal step, that is distances (1,0) or (0,1). A diagonal
            // (1,1) or same-cell (0,0) pair returns InvalidMove.
            if (((rowDistance != 1) || (colDistance != 0)) && ((rowDistance != 0) || (colDistance != 1)))
            {
                return BoardSwapState.InvalidMove;
            }
            // The left cell is checked first, so when both cells are fixed the result is FixLeft.
            if (cell1.IsFixed())
            {
                return BoardSwapState.FixLeft;
            }
            if (cell2.IsFixed())
            {
                return BoardSwapState.FixRight;
            }
            // The types are crossed: position 1 is given cell 2's type and position 2 gets cell
            // 1's type. This lets the scan see the board after the swap without modifying it.
            OverrideBoard ob = new OverrideBoard {
                board = board,
                row1 = row1,
                col1 = col1,
                row2 = row2,
                col2 = col2,
                type1 = board.GetCell(row2, col2).type,
                type2 = board.GetCell(row1, col1).type
            };
            // Only lines through the two cells can gain a run, so only those are scanned. Swapping
            // (2,3) with (2,4) scans row 2 (range 2 to 3) and columns 3 and 4 (range 3 to 5).
            // Columns are skipped when a row run has already been found.
            bool removable = CheckBoardRowsRemovable(ref ob, Math.Min(row1, row2), Math.Max(row1, row2) + 1);
            removable = removable || CheckBoardColsRemovable(ref ob, Math.Min(col1, col2), Math.Max(col1, col2) + 1);
            if (removable)
            {
                return BoardSwapState.Swapable;
            }
            return BoardSwapState.NotSwapable;
        }

        /// <summary>
        /// True when no adjacent pair on the board passes CheckSwapable, so no move is left.
        /// </summary>
        public static bool NeedReset(DataBoard board)
        {
            // The pooled list is released by the using block, including on the return inside it.
            using (TempList<PositionPair> swapable = TempList<PositionPair>.Alloc())
            {
                GetAllSwapablePlace(board, swapable);
                return swapable.Count == 0;
            }
        }

        /// <summary>
        /// Picks a hint move by scoring candidate swaps. It returns false only when no swapable
        /// pair exists, and in that case every out value is zero.
        /// </summary>
        public static bool FindBestMove(DataBoard board, out int row1, out int col1, out int row2, out int col2)
        {
            bool found = false;
            OverrideBoard ob = new OverrideBoard {
                board = board
            };
            // Counts scored candidates; its value selects which of the three phases below applies.
            int scanned = 0;
            float bestScore = 0f;
            int bestRow1 = 0;
            int bestRow2 = 0;
            int bestCol1 = 0;
            int bestCol2 = 0;
            using (TempList<DataCellPosSet> oJoin = TempList<DataCellPosSet>.Alloc())
            {
                using (TempList<PositionPair> swapable = TempList<PositionPair>.Alloc())
                {
                    GetAllSwapablePlace(board, swapable);
                    for (int i = 0; i < swapable.Count; i++)
                    {
                        PositionPair pair = swapable[i];
                        // Any candidate makes the result true, whether or not it is scored.
                        found = true;
                        ob.row1 = pair.row1;
                        ob.col1 = pair.col1;
                        ob.row2 = pair.row2;
                        ob.col2 = pair.col2;
                        // Types are crossed as in CheckSwapable, so the scan sees the board after
                        // this swap.
                        ob.type1 = board.GetCell(pair.row2, pair.col2).type;
                        ob.type2 = board.GetCell(pair.row1, pair.col1).type;
                        // A swap involving a bomb cell is taken at once and ends the search.
                        if ((ob.type1 == CellType.CELL_TYPE_BOMB_ANY) || (ob.type2 == CellType.CELL_TYPE_BOMB_ANY))
                        {
                            bestRow1 = pair.row1;
                            bestRow2 = pair.row2;
                            bestCol1 = pair.col1;
                            bestCol2 = pair.col2;
                            break;
                        }
                        // Collects every run on the swapped board, including runs elsewhere that
                        // already existed before the swap.
                        GetAllJoinedTuple(board, ref ob, oJoin);
                        int score = 0;
                        // Scoring: 3 cells give 1, 4 cells give 3, and 5 or more give 9 plus one
                        // per cell beyond five. A swap making a run of 4 and a run of 3 scores 4;
                        // a run of 6 scores 10.
                        for (int j = 0; j < oJoin.Count; j++)
                        {
                            DataCellPosSet set = oJoin[j];
                            if (set.Count == 3)
                            {
                                score++;
                            }
                            if (set.Count == 4)
                            {
                                score += 3;
                            }
                            if (set.Count >= 5)
                            {
                                score += 9 + (set.Count - 5);
                            }
                        }
                        scanned++;
                        // scanned is an integer, so this branch covers candidates 1 through 7.
                        // Here the best score wins, and >= lets a later candidate with an equal
                        // score replace an earlier one. Since bestScore starts at 0, the first
                        // candidate is always taken.
                        if (scanned <= 7.3575892f)
                        {
                            if (score >= bestScore)
                            {
                                bestRow1 = pair.row1;
                                bestRow2 = pair.row2;
                                bestCol1 = pair.col1;
                                bestCol2 = pair.col2;
                                bestScore = score;
                            }
                        }
                        else if (scanned <= MAX_SCAN_REMOVE_TUPLES)
                        {
                            // For candidates 8 through 20, the search ends at the first one
                            // scoring at least the best so far, without comparing the rest.
                            if (score >= bestScore)
                            {
                                bestRow1 = pair.row1;
                                bestRow2 = pair.row2;
                                bestCol1 = pair.col1;
                                bestCol2 = pair.col2;
                                break;
                            }
                        }
                        else
                        {
                            // After 20 candidates the search stops and keeps what it has.
                            break;
                        }
                    }
                }
            }
            row1 = bestRow1;
            row2 = bestRow2;
            col1 = bestCol1;
            col2 = bestCol2;
            return found;
        }

        /// <summary>
        /// Lists every adjacent pair that CheckSwapable accepts: first all vertical pairs row by
        /// row, then all horizontal pairs. This order decides which candidates fall inside
        /// FindBestMove's limits.
        /// </summary>
        private static void GetAllSwapablePlace(DataBoard board, List<PositionPair> swapable)
        {
            swapable.Clear();
            for (int i = 0; i < (board.RowCount - 1); i++)
            {
                for (int j = 0; j < board.ColCount; j++)
                {
                    int nextRow = i + 1;
                    DataCell cell = board.GetCell(i, j);
                    DataCell below = board.GetCell(nextRow, j);
                    // Fixed cells are skipped here so that CheckSwapable and its scan are not run
                    // for them.
                    if (!cell.IsFixed() && (!below.IsFixed() && (CheckSwapable(board, i, j, nextRow, j) == BoardSwapState.Swapable)))
                    {
                        swapable.Add(new PositionPair { 
                            row1 = i,
                            row2 = nextRow,
                            col1 = j,
                            col2 = j
                        });
                    }
                }
            }
            for (int k = 0; k < board.RowCount; k++)
            {
                for (int m = 0; m < (board.ColCount - 1); m++)
                {
                    int nextCol = m + 1;
                    DataCell cell = board.GetCell(k, m);
                    DataCell right = board.GetCell(k, nextCol);
                    if (!cell.IsFixed() && (!right.IsFixed() && (CheckSwapable(board, k, m, k, nextCol) == BoardSwapState.Swapable)))
                    {
                        swapable.Add(new PositionPair { 
                            row1 = k,
                            col1 = m,
                            row2 = k,
                            col2 = nextCol
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any of rows min to max-1 holds a run; the column range 0 to 0 is empty,
        /// so no columns are scanned. The callback returns false to stop at the first run, which
        /// makes FindRemoveableTuples return false, and that result is negated.
        /// </summary>
        private static bool CheckBoardRowsRemovable(ref OverrideBoard board, int min, int max) => 
            !FindRemoveableTuples(ref board, (isRowMajor, major, minorMin, minorMax) => false, min, max, 0, 0);

        /// <summary>
        /// Column counterpart: the row range is empty and columns min to max-1 are scanned.
        /// </summary>
        private static bool CheckBoardColsRemovable(ref OverrideBoard board, int min, int max) => 
            !FindRemoveableTuples(ref board, (isRowMajor, major, minorMin, minorMax) => false, 0, 0, min, max);

        /// <summary>
        /// Scans rows minRow to maxRow-1, then columns minCol to maxCol-1. Returns false as soon as
        /// a callback asks to stop, and true when every line was scanned.
        /// </summary>
        private static bool FindRemoveableTuples(ref OverrideBoard board, FindRemoveableTuplesCallback callback, int minRow, int maxRow, int minCol, int maxCol)
        {
            for (int i = minRow; i < maxRow; i++)
            {
                if (!ScanMatchable(ref board, true, i, callback))
                {
                    return false;
                }
            }
            for (int j = minCol; j < maxCol; j++)
            {
                if (!ScanMatchable(ref board, false, j, callback))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks one row (useRowOrCol true) or one column and reports each run of three or more as
        /// (line, start, exclusive end). runStart to runEnd marks the open run, where runEnd is one
        /// past its last real colored cell. When runEnd equals runStart, no run is open. Returns
        /// false when the callback asks to stop.
        /// </summary>
        private static bool ScanMatchable(ref OverrideBoard ob, bool useRowOrCol, int rowOrCol, FindRemoveableTuplesCallback callback)
        {
            int length = useRowOrCol ? ob.ColCount : ob.RowCount;
            CellType runType = CellType.CELL_TYPE_NULL;
            int runStart = 0;
            int runEnd = 0;
            // The loop goes one past the end; the extra step reads CELL_TYPE_NULL, which falls to
            // the default case and flushes the final run.
            for (int i = 0; i <= length; i++)
            {
                CellType type;
                if (i < length)
                {
                    type = useRowOrCol ? ob.GetCellType(rowOrCol, i) : ob.GetCellType(i, rowOrCol);
                }
                else
                {
                    type = CellType.CELL_TYPE_NULL;
                }
                switch (type)
                {
                    case CellType.CELL_TYPE_RED:
                    case CellType.CELL_TYPE_GREEN:
                    case CellType.CELL_TYPE_BLUE:
                    case CellType.CELL_TYPE_YELLOW:
                    case CellType.CELL_TYPE_PURPLE:
                        // Fresh start exactly at i: open a run of this color.
                        if ((runStart == i) && (runEnd == i))
                        {
                            runType = type;
                            runEnd = i + 1;
                        }
                        else if (runEnd > runStart)
                        {
                            // A matching color extends the run. A different color closes it,
                            // counted from runStart to i, so any wildcard cells after the last
                            // matching color are included in its length.
                            if (type == runType)
                            {
                                runEnd = i + 1;
                            }
                            else
                            {
                                int runLength = i - runStart;
                                if ((runLength > 2) && !callback.Invoke(useRowOrCol, rowOrCol, runStart, i))
                                {
                                    return false;
                                }
                                // The new run starts at runEnd rather than at i, so wildcards that
                                // followed the old run's last colored cell also count toward the
                                // new run and can be shared by both.
                                runStart = runEnd;
                                runType = type;
                                runEnd = i + 1;
                            }
                        }
                        else if (runEnd == runStart)
                        {
                            // No run is open but runStart may lie behind i, where leading
                            // wildcards sit; keeping runStart joins them to this run. For W W R at
                            // the end of a line, the run 0 to 3 is reported.
                            runType = type;
                            runEnd = i + 1;
                        }
                        else
                        {
                            LogMan.Error("Unexpected state", new object[0]);
                        }
                        break;

                    // A wildcard never moves runEnd. If the open run's type has no bit in common
                    // with CELL_TYPE_ANY_ATTACK, the run closes at i and runStart moves to runEnd.
                    // Otherwise the run stays open, and the wildcard counts toward its length when
                    // it closes. With no run open, the wildcard changes nothing and becomes a
                    // leading cell of the next run.
                    case CellType.CELL_TYPE_MACTH_ANY_ATTACK:
                        if (runEnd > runStart)
                        {
                            if ((runType & CellType.CELL_TYPE_ANY_ATTACK) == 0)
                            {
                                int runLength = i - runStart;
                                if ((runLength > 2) && !callback.Invoke(useRowOrCol, rowOrCol, runStart, i))
                                {
                                    return false;
                                }
                                runStart = runEnd;
                            }
                        }
                        else if (runEnd != runStart)
                        {
                            if ((runStart != i) || (runEnd != i))
                            {
                                LogMan.Error("Unexpected state", new object[0]);
                            }
                        }
                        break;

                    // Life cells match only each other. A life cell directly after a life run
                    // extends it; otherwise the open run is closed and a new life run starts
                    // exactly at i, so earlier wildcards are not joined to it.
                    case CellType.CELL_TYPE_LIFE:
                        if ((runStart < i) && (runEnd == i) && (runType == CellType.CELL_TYPE_LIFE))
                        {
                            runEnd = i + 1;
                        }
                        else
                        {
                            int runLength = i - runStart;
                            if ((runLength > 2) && !callback.Invoke(useRowOrCol, rowOrCol, runStart, i))
                            {
                                return false;
                            }
                            runStart = i;
                            runEnd = i + 1;
                            runType = CellType.CELL_TYPE_LIFE;
                        }
                        break;

                    // Any other type, including the end sentinel, closes the open run and moves
                    // both markers past i, so this cell joins neither side.
                    default:
                    {
                        int runLength = i - runStart;
                        if ((runLength > 2) && !callback.Invoke(useRowOrCol, rowOrCol, runStart, i))
                        {
                            return false;
                        }
                        runStart = i + 1;
                        runEnd = i + 1;
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Turns runs into effect removals: runs of 5 or more become JOIN5, runs of 4 become JOIN4,
        /// and a 3-run crossing another run becomes a CROSS of both. Larger shapes are handled
        /// first, and each entry must add at least one cell not already claimed, so overlapping
        /// runs do not give duplicate effects. A 3-run with no crossing run yields nothing.
        /// </summary>
        public static void GetStyleRemove(DataBoard board, List<DataCellPosSet> removeTuples, List<BoardStyleRemove> outStyleRemove)
        {
            outStyleRemove.Clear();
            // Per-cell maps from position to tuple index, one per orientation, where -1 means no
            // tuple. When two tuples of the same orientation share a cell, the later index wins.
            TupleRemoveIndexMap verticalMap = TupleRemoveIndexMap.Alloc(board);
            TupleRemoveIndexMap horizontalMap = TupleRemoveIndexMap.Alloc(board);
            TempList<RemoveTupleInfo> infos = TempList<RemoveTupleInfo>.Alloc();
            TempList<int> join5 = TempList<int>.Alloc();
            TempList<int> join4 = TempList<int>.Alloc();
            TempList<int> join3 = TempList<int>.Alloc();
            for (int i = 0; i < removeTuples.Count; i++)
            {
                DataCellPosSet set = removeTuples[i];
                CellType tupleColor = GetTupleColor(board, set);
                bool isHorizontal = IsHorizontalRemove(set);
                int count = set.Count;
                if (isHorizontal)
                {
                    horizontalMap.Set(set, i);
                }
                else
                {
                    verticalMap.Set(set, i);
                }
                // infos is filled in step with removeTuples, so the same index reaches both.
                infos.Add(new RemoveTupleInfo(isHorizontal, tupleColor));
                if (count >= 5)
                {
                    join5.Add(i);
                    continue;
                }
                if (count == 4)
                {
                    join4.Add(i);
                    continue;
                }
                join3.Add(i);
            }
            DataCellPosSet used = DataCellPosSet.Empty;
            foreach (int index in join5)
            {
                DataCellPosSet tuple = removeTuples[index];
                RemoveTupleInfo info = infos[index];
                // Skipped when every cell is already claimed by an earlier entry.
                if (tuple.Except(used) != DataCellPosSet.Empty)
                {
                    used = used.Union(tuple);
                    outStyleRemove.Add(new BoardStyleRemove(StyleJoinType.STYLE_JOIN5, tuple, info.color, DataCellPos.Invalid));
                }
            }
            foreach (int index in join4)
            {
                DataCellPosSet tuple = removeTuples[index];
                RemoveTupleInfo info = infos[index];
                if (tuple.Except(used) != DataCellPosSet.Empty)
                {
                    used = used.Union(tuple);
                    outStyleRemove.Add(new BoardStyleRemove(StyleJoinType.STYLE_JOIN4, tuple, info.color, DataCellPos.Invalid));
                }
            }
            // Each cell of a 3-run is looked up in the opposite orientation's map; a hit marks
            // where the two runs cross, and that cell becomes the effect position. The crossing
            // run may be a 4 or 5 run already emitted, so the cross is kept only if it still adds
            // new cells.
            foreach (int index in join3)
            {
                DataCellPosSet tuple = removeTuples[index];
                RemoveTupleInfo info = infos[index];
                TupleRemoveIndexMap crossMap = info.isHorizontal ? verticalMap : horizontalMap;
                foreach (DataCellPos pos in tuple)
                {
                    int otherIndex = crossMap.GetIndex(pos);
                    if (otherIndex != -1)
                    {
                        DataCellPosSet other = removeTuples[otherIndex];
                        RemoveTupleInfo otherInfo = infos[otherIndex];
                        DataCellPosSet posSet = tuple.Union(other);
                        if (posSet.Except(used) != DataCellPosSet.Empty)
                        {
                            used = used.Union(posSet);
                            // The 3-run's color is used unless it is not one of the six colors,
                            // for example an all-wildcard run; in that case the crossing run's
                            // color is used.
                            CellType color = info.color;
                            if (!DataCell.IsIn6Color(color))
                            {
                                color = otherInfo.color;
                            }
                            outStyleRemove.Add(new BoardStyleRemove(StyleJoinType.STYLE_CROSS, posSet, color, pos));
                        }
                    }
                }
            }
            // Returns every pooled list and map; none may be used after this point.
            infos.Dispose();
            join5.Dispose();
            join4.Dispose();
            join3.Dispose();
            horizontalMap.Dispose();
            verticalMap.Dispose();
        }

        /// <summary>
        /// Sets the position of JOIN4 and JOIN5 entries, which GetStyleRemove leaves as
        /// DataCellPos.Invalid; CROSS entries keep their crossing cell. This must run after
        /// GetStyleRemove on the same list.
        /// </summary>
        public static void CalculateStyleRemovePos(List<BoardStyleRemove> styleRemove, IRandomGenerator random, DataCellPos cast, DataCellPosSet moving)
        {
            for (int i = 0; i < styleRemove.Count; i++)
            {
                BoardStyleRemove remove = styleRemove[i];
                switch (remove.type)
                {
                    case StyleJoinType.STYLE_CROSS:
                        break;

                    case StyleJoinType.STYLE_JOIN4:
                    case StyleJoinType.STYLE_JOIN5:
                        remove.pos = GetMovingCenter(random, cast, moving, remove.tuple);
                        // The updated value is stored back so the change is kept even if
                        // BoardStyleRemove is a value type.
                        styleRemove[i] = remove;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the type of the first six-color cell in the tuple's enumeration order; a tuple
        /// with none reports CELL_TYPE_MACTH_ANY_ATTACK.
        /// </summary>
        private static CellType GetTupleColor(DataBoard board, DataCellPosSet tuple)
        {
            foreach (DataCellPos pos in tuple)
            {
                DataCell cell = board.GetCell(pos);
                if (DataCell.IsIn6Color(cell.type))
                {
                    return cell.type;
                }
            }
            return CellType.CELL_TYPE_MACTH_ANY_ATTACK;
        }

        /// <summary>
        /// Horizontal means the first two cells share a row; a set with fewer than two cells is
        /// treated as vertical. Reassigning the parameter does not change the caller's set.
        /// </summary>
        private static bool IsHorizontalRemove(DataCellPosSet set)
        {
            if (set.Count < 2)
            {
                return false;
            }
            DataCellPos pos = set.First();
            set = set.Except(pos);
            DataCellPos second = set.First();
            return pos.Row == second.Row;
        }

        /// <summary>
        /// Chooses where a join effect appears, in priority order. First the cast position if it
        /// lies in the tuple, then the only moved cell in the tuple. Failing that, a random moved
        /// cell in the tuple, and otherwise a random cell of the whole tuple.
        /// </summary>
        private static DataCellPos GetMovingCenter(IRandomGenerator random, DataCellPos cast, DataCellPosSet allMoving, DataCellPosSet tuple)
        {
            if (cast.IsValid && tuple.Contains(cast))
            {
                return cast;
            }
            DataCellPosSet set = tuple.Intersect(allMoving);
            if (set.Count == 1)
            {
                return set.First();
            }
            TempList<DataCellPos> poss = TempList<DataCellPos>.Alloc();
            if (set.Count > 0)
            {
                set.GetCells(poss);
            }
            else
            {
                tuple.GetCells(poss);
            }
            DataCellPos pos = poss[random.RandomIntRange(0, poss.Count)];
            poss.Dispose();
            return pos;
        }

        public delegate float CalcWeight(CellType type);

        /// <summary>
        /// Called once per run: major is the row or column index, and minorMin (inclusive) to
        /// minorMax (exclusive) runs along it. Returning true continues the scan; returning false
        /// stops it.
        /// </summary>
        private delegate bool FindRemoveableTuplesCallback(bool isRowMajor, int major, int minorMin, int minorMax);

        /// <summary>
        /// The two board positions of one candidate swap.
        /// </summary>
        private struct PositionPair
        {
            public int row1;
            public int col1;
            public int row2;
            public int col2;
        }

        /// <summary>
        /// Orientation and color of a run, stored at the same index as the run.
        /// </summary>
        private struct RemoveTupleInfo
        {
            public readonly bool isHorizontal;
            public readonly CellType color;
            public RemoveTupleInfo(bool isHorizontal, CellType color)
            {
                this.isHorizontal = isHorizontal;
                this.color = color;
            }
        }

        /// <summary>
        /// Pooled grid mapping each cell to a run index. Each Alloc must be paired with Dispose,
        /// which returns the map to the pool.
        /// </summary>
        private class TupleRemoveIndexMap : IDisposable
        {
            private int[,] tupleIndex;

            public static TupleRemoveIndexMap Alloc(DataBoard board)
            {
                TupleRemoveIndexMap map = ObjectPool<TupleRemoveIndexMap>.Alloc();
                // The grid is created on first use only and kept while pooled, so a reused map
                // keeps the size it was created with; it is refilled with -1 on every Alloc.
                if (map.tupleIndex == null)
                {
                    map.tupleIndex = new int[board.RowCount, board.ColCount];
                }
                CollectionUtils.Fill<int>(map.tupleIndex, -1);
                return map;
            }

            public void Dispose()
            {
                ObjectPool<TupleRemoveIndexMap>.Dealloc(this);
            }

            public void Set(DataCellPosSet tuple, int index)
            {
                foreach (DataCellPos pos in tuple)
                {
                    this.tupleIndex[pos.Row, pos.Col] = index;
                }
            }

            public int GetIndex(DataCellPos pos) => 
                this.tupleIndex[pos.Row, pos.Col];
        }
    }

    /// <summary>
    /// Decides whether a cell plays its select animation. No animation is played when the combined
    /// type mask accepts the cell, or when its state is freeze or locked.
    /// </summary>
    public class BoardCellAnimation
    {
        private static readonly CellState[] NoSelectAnimationState = new CellState[] { CellState.CELL_STATE_FREEZE, CellState.CELL_STATE_LOCKED };
        /// <summary>
        /// The types are combined with |, so CellType is used as a bit mask here.
        /// </summary>
        private const CellType NoSelectAnimationType = (CellType.CELL_TYPE_EMPTY | CellType.CELL_TYPE_IRON | CellType.CELL_TYPE_ADOBE | CellType.CELL_TYPE_DROP_BOTTOM);

        public static bool HasSelectAnimation(DataCell cell) => 
            !cell.AcceptType(NoSelectAnimationType) && !cell.AcceptState(NoSelectAnimationState);
    }

    /// <summary>
    /// Moves cells whose state is one of the four move states one step in that direction by
    /// swapping with the target, and reports cells whose target is not valid.
    /// </summary>
    public class BoardCellAutoMove
    {
        /// <summary>
        /// True if any cell on the board has one of the four move states.
        /// </summary>
        public static bool HasAutoMove(DataBoard board)
        {
            foreach (DataCellPos pos in DataCellPosSet.All)
            {
                if (IsAutoMove(board.GetCell(pos)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Buckets movable cells by direction, skipping cells that are due to fall, then performs
        /// the swaps on the board and appends each one to swapList. swapList is not cleared. Cells
        /// whose target is not valid are returned in removePos.
        /// </summary>
        public static void CalculateMove(DataBoard board, List<DataCellPosPair> swapList, out DataCellPosSet removePos)
        {
            DataSimpleDictionary<CellState, DataCellPosSet> sets = new DataSimpleDictionary<CellState, DataCellPosSet>(Singleton<CellStateEqualityComparer>.Instance);
            sets.Add(CellState.CELL_STATE_MOVE_LEFT, new DataCellPosSet());
            sets.Add(CellState.CELL_STATE_MOVE_DOWN, new DataCellPosSet());
            sets.Add(CellState.CELL_STATE_MOVE_RIGHT, new DataCellPosSet());
            sets.Add(CellState.CELL_STATE_MOVE_UP, new DataCellPosSet());
            DataCellPosSet droping = GetDroping(board);
            removePos = new DataCellPosSet();
            foreach (DataCellPos pos in DataCellPosSet.All.Except(droping))
            {
                CheckAutoMovePos(board, pos, ref sets, ref removePos);
            }
            GetSwap(board, sets, swapList);
        }

        private static bool IsAutoMove(DataCell cell) => 
            ((cell.state == CellState.CELL_STATE_MOVE_LEFT) || ((cell.state == CellState.CELL_STATE_MOVE_DOWN) || ((cell.state == CellState.CELL_STATE_MOVE_RIGHT) || (cell.state == CellState.CELL_STATE_MOVE_UP))));

        /// <summary>
        /// Marks cells that will fall. Each column is walked from row 0 upward, and every cell
        /// after the first empty cell is added. Rows grow upward, matching GetSpecialMovePos where
        /// UP adds one to the row. The outer index is the column and the inner index the row, with
        /// fixed bounds of 7 and 6.
        /// </summary>
        private static DataCellPosSet GetDroping(DataBoard board)
        {
            DataCellPosSet droping = new DataCellPosSet();
            for (int i = 0; i < 7; i++)
            {
                bool foundEmpty = false;
                for (int j = 0; j < 6; j++)
                {
                    DataCellPos pos = new DataCellPos(j, i);
                    if (foundEmpty)
                    {
                        droping = droping.Add(pos);
                        continue;
                    }
                    if (board.GetCell(pos).type == CellType.CELL_TYPE_EMPTY)
                    {
                        foundEmpty = true;
                    }
                }
            }
            return droping;
        }

        /// <summary>
        /// Swaps happen on the live board in bucket order, so a later swap sees the earlier ones.
        /// The target is checked again here because earlier swaps change the board.
        /// </summary>
        private static void GetSwap(DataBoard board, DataSimpleDictionary<CellState, DataCellPosSet> move, List<DataCellPosPair> swapList)
        {
            foreach (KeyValuePair<CellState, DataCellPosSet> pair in move)
            {
                foreach (DataCellPos pos in pair.Value)
                {
                    DataCell cell = board.GetCell(pos);
                    DataCellPos specialMovePos = GetSpecialMovePos(pos, cell.state);
                    DataCell target = board.GetCell(specialMovePos);
                    if (!target.IsFixed() && !target.IsCookType())
                    {
                        swapList.Add(new DataCellPosPair(pos.Row, pos.Col, specialMovePos.Row, specialMovePos.Col));
                        board.SwapCells(pos, specialMovePos);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the position one step in the state's direction; UP raises the row index and DOWN
        /// lowers it. Any other state returns pos unchanged.
        /// </summary>
        private static DataCellPos GetSpecialMovePos(DataCellPos pos, CellState state)
        {
            switch (state)
            {
                case CellState.CELL_STATE_MOVE_LEFT:
                    return new DataCellPos(pos.Row, pos.Col - 1);

                case CellState.CELL_STATE_MOVE_RIGHT:
                    return new DataCellPos(pos.Row, pos.Col + 1);

                case CellState.CELL_STATE_MOVE_UP:
                    return new DataCellPos(pos.Row + 1, pos.Col);

                case CellState.CELL_STATE_MOVE_DOWN:
                    return new DataCellPos(pos.Row - 1, pos.Col);
            }
            return pos;
        }

        /// <summary>
        /// Puts a moving cell into its direction's bucket when nothing below it is empty and its
        /// target is a valid cell that is neither fixed nor cook type. A valid but blocked target
        /// leaves the cell in place, and an invalid target adds it to removePos. Cells in other
        /// states are ignored.
        /// </summary>
        private static void CheckAutoMovePos(DataBoard board, DataCellPos pos, ref DataSimpleDictionary<CellState, DataCellPosSet> sets, ref DataCellPosSet removePos)
        {
            DataCell cell = board.GetCell(pos);
            switch (cell.state)
            {
                case CellState.CELL_STATE_MOVE_LEFT:
                case CellState.CELL_STATE_MOVE_RIGHT:
                case CellState.CELL_STATE_MOVE_UP:
                case CellState.CELL_STATE_MOVE_DOWN:
                {
                    DataCellPos specialMovePos = GetSpecialMovePos(pos, cell.state);
                    // Scans the rows below the cell in its column; an empty cell there means it
                    // will fall first, so it does not move now.
                    for (int i = cell.row - 1; i >= 0; i--)
                    {
                        DataCell below = board.GetCell(i, pos.Col);
                        if (below.AcceptType(CellType.CELL_TYPE_EMPTY))
                        {
                            return;
                        }
                    }
                    if (specialMovePos.IsValid)
                    {
                        DataCell target = board.GetCell(specialMovePos);
                        if (!target.IsFixed() && !target.IsCookType())
                        {
                            sets[cell.state] = sets[cell.state].Add(pos);
                        }
                        return;
                    }
                    removePos = removePos.Add(pos);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rules for CELL_TYPE_BOMB_ANY cells: when a swap with one is allowed, which type it targets,
    /// and how a nearby color is picked for it.
    /// </summary>
    public class BoardCellBombAny
    {
        public static bool IsBombAnyCell(DataCell cell) => 
            (cell.type == CellType.CELL_TYPE_BOMB_ANY);

        /// <summary>
        /// Picks a color from the four orthogonal neighbors, and falls back to the whole board if
        /// that pick returns CELL_TYPE_NULL.
        /// </summary>
        public static CellType FindNearbyColor(IRandomGenerator random, DataCellPos pos, DataBoard board)
        {
            DataCellPosSet neighbor = GetNeighbor(pos, board);
            CellType color = SelectRandomColor(random, neighbor, board);
            if (color == CellType.CELL_TYPE_NULL)
            {
                color = SelectRandomColor(random, DataCellPosSet.All, board);
            }
            return color;
        }

        public static bool IsSwapableBombAnyPair(DataCell cell0, DataCell cell1) => 
            (GetRemoveTypeOnSwap(cell0, cell1) != CellType.CELL_TYPE_NULL);

        /// <summary>
        /// Returns cell0 when it is a bomb and cell1 otherwise, so when both are bombs cell0 is the
        /// source.
        /// </summary>
        public static DataCell GetSwapExpolsionSource(DataCell cell0, DataCell cell1)
        {
            if (IsBombAnyCell(cell0))
            {
                return cell0;
            }
            return cell1;
        }

        /// <summary>
        /// Checks the bomb's partner, with the tests in this order. If neither cell is a bomb or
        /// the partner is fixed, the result is CELL_TYPE_NULL. A six-color partner gives its own
        /// type, an attack wildcard gives CELL_TYPE_ANY_5_COLOR, and a bomb partner gives
        /// CELL_TYPE_ANY_6_COLOR. Any other partner gives CELL_TYPE_NULL, which makes the pair not
        /// swapable.
        /// </summary>
        public static CellType GetRemoveTypeOnSwap(DataCell cell0, DataCell cell1)
        {
            DataCell cell;
            if (IsBombAnyCell(cell0))
            {
                cell = cell1;
            }
            else
            {
                if (!IsBombAnyCell(cell1))
                {
                    return CellType.CELL_TYPE_NULL;
                }
                cell = cell0;
            }
            if (cell.IsFixed())
            {
                return CellType.CELL_TYPE_NULL;
            }
            if (BoardColorCells.IsIn6Color(cell))
            {
                return cell.type;
            }
            if (BoardColorCells.IsAttackWildcardCell(cell))
            {
                return CellType.CELL_TYPE_ANY_5_COLOR;
            }
            if (IsBombAnyCell(cell))
            {
                return CellType.CELL_TYPE_ANY_6_COLOR;
            }
            return CellType.CELL_TYPE_NULL;
        }

        private static DataCellPosSet GetNeighbor(DataCellPos pos, DataBoard board)
        {
            DataCellPosSet posSet = new DataCellPosSet();
            posSet = AddIfInBoard(posSet, board, pos.Row + 1, pos.Col);
            posSet = AddIfInBoard(posSet, board, pos.Row - 1, pos.Col);
            posSet = AddIfInBoard(posSet, board, pos.Row, pos.Col + 1);
            posSet = AddIfInBoard(posSet, board, pos.Row, pos.Col - 1);
            return posSet;
        }

        /// <summary>
        /// Adds (row, col) only when it lies inside 0 to RowCount-1 and 0 to ColCount-1, so edge
        /// and corner cells get fewer neighbors.
        /// </summary>
        private static DataCellPosSet AddIfInBoard(DataCellPosSet posSet, DataBoard board, int row, int col) => 
            ((row < 0) || ((row >= board.RowCount) || ((col < 0) || (col >= board.ColCount)))) ? posSet : posSet.Add(row, col);

        /// <summary>
        /// Picks a random cell among those in range holding any of the six colors and returns its
        /// type, so colors are weighted by how many cells carry them. With three red and one blue
        /// neighbor, red comes out three times in four on a uniform generator. With no colored
        /// cell, a random six-color type is returned.
        /// </summary>
        private static CellType SelectRandomColor(IRandomGenerator random, DataCellPosSet range, DataBoard board)
        {
            DataCellPosSet set = board.Filter(range, CellType.CELL_TYPE_ANY_6_COLOR, CellState.CELL_STATE_ANY);
            if (set.Count <= 0)
            {
                return BoardColorCells.GetRandom6Color(random);
            }
            int index = random.RandomIntRange(0, set.Count);
            TempList<DataCellPos> poss = TempList<DataCellPos>.Alloc();
            set.GetCells(poss);
            CellType type = board.GetCell(poss[index]).type;
            poss.Dispose();
            return type;
        }
    }
}
