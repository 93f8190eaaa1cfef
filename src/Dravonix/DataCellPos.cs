/*
 * A compact board position stored as two bytes, with value equality and a check against a fixed
 * bound of 6 rows and 7 columns. Out-of-range values, including negative ones from neighbour
 * lookups, fail IsValid instead of raising errors.
 */
using System;

namespace Dravonix
{
    [Serializable]
    public struct DataCellPos
    {
        /// <summary>
        /// 255 lies outside the 6-by-7 bound, so Invalid fails IsValid.
        /// </summary>
        public const int InvalidRow = 255;

        public const int InvalidCol = 255;

        /// <summary>
        /// IsValid checks against these constants, not against any board configuration.
        /// </summary>
        public const int RowCount = 6;

        public const int ColCount = 7;

        public byte row;

        public byte col;

        /// <summary>
        /// The int-to-byte casts keep only the low 8 bits in the default unchecked context, so -1
        /// is stored as 255 and 256 as 0.
        /// </summary>
        public DataCellPos(int row, int col)
        {
            this.row = (byte)row;
            this.col = (byte)col;
        }

        public static readonly DataCellPos Invalid = new DataCellPos(InvalidRow, InvalidCol);

        public bool Equals(DataCellPos other)
        {
            return this.row == other.row && this.col == other.col;
        }

        public override bool Equals(object obj)
        {
            return !ReferenceEquals(null, obj) && obj is DataCellPos && this.Equals((DataCellPos)obj);
        }

        public override int GetHashCode()
        {
            return this.row << 8 + this.col;
        }

        public int Row
        {
            get
            {
                return (int)this.row;
            }
        }

        public int Col
        {
            get
            {
                return (int)this.col;
            }
        }

        public bool IsValid
        {
            get
            {
                return this.row < RowCount && this.col < ColCount;
            }
        }

        /// <summary>
        /// Down lowers the row and up raises it. Stepping off the board gives an invalid position:
        /// left from column 0 gives -1, stored as 255. A direction not listed leaves (-1, -1).
        /// </summary>
        public DataCellPos GetAdjacent(MoveDirection direction)
        {
            int row = -1;
            int col = -1;
            switch (direction)
            {
                case MoveDirection.MOVE_LEFT:
                    row = this.Row;
                    col = this.Col - 1;
                    break;

                case MoveDirection.MOVE_RIGHT:
                    row = this.Row;
                    col = this.Col + 1;
                    break;

                case MoveDirection.MOVE_DOWN:
                    col = this.Col;
                    row = this.Row - 1;
                    break;

                case MoveDirection.MOVE_UP:
                    col = this.Col;
                    row = this.Row + 1;
                    break;
            }
            return new DataCellPos(row, col);
        }

        public override string ToString()
        {
            // Out-of-range positions print as a fixed marker instead of their raw bytes.
            if (this.IsValid)
            {
                return string.Format("[{0}, {1}]", this.row, this.col);
            }
            return "[Invalid Pos]";
        }

        public static bool operator ==(DataCellPos pos1, DataCellPos pos2)
        {
            return pos1.Equals(pos2);
        }

        public static bool operator !=(DataCellPos pos1, DataCellPos pos2)
        {
            return !pos1.Equals(pos2);
        }
    }
}
