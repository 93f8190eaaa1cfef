/*
 * XML-mapped record that links a cell type and cell state to a ConfVisualEffect entry by id.
 */
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
    [XmlType("cell_effect")]
    [System.Serializable]
    public class ConfCellEffect {
        public CellType type;
        public CellState state;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int effect_id;
    } // ConfCellEffect
}
