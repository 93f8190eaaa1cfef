/*
 * Keeps today's entry count per region. A region with no entry reads 0, and its first increment
 * stores 1.
 */
namespace Dravonix
{
    [System.Serializable]
    public class DataRegionHistory
    {
        public SerializableDictionary<int, int> regions_today_enter_count = new SerializableDictionary<int, int>();

        /// <summary>
        /// Overwrites any stored count, which is the only way here to lower or reset it.
        /// </summary>
        public void SetRegionTodayEnterCount(int regionid, int today_count)
        {
            regions_today_enter_count[regionid] = today_count;
        }

        public int GetRegionTodayEnterCount(int regionid)
        {
            int count = 0;
            regions_today_enter_count.TryGetValue(regionid, out count);
            return count;
        }

        public void AddRegionTodayEnterCount(int regionid)
        {
            if (regions_today_enter_count.ContainsKey(regionid))
            {
                regions_today_enter_count[regionid] += 1;
            }
            else
            {
                regions_today_enter_count[regionid] = 1;
            }
        }
    }
}
