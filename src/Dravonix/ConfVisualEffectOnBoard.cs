/*
 * Named visual effect shown on the board. It is placed at the source cell, at the target cell, at
 * both, or across the selected row or column, as type selects.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable , XmlType("visualeffectonboard")]
    public class ConfVisualEffectOnBoard : ConfVisualEffect
    {
        public enum VisualEffectOnBoardType
        {
            VISUAL_EFFECT_ON_BOARD_SOURCE_CELL,
            VISUAL_EFFECT_ON_BOARD_TARGET_CELL,
            VISUAL_EFFECT_ON_BOARD_SOURCE_AND_TARGET_CELL,
            VISUAL_EFFECT_ON_BOARD_SELECTED_ROW,
            VISUAL_EFFECT_ON_BOARD_SELECTED_COLUMN,
        }

        /// <summary>
        /// Name of the effect asset to play.
        /// </summary>
        public string effect_name;
        public VisualEffectOnBoardType type;

    }
}
