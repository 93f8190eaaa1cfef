using System.Xml.Serialization;

namespace Dravonix
{
    /// <summary>
    /// Serialized to XML as "cellstate", so renaming members changes the data format.
    /// </summary>
    [XmlTypeAttribute("cellstate")]
    public enum CellState
    {
        CELL_STATE_NULL,
        CELL_STATE_ANY,             // not for dungeon
        CELL_STATE_NORMAL,
        CELL_STATE_BOMB,
        CELL_STATE_FREEZE,
        CELL_STATE_EVIL,
        CELL_STATE_MARKED,
        CELL_STATE_CROSS,           // cell add attr
        CELL_STATE_CHAIN_BOLT,
        CELL_STATE_GOLD,
        CELL_STATE_MOVE_UP,         // cell add attr
        CELL_STATE_MOVE_DOWN,       // cell add attr
        CELL_STATE_MOVE_LEFT,       // cell add attr
        CELL_STATE_MOVE_RIGHT,      // cell add attr

        /// <summary>
        /// Effect states start at 101, and locked is at 110. These explicit values must stay fixed,
        /// while earlier members are numbered by position.
        /// </summary>
        CELL_STATE_EFFECT_X2 = 101,       // play effect: red cells value X2
        CELL_STATE_EFFECT_X3 = 102,       // play effect: red cells value X3

        CELL_STATE_LOCKED = 110,
    }
}
