namespace Dravonix
{
    /// <summary>
    /// The direction a cell moves on the board.
    /// </summary>
    public enum MoveDirection
    {
        MOVE_NONE,
        MOVE_LEFT,
        MOVE_RIGHT,
        MOVE_DOWN,
        MOVE_UP,
    }
}
