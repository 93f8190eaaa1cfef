namespace Dravonix
{
    /// <summary>
    /// The result of checking a swap. FixLeft and FixRight are used when no move is possible.
    /// </summary>
    public enum BoardSwapState //api of the downer data
    {
        Swapable,
        NotSwapable,

        InvalidMove,
        FixLeft, //when user can not move, use this to fix cards to left
        FixRight, //when user can not move, use this to fix cards to right
    }
}
