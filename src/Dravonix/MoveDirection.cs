/*
 * Defines move directions and reverses the four compass ones.
 */
namespace Dravonix
{
    public enum MoveDirection
    {
        MOVE_NONE = 0,
        MOVE_UP = 1,
        MOVE_RIGHT = 2,
        MOVE_DOWN = 3,
        MOVE_LEFT = 4,
        MOVE_SKILL = 5,
        MOVE_DIRECT = 6,
    };

    public static class MoveDirectionExtension
    {
        /// <summary>
        /// Up and down swap, as do left and right. MOVE_NONE, MOVE_SKILL and MOVE_DIRECT have no
        /// opposite and give MOVE_NONE.
        /// </summary>
        public static MoveDirection Reverse(this MoveDirection dir)
        {
            switch (dir)
            {
                case MoveDirection.MOVE_DOWN: return MoveDirection.MOVE_UP;
                case MoveDirection.MOVE_UP: return MoveDirection.MOVE_DOWN;
                case MoveDirection.MOVE_LEFT: return MoveDirection.MOVE_RIGHT;
                case MoveDirection.MOVE_RIGHT: return MoveDirection.MOVE_LEFT;
                default: return MoveDirection.MOVE_NONE;
            }
        }
    }
}
