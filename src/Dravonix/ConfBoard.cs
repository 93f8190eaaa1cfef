/*
 * Board layouts and cell templates read from XML. ConfBoard carries a grid of ConfCell rows, plus
 * per-type and per-state count and weight tables for the first fill and for drops. ConfEffectBoard
 * lays its own grid over a live DataBoard and reports the positions it would set. ConfCombo holds
 * one ratio per combo size.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix {
    [XmlType("board"), Serializable]
    public class ConfBoard {
        // construct a board with default content
        public ConfBoard() : this(6, 7) { }

        /// <summary>
        /// The matrix field initializer runs before this body, so Add is valid here. The body fills
        /// rowCount rows of colCount cells, each with ANY type and ANY state; the parameterless
        /// form builds 6 rows of 7.
        /// </summary>
        public ConfBoard(int rowCount, int colCount) {
            row_count = rowCount;
            col_count = colCount;
            for (int i = 0; i < rowCount; ++i) {
                var row = new SerializableList<ConfCell>();
                matrix.Add(row);
                for (int j = 0; j < colCount; ++j) {
                    row.Add(new ConfCell(CellType.CELL_TYPE_ANY, CellState.CELL_STATE_ANY));
                }
            }
        }

        public int    id;
        public int    row_count;
        public int    col_count;
        public bool   disable_drop;
        [Optional] public SerializableList<SerializableList<ConfCell>> matrix = new SerializableList<SerializableList<ConfCell>>();

        public SerializableDictionary<CellType, int>  fixed_type_count = new SerializableDictionary<CellType, int>();
        public SerializableDictionary<CellState, int> fixed_state_count = new SerializableDictionary<CellState, int>();

        public SerializableDictionary<CellType, int>  init_type_weight = new SerializableDictionary<CellType, int>();
        public SerializableDictionary<CellState, int> init_state_weight = new SerializableDictionary<CellState, int>();
        public SerializableDictionary<CellType, int>  drop_type_weight = new SerializableDictionary<CellType, int>();
        public SerializableDictionary<CellState, int> drop_state_weight = new SerializableDictionary<CellState, int>();
    }

    [XmlType("cell"), Serializable]
    public class ConfCell {
        /// <summary>
        /// The parameterless form gives ANY type with NORMAL state, unlike the board constructor,
        /// which fills cells with ANY state.
        /// </summary>
        public ConfCell() : this(CellType.CELL_TYPE_ANY, CellState.CELL_STATE_NORMAL) { }
        public ConfCell(CellType type, CellState state) {
            this.type = type;
            this.state = state;
        }
        public CellType type;   
        public CellState state;
    }

    [XmlType("combo"), Serializable]
    public class ConfCombo {
        [XmlArrayItem("ratio")]
        public List<int> damage_heal_ratio = new List<int>(); // e.g. 3combo / 4combo / 5combo / 6combo...
    }

    [XmlType("effectboard"), Serializable]
    public class ConfEffectBoard {
        [ID] public int id;
        public SerializableList<SerializableList<ConfCell>> matrix = new SerializableList<SerializableList<ConfCell>>();

        /// <summary>
        /// Appends to three parallel lists, one entry per configured cell at the same index in
        /// each, and clears none of them first. A cell is skipped when both its type and state are
        /// ANY, or when the live board cell at that row and column is ADOBE. Example: a row 0 of
        /// [ANY/ANY, RED/NORMAL] over a board with no ADOBE adds (0,1), RED and NORMAL. Cells of db
        /// are read by matrix index, so the grid must fit inside the board.
        /// </summary>
        public void GetChangeListOfSetCells(List<DataCellPos> posList, List<CellType> typeList, List<CellState> stateList, DataBoard db) {
            for (int row = 0; row < this.matrix.Count; ++row) {
                var rowContent = this.matrix[row];
                for (int col = 0; col < rowContent.Count; ++col) {
                    var conf = rowContent[col];
                    if (conf.type == CellType.CELL_TYPE_ANY && conf.state == CellState.CELL_STATE_ANY) {
                        continue;
                    }
                    if (db.GetCell(row, col).type == CellType.CELL_TYPE_ADOBE) {
                        continue;
                    }
                    posList.Add(new DataCellPos(row, col));
                    typeList.Add(conf.type);
                    stateList.Add(conf.state);
                }
            }
        }
    }
}
