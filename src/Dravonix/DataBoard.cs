/*
 * Holds a board grid as a flat array of DataCell values, sized from the board configuration that
 * reset_boards and reset_count select. GetCell and SetCell map (row, col) to index row * ColCount
 * + col, and the query, swap, remove and change methods are built on those two. The nested
 * enumerator walks positions row by row and drives the foreach loops here. CellsFallDown moves
 * cells down into gaps, and GenerateNewCellsByDrop asks BoardFactory to fill the empty cells
 * reachable from the top of each column.
 */
using System.Collections.Generic;

namespace Dravonix
{
    [System.Serializable]
    public class DataBoard
    {
        /// <summary>
        /// Board configuration ids indexed by reset_count; Conf shows what happens when reset_count
        /// runs past the end.
        /// </summary>
        public int[] reset_boards;

        public int reset_count = 0;

        /// <summary>
        /// Cells in row-major order at index row * ColCount + col, so on a 7-column board cell (2,
        /// 3) sits at 17.
        /// </summary>
        public DataCell[] matrix;

        public DataBoard()
        {}

        /// <summary>
        /// Sizing the matrix reads RowCount and ColCount through Conf, so reset_boards must be
        /// non-empty and its chosen id must resolve to a configuration.
        /// </summary>
        public DataBoard(int[] resetBoards, int resetCount = 0)
        {
            this.reset_boards = resetBoards;
            this.reset_count = resetCount;
            this.matrix = new DataCell[this.RowCount * this.ColCount];
        }

        public ConfBoard Conf
        {
            get
            {
                // Once reset_count reaches the array length, the last id stays in use; with three
                // ids and reset_count 5, index 2 is read.
                int boardId = (this.reset_boards.Length <= this.reset_count) ? this.reset_boards[this.reset_boards.Length - 1] : this.reset_boards[this.reset_count];
                return Config.Get<ConfBoard>(boardId, true);
            }
        }

        public int RowCount
        {
            get
            {
                return this.Conf.row_count;
            }
        }

        public int ColCount
        {
            get
            {
                return this.Conf.col_count;
            }
        }

        /// <summary>
        /// The constructor builds a fresh matrix, and the initializer replaces it with a copy of
        /// this one. reset_boards is copied as well, so the clone's arrays are independent, and
        /// because DataCell is a struct the copied matrix holds its own cell values.
        /// </summary>
        public DataBoard Clone()
        {
            return new DataBoard(this.reset_boards, this.reset_count)
            {
                reset_boards = (int[])this.reset_boards.Clone(),
                matrix = (DataCell[])this.matrix.Clone()
            };
        }

        /// <summary>
        /// Sets every slot to default(DataCell) and leaves the array length unchanged.
        /// </summary>
        public void Clear()
        {
            CollectionUtils.Fill(this.matrix, default(DataCell));
        }

        public DataCell GetCell(DataCellPos pos)
        {
            return this.GetCell(pos.Row, pos.Col);
        }

        public DataCell GetCell(int row, int col)
        {
            // Only the combined index is bounds-checked, so a col past ColCount reads a cell from
            // the next row instead of throwing.
            return this.matrix[row * this.ColCount + col];
        }

        public void SetCell(int row, int col, CellType type, CellState state)
        {
            // The new DataCell records row and col, so the stored cell's position matches its
            // slot. Its state passes the constructor's HasState check.
            this.SetCell(new DataCell(type, state, row, col));
        }

        public void SetCell(DataCell cell)
        {
            // The slot is computed from the cell's own row and col fields.
            this.matrix[cell.row * this.ColCount + cell.col] = cell;
        }

        public DataCellPosSet All()
        {
            return DataCellPosSet.All;
        }

        /// <summary>
        /// Keeps each position in range whose cell shares a bit with the type mask and matches the
        /// state, with CELL_STATE_ANY matching every state. The set returned by Add is stored back
        /// into result at each step.
        /// </summary>
        public DataCellPosSet Filter(DataCellPosSet range, CellType type, CellState state)
        {
            DataCellPosSet result = new DataCellPosSet();
            foreach (DataCellPos pos in range)
            {
                DataCell cell = this.GetCell(pos);
                if (cell.AcceptType(type) && cell.AcceptState(state))
                {
                    result = result.Add(pos);
                }
            }
            return result;
        }

        /// <summary>
        /// Scans the whole board in row-major order and ignores state.
        /// </summary>
        public DataCellPosSet Filter(CellType type)
        {
            DataCellPosSet result = new DataCellPosSet();
            foreach (DataCellPos pos in this)
            {
                DataCell cell = this.GetCell(pos);
                if (cell.AcceptType(type))
                {
                    result = result.Add(pos);
                }
            }
            return result;
        }

