/*
 * A value-type board cell holding a type, a state and its own row and column. Types are tested as
 * bit masks and states by equality, with CELL_STATE_ANY as a wildcard. The constructor drops the
 * state of any type outside the six colours. SaveCell and RestoreCell pack type and state into one
 * ulong, and the position is supplied again on restore.
 */
namespace Dravonix
{
    [System.Serializable]
    public struct DataCell
    {
        public CellType type;

        public CellState state;

        public int row;

        public int col;

        /// <summary>
        /// Uses the 255 row and column that DataCellPos treats as out of range, so IsValid() is
        /// false.
        /// </summary>
        public static readonly DataCell InvalidCell = new DataCell(CellType.CELL_TYPE_NULL, CellState.CELL_STATE_NULL, DataCellPos.InvalidRow, DataCellPos.InvalidCol);

        public DataCell(CellType type, CellState state, int row, int col)
        {
            this.type = type;
            // Only types within CELL_TYPE_ANY_6_COLOR keep the given state; every other type is
            // stored with CELL_STATE_NORMAL.
            this.state = (DataCell.HasState(type) ? state : CellState.CELL_STATE_NORMAL);
            this.row = row;
            this.col = col;
        }

        public bool IsValid()
        {
            return this.Pos.IsValid;
        }

        /// <summary>
        /// Type goes in the high 32 bits and state in the low 32. The state is cast to uint first
        /// so a negative state value cannot sign-extend over the type bits. Row and col are not
        /// stored.
        /// </summary>
        public static ulong SaveCell(DataCell cell)
        {
            return (ulong)cell.type << 32 | (ulong)((uint)cell.state);
        }

        /// <summary>
        /// Splits a SaveCell value back into its two halves; the state still passes the
        /// constructor's HasState check.
        /// </summary>
        public static DataCell RestoreCell(ulong cell, int row, int col)
        {
            CellType type = (CellType)(int)(cell >> 32 & 0xFFFFFFFFUL);
            CellState state = (CellState)(int)(cell & 0xFFFFFFFFUL);
            return new DataCell(type, state, row, col);
        }

        public static bool HasState(CellType type)
        {
            return (type & CellType.CELL_TYPE_ANY_6_COLOR) != CellType.CELL_TYPE_NULL;
        }

        public bool IsFixed()
        {
            // Empty and adobe cells count as fixed, as do frozen or locked cells of any type.
            return this.type == CellType.CELL_TYPE_EMPTY || this.type == CellType.CELL_TYPE_ADOBE || this.state == CellState.CELL_STATE_FREEZE || this.state == CellState.CELL_STATE_LOCKED;
        }

        public bool IsCookType()
        {
            return this.state == CellState.CELL_STATE_MOVE_UP || this.state == CellState.CELL_STATE_MOVE_RIGHT || this.state == CellState.CELL_STATE_MOVE_LEFT || this.state == CellState.CELL_STATE_MOVE_DOWN;
        }

        /// <summary>
        /// True when a moving cell sits on the edge it moves towards. Up means a rising row, as in
        /// DataCellPos.GetAdjacent, so MOVE_UP matches at row rowCount - 1.
        /// </summary>
        public bool IsEmergency(int rowCount, int colCount)
        {
            return (this.state == CellState.CELL_STATE_MOVE_UP && this.row == rowCount - 1) || (this.state == CellState.CELL_STATE_MOVE_DOWN && this.row == 0) || (this.state == CellState.CELL_STATE_MOVE_LEFT && this.col == 0) || (this.state == CellState.CELL_STATE_MOVE_RIGHT && this.col == colCount - 1);
        }

        public static bool IsIn6Color(CellType theType)
        {
            return (theType & CellType.CELL_TYPE_ANY_6_COLOR) != CellType.CELL_TYPE_NULL;
        }

        public static bool IsAttackType(CellType cellType)
        {
            return (cellType & CellType.CELL_TYPE_ANY_ATTACK) != CellType.CELL_TYPE_NULL;
        }

        public DataCellPos Pos
        {
            get
            {
                return new DataCellPos(this.row, this.col);
            }
        }

        public bool Accept(CellType cellType, CellState cellState)
        {
            return this.AcceptType(cellType) && this.AcceptState(cellState);
        }

        /// <summary>
        /// wantedType is a mask, and a cell matches when it shares any bit with it, so a combined
        /// mask such as CELL_TYPE_ANY_6_COLOR accepts several types.
        /// </summary>
        public bool AcceptType(CellType wantedType)
        {
            return (wantedType & this.type) != CellType.CELL_TYPE_NULL;
        }

        public bool AcceptState(CellState wantedState)
        {
            return wantedState == CellState.CELL_STATE_ANY || wantedState == this.state;
        }

        /// <summary>
        /// True if any entry matches; an empty array matches nothing.
        /// </summary>
        public bool AcceptState(CellState[] stateList)
        {
            for (int i = 0; i < stateList.Length; i++)
            {
                CellState state = stateList[i];
                if (state == CellState.CELL_STATE_ANY || state == this.state)
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            return string.Format("[Cell r={0}, c={1}, t={2}, s={3}]", new object[]
            {
                this.row,
                this.col,
                this.type,
                this.state
            });
        }

        /// <summary>
        /// Multiplier taken from the effect state: 2 for X2, 3 for X3 and 1 otherwise.
        /// </summary>
        public int GetEnhancedCount()
        {
            switch (this.state)
            {
                case CellState.CELL_STATE_EFFECT_X2:
                    return 2;

                case CellState.CELL_STATE_EFFECT_X3:
                    return 3;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// The gold state and the gold type pay separately, so a cell with both earns the sum of
        /// the two configured amounts.
        /// </summary>
        public int CalcMoney(ConfDungeon conf)
        {
            int money = 0;
            if (this.state == CellState.CELL_STATE_GOLD)
            {
                money += conf.award_money_each_gold_state;
            }
            if (this.type == CellType.CELL_TYPE_GOLD)
            {
                money += conf.award_money_each_gold_type;
            }
            return money;
        }
    }
}
