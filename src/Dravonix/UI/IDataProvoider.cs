/*
 * Read-only indexed source of untyped items, with a count and lookup by position.
 */
namespace Dravonix.UI 
{
    public interface IDataProvoider
    {
        int Count { get; }
        object this[int index] { get; }
    }
}