        /// <summary>
        /// Gives foreach a struct enumerator over the current RowCount by ColCount grid.
        /// </summary>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(this.RowCount, this.ColCount);
        }

        /// <summary>
        /// Positions outside the fixed 6-by-7 bound of DataCellPos.IsValid are rejected here, and
        /// valid pairs are judged by BoardScanner.
        /// </summary>
        public BoardSwapState CheckSwapable(DataCellPos cell0, DataCellPos cell1)
        {
            if (!cell0.IsValid || !cell1.IsValid)
            {
                return BoardSwapState.InvalidMove;
            }
            return BoardScanner.CheckSwapable(this, cell0.Row, cell0.Col, cell1.Row, cell1.Col);
        }

        public bool IsEmpty(int row, int col)
        {
            return this.GetCell(row, col).type == CellType.CELL_TYPE_EMPTY;
        }

        /// <summary>
        /// Appends to outList in row-major order without clearing it. A position is added when its
        /// cell matches the type mask and state and, if a filter is given, the filter returns true
        /// for it.
        /// </summary>
        public void FindCellPosListByTypeAndState(List<DataCellPos> outList, CellType cellType, CellState cellState, System.Func<DataCellPos, bool> filter = null)
        {
            foreach (DataCellPos pos in this)
            {
                DataCell cell = this.GetCell(pos);
                if (cell.Accept(cellType, cellState))
                {
                    DataCellPos item = new DataCellPos(pos.Row, pos.Col);
                    if (filter == null || filter(item))
                    {
                        outList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Both cells are read before either is written, so neither value is lost. Only type and
        /// state move, and each slot keeps its position. The states go through the DataCell
        /// constructor, so a type outside the six colours arrives with CELL_STATE_NORMAL.
        /// </summary>
        public void SwapCells(DataCellPos cellPos0, DataCellPos cellPos1)
        {
            DataCell cell = this.GetCell(cellPos0.Row, cellPos0.Col);
            DataCell cell2 = this.GetCell(cellPos1.Row, cellPos1.Col);
            this.SetCell(cellPos0.Row, cellPos0.Col, cell2.type, cell2.state);
            this.SetCell(cellPos1.Row, cellPos1.Col, cell.type, cell.state);
        }

        public void RemoveCells(DataCellPosSet set)
        {
            foreach (DataCellPos pos in set)
            {
                this.RemoveCell(pos.Row, pos.Col);
            }
        }

        /// <summary>
        /// Marks the slot empty; the state passed here is then subject to the constructor's
        /// HasState check.
        /// </summary>
        public void RemoveCell(int row, int col)
        {
            this.SetCell(row, col, CellType.CELL_TYPE_EMPTY, CellState.CELL_STATE_NULL);
        }

        /// <summary>
        /// CELL_TYPE_NULL or CELL_STATE_NULL keeps the cell's current type or state, so a call can
        /// change just one of them. For example, a NULL type with CELL_STATE_FREEZE freezes the
        /// cells without changing their type.
        /// </summary>
        public void ChangeCellList(DataCellPosSet cellPosList, CellType cellType, CellState cellState)
        {
            foreach (DataCellPos pos in cellPosList)
            {
                int row = pos.Row;
                int col = pos.Col;
                DataCell cell = this.GetCell(row, col);
                CellType type = (cellType == CellType.CELL_TYPE_NULL) ? cell.type : cellType;
                CellState state = (cellState == CellState.CELL_STATE_NULL) ? cell.state : cellState;
                this.SetCell(row, col, type, state);
            }
        }

        /// <summary>
        /// The three lists are read in parallel by index, so the type and state lists need at least
        /// as many entries as cellPosList. NULL values keep the current type or state, as in the
        /// other overload.
        /// </summary>
        public void ChangeCellList(List<DataCellPos> cellPosList, List<CellType> cellTypeList, List<CellState> cellStateList)
        {
            for (int i = 0; i < cellPosList.Count; i++)
            {
                DataCellPos dataCellPos = cellPosList[i];
                CellType type = cellTypeList[i];
                CellState state = cellStateList[i];
                DataCell cell = this.GetCell(dataCellPos.Row, dataCellPos.Col);
                CellType newType = (type == CellType.CELL_TYPE_NULL) ? cell.type : type;
                CellState newState = (state == CellState.CELL_STATE_NULL) ? cell.state : state;
                this.SetCell(dataCellPos.Row, dataCellPos.Col, newType, newState);
            }
        }

        /// <summary>
        /// Gravity pulls cells towards row 0. Each column is scanned from row 0 upward, and
        /// emptyBelow counts the empty cells below the current one.
        /// </summary>
        public void CellsFallDown(List<CellDropGroup> outlist)
        {
            for (int i = 0; i < this.ColCount; i++)
            {
                // Restarts for each column, so gaps never carry over from one column to the next.
                int emptyBelow = 0;
                for (int j = 0; j < this.RowCount; j++)
                {
                    DataCell cell = this.GetCell(j, i);
                    if (cell.type == CellType.CELL_TYPE_EMPTY)
                    {
                        emptyBelow++;
                    }
                    else if (cell.type == CellType.CELL_TYPE_ADOBE)
                    {
                        // An adobe cell keeps its place and splits the column, so cells above it
                        // fall only into gaps above it.
                        emptyBelow = 0;
                    }
                    else if (emptyBelow > 0)
                    {
                        // Any other non-empty cell, whatever its state, is recorded to fall by the
                        // number of gaps counted below it.
                        DataCellPos posFrom = new DataCellPos(j, i);
                        DataCellPos posTo = new DataCellPos(j - emptyBelow, i);
                        outlist.Add(new CellDropGroup
                        {
                            posFrom = posFrom,
                            posTo = posTo
                        });
                    }
                }
            }
            // Moves are applied after the scan, in the order recorded, which within a column is by
            // rising row, so each target is already empty when it is written. With rows 0..3 =
            // [empty, A, empty, B], A goes from 1 to 0, then B goes from 3 to 1 into the slot A
            // just left. The loop walks the whole outlist, so any entries the caller put there
            // beforehand are applied too.
            foreach (CellDropGroup drop in outlist)
            {
                DataCell cell = this.GetCell(drop.posFrom.Row, drop.posFrom.Col);
                this.SetCell(drop.posTo.Row, drop.posTo.Col, cell.type, cell.state);
                this.SetCell(drop.posFrom.Row, drop.posFrom.Col, CellType.CELL_TYPE_EMPTY, CellState.CELL_STATE_NULL);
            }
        }

        /// <summary>
        /// Collects the empty cells reachable from the top of each column, has BoardFactory fill
        /// them using the current Conf, and returns that set so the caller knows which cells were
        /// generated.
        /// </summary>
        public DataCellPosSet GenerateNewCellsByDrop(IRandomGenerator rand, PlayerPropertyChangeMap weightChange, List<DataCell> keepTypeState)
        {
            DataCellPosSet dropableCellsToGenerate = this.GetDropableCellsToGenerate();
            BoardFactory.CreateNewCells(rand, this, dropableCellsToGenerate, this.Conf, weightChange, keepTypeState);
            return dropableCellsToGenerate;
        }

        public void GenerateNewCells(DataCellPosSet set, IRandomGenerator rand, PlayerPropertyChangeMap weightChange, List<DataCell> keepTypeState)
        {
            BoardFactory.CreateNewCells(rand, this, set, this.Conf, weightChange, keepTypeState);
        }

        /// <summary>
        /// Walks each column from its highest row down. Empty cells are collected and other cells
        /// are passed over, until an adobe cell stops that column. With rows 4..0 = [empty, X,
        /// empty, adobe, empty], rows 4 and 2 are collected but not row 0.
        /// </summary>
        private DataCellPosSet GetDropableCellsToGenerate()
        {
            DataCellPosSet empty = DataCellPosSet.Empty;
            for (int i = 0; i < this.ColCount; i++)
            {
                for (int j = this.RowCount - 1; j >= 0; j--)
                {
                    DataCell cell = this.GetCell(j, i);
                    if (cell.type == CellType.CELL_TYPE_EMPTY)
                    {
                        empty = empty.Add(j, i);
                    }
                    else if (cell.type == CellType.CELL_TYPE_ADOBE)
                    {
                        break;
                    }
                }
            }
            return empty;
        }

        /// <summary>
        /// Walks positions in row-major order for foreach through the GetEnumerator pattern,
        /// holding only counters.
        /// </summary>
        public struct Enumerator
        {
            private int row;

            private int col;

            private readonly int rowCount;

            private readonly int colCount;

            public Enumerator(int rowCount, int colCount)
            {
                this.rowCount = rowCount;
                this.colCount = colCount;
                this.row = 0;
                // col starts at -1 so the first MoveNext lands on (0, 0).
                this.col = -1;
            }

            public bool MoveNext()
            {
                // A grid with zero rows or zero columns yields no positions.
                if (this.rowCount == 0 || this.colCount == 0)
                {
                    return false;
                }
                this.col++;
                // Past the last column the walk wraps to column 0 of the next row. A 2-by-2 grid
                // yields (0,0), (0,1), (1,0), (1,1); then row reaches 2 and MoveNext returns
                // false.
                if (this.col >= this.colCount)
                {
                    this.col = 0;
                    this.row++;
                }
                return this.col < this.colCount && this.row < this.rowCount;
            }

            public DataCellPos Current
            {
                get
                {
                    return new DataCellPos(this.row, this.col);
                }
            }
        }
    }
}
