/*
 * Region progress ordered from 0, locked, to 3, fully cleared, so the values compare numerically.
 */
namespace Dravonix.Unity
{
    public enum MapRegionState
    {
        Locked = 0,
        InProgress = 1,
        Clear = 2,
        FullClear = 3,
    }
}
