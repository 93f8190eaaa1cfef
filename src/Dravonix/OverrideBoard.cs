/*
 * Presents a board where up to two cells show different types without changing the board itself.
 * GetCellType returns type1 or type2 at those positions and the stored type everywhere else.
 */
namespace Dravonix
{
    // 允许覆盖原有棋盘单元格的棋盘数据
    public struct OverrideBoard
    {
        public DataBoard board;
        public int row1;
        public int col1;
        public int row2;
        public int col2;
        public CellType type1;
        public CellType type2;

        public int ColCount
        {
            get { return board.ColCount; }
        }

        public int RowCount
        {
            get { return board.RowCount; }
        }

        public CellType GetCellType(int row, int col)
        {
            // If both positions are the same cell, type1 is returned.
            if(row == row1 && col == col1)
            {
                return type1;
            }
            if(row == row2 && col == col2)
            {
                return type2;
            }
            return board.GetCell(row, col).type;
        }
    }
}
