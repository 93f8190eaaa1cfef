/*
 * Generic static field that gives one shared value slot for each distinct T, TO type pair.
 */
namespace Dravonix
{
    public static class StaticTypeDictionary<T, TO>
    {
        public static TO value;
    }
}
