/*
 * Records per-dungeon progress as DungeonStatus flags, along with today's entry and cash-entry
 * counts, and answers progress queries for single dungeons and whole regions. The visited and
 * cleared setters combine flags with bitwise OR, so they keep any star bits already stored.
 * SetDungeonStatus overwrites the whole value. Dungeons with no entry read as New status with zero
 * counts. Region queries take the dungeon id list from ConfRegion and apply the per-dungeon checks
 * to each id.
 */
using System.Linq;

namespace Dravonix
{
    [System.Serializable]
    public class DataDungeonHistory
    {
        public SerializableDictionary<int, DungeonStatus> dungeons = new SerializableDictionary<int, DungeonStatus>();
        /// <summary>
        /// This class never clears these counts. SetDungeonTodayEnterCount overwrites both counts
        /// for a dungeon at once.
        /// </summary>
        public SerializableDictionary<int, int> dungeons_today_enter_count = new SerializableDictionary<int, int>();
        public SerializableDictionary<int, int> dungeons_today_cash_count = new SerializableDictionary<int, int>();

        public void SetDungeonStatus(int dungeonId, DungeonStatus status)
        {
            dungeons[dungeonId] = status;
        }

        public void SetDungeonTodayEnterCount(int dungeonid, int today_count, int today_cash_count)
        {
            dungeons_today_enter_count[dungeonid] = today_count;
            dungeons_today_cash_count[dungeonid] = today_cash_count;
        }

        public void AddDungeonTodayEnterCount(int dungeonid)
        {
            if (dungeons_today_enter_count.ContainsKey(dungeonid))
            {
                dungeons_today_enter_count[dungeonid] += 1;
            }
            else
            {
                dungeons_today_enter_count[dungeonid] = 1;
            }
        }

        /// <summary>
        /// A dungeon with no entry starts at -1, so a later AddDungeonTodayEnterCount brings it
        /// back to 0.
        /// </summary>
        public void DecDungeonTodayEnterCount(int dungeonid)
        {
            if (dungeons_today_enter_count.ContainsKey(dungeonid))
            {
                dungeons_today_enter_count[dungeonid] -= 1;
            }
            else
            {
                dungeons_today_enter_count[dungeonid] = -1;
            }
        }

        public void AddDungeonTodayCashCount(int dungeonid)
        {
            if (dungeons_today_cash_count.ContainsKey(dungeonid))
            {
                dungeons_today_cash_count[dungeonid] += 1;
            }
            else
            {
                dungeons_today_cash_count[dungeonid] = 1;
            }
        }

        /// <summary>
        /// An unknown dungeon reads 0.
        /// </summary>
        public int GetDungeonTodayEnterCount(int dungeonid)
        {
            int count = 0;
            dungeons_today_enter_count.TryGetValue(dungeonid, out count);
            return count;
        }

        public int GetDungeonTodayCashCount(int dungeonid)
        {
            int count = 0;
            dungeons_today_cash_count.TryGetValue(dungeonid, out count);
            return count;
        }

        public void SetDungeonVisited(int dungeonId)
        {
            if (!dungeons.ContainsKey(dungeonId))
                dungeons[dungeonId] = DungeonStatus.Visited;
            else
                dungeons[dungeonId] |= DungeonStatus.Visited;
        }

        public void SetDungeonCleared(int dungeonId)
        {
            if (!dungeons.ContainsKey(dungeonId))
                dungeons[dungeonId] = DungeonStatus.Cleared;
            else
                dungeons[dungeonId] |= DungeonStatus.Cleared;
        }

        /// <summary>
        /// Requires every bit of AllStar, not just one of them.
        /// </summary>
        public bool IsDungeonFullCleared(int dungeonId)
        {
            DungeonStatus s;
            return dungeons.TryGetValue(dungeonId, out s) && (s & DungeonStatus.AllStar) == DungeonStatus.AllStar;
        }

        public bool IsDungeonCleared(int dungeonId)
        {
            DungeonStatus s;
            return dungeons.TryGetValue(dungeonId, out s) && (s & DungeonStatus.Cleared) != 0;
        }

        public DungeonStatus GetDungeonStatus(int dungeonId)
        {
            DungeonStatus s;
            return dungeons.TryGetValue(dungeonId, out s) ? s : DungeonStatus.New;
        }

        /// <summary>
        /// True when no status is stored or the stored value is exactly New; any set flag makes it
        /// false.
        /// </summary>
        public bool IsNewDungeon(int dungeonId)
        {
            DungeonStatus s;
            return !dungeons.TryGetValue(dungeonId, out s) || s == DungeonStatus.New;
        }

        /// <summary>
        /// The star index is zero-based: 0 checks Cleared, 1 checks Star2 and 2 checks Star3. Other
        /// values and unknown dungeons give false.
        /// </summary>
        public bool HasGotStar(int dungeonId, int star)
        {
            DungeonStatus s;
            if (!dungeons.TryGetValue(dungeonId, out s))
                return false;

            switch (star)
            {
                case 0:
                    return (s & DungeonStatus.Cleared) != 0;
                case 1:
                    return (s & DungeonStatus.Star2) != 0;
                case 2:
                    return (s & DungeonStatus.Star3) != 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A missing region config gives false. A region with an empty id list counts as cleared,
        /// because All is true on an empty sequence.
        /// </summary>
        public bool IsRegionCleared(int regionid)
        {
            ConfRegion region = Config.Get<ConfRegion>(regionid);
            if (region == null) return false;
            return region.dungeon_ids.All(IsDungeonCleared);
        }

        /// <summary>
        /// Any is false on an empty id list.
        /// </summary>
        public bool IsRegionHasNewDungeon(int regionid)
        {
            ConfRegion region = Config.Get<ConfRegion>(regionid);
            if (region == null) return false;
            return region.dungeon_ids.Any(IsNewDungeon);
        }
    }
}
