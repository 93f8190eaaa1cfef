/*
 * XML record for a style join: a visual effect id to trigger, plus the cell state and type to set.
 */
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
    [XmlType("stylejoin")]
    [System.Serializable]
    public class ConfStyleAction {
        [RefID(dict = typeof(ConfVisualEffect))]
        public int trigger_visual_effect_id;

        public CellState set_state;
        public CellType set_type;
    } // ConfStyleAction
}
