/*
 * An immutable pair of board positions, readable as two positions or as separate row and column
 * numbers. IsValid requires both positions to be within bounds.
 */
namespace Dravonix
{
    public struct DataCellPosPair
    {
        private readonly DataCellPos pos1;

        private readonly DataCellPos pos2;

        /// <summary>
        /// Each coordinate goes through the byte casts of DataCellPos, so negative values become
        /// large ones that fail IsValid.
        /// </summary>
        public DataCellPosPair(int row1, int col1, int row2, int col2)
        {
            this.pos1 = new DataCellPos(row1, col1);
            this.pos2 = new DataCellPos(row2, col2);
        }

        public int Row1
        {
            get
            {
                return this.Pos1.Row;
            }
        }

        public int Col1
        {
            get
            {
                return this.Pos1.Col;
            }
        }

        public int Row2
        {
            get
            {
                return this.Pos2.Row;
            }
        }

        public int Col2
        {
            get
            {
                return this.Pos2.Col;
            }
        }

        public DataCellPos Pos1
        {
            get
            {
                return this.pos1;
            }
        }

        public DataCellPos Pos2
        {
            get
            {
                return this.pos2;
            }
        }

        public bool IsValid
        {
            get
            {
                return this.pos1.IsValid && this.pos2.IsValid;
            }
        }
    }
}
