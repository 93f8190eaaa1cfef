/*
 * Ways a board cell can be removed, with CELL_REMOVE_STYLE_NORMAL as the zero default and the
 * others numbered 1 to 6.
 */
namespace Dravonix
{
    public enum CellRemoveStyle
    {
        CELL_REMOVE_STYLE_NORMAL,
        CELL_REMOVE_STYLE_DROP_AND_REMOVE,
        CELL_REMOVE_STYLE_CHAIN_BOLT,
        CELL_REMOVE_STYLE_CROSS,
        CELL_REMOVE_STYLE_BOMB,
        CELL_REMOVE_STYLE_FADE,
        CELL_REMOVE_STYLE_MOVE_OUT,
    }
}
