/*
 * Maps a cell type to the tint used for its card: five colour types get fixed RGB colours built
 * once in static fields, and every other type falls back to white.
 */
using UnityEngine;

namespace Dravonix.Unity
{
    public static class CardColorPicker
    {
        private static readonly Color red = new Color(1, 0.34509805f, 0.12549019f);
        private static readonly Color green = new Color(0.019607844f, 0.99215686f, 0.12549019f);
        private static readonly Color blue = new Color(0.07450981f, 0.76862746f, 1);
        private static readonly Color yellow = new Color(1, 0.81960785f, 0.062745094f);
        private static readonly Color purple = new Color(1, 0.32156864f, 0.8156863f);

        public static Color GetCardColor(CellType cellType)
        {
            // White is the fallback for any type not listed in the switch, so a new cell type
            // needs a case here to get its own colour.
            var c = Color.white;

            switch (cellType)
            {
                case CellType.CELL_TYPE_RED:
                    c = red;
                    break;
                case CellType.CELL_TYPE_GREEN:
                    c = green;
                    break;
                case CellType.CELL_TYPE_BLUE:
                    c = blue;
                    break;
                case CellType.CELL_TYPE_YELLOW:
                    c = yellow;
                    break;
                case CellType.CELL_TYPE_PURPLE:
                    c = purple;
                    break;
            }

            return c;
        }
    }
}
