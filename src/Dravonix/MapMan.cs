/*
 * Indexes map regions from configuration and answers progress queries for the world map and for
 * activity regions. OnInit subscribes OnConfigLoaded, which rebuilds every lookup table on each
 * config load. Until that first load, the lookups return nothing and worldRegionInOrder is null.
 * The tables cover world regions in id order, activity regions, region-to-activity links,
 * dungeon-to-region links and the next-dungeon links. The progress queries combine these tables
 * with clear and access state from DungeonMan, and with the synced dungeon data, to derive region
 * states and the player's current world region and dungeon.
 */
using System.Collections.Generic;
using System.Linq;
using Dravonix.Unity;

namespace Dravonix
{
    /// <summary>
    /// Identifies an area by its kind and index. MapRegion creates one for each region.
    /// </summary>
    public class MapArea
    {
        public enum Type
        {
            World = 0,
            Activity = 1,
        }
        public Type type;
        public int areaIndex;

        public MapArea()
        {
        }

        /// <summary>
        /// Two nulls count as equal. Otherwise both the kind and the index must match.
        /// </summary>
        public static bool IsEqual(MapArea a, MapArea b)
        {
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            return a.type == b.type && a.areaIndex == b.areaIndex;
        }

        public bool IsActivity { get { return type == Type.Activity; } }
        public bool IsWorld { get { return type == Type.World; } }
    }


    /// <summary>
    /// World regions are indexed by their position in id order. Activity regions are indexed by
    /// GetRegionIndex of their activity config.
    /// </summary>
    public class MapMan : Bean<MapMan>
    {
        // 当MapArea为活动时的按序Index，需要保证顺序与客户端一致
        public const int ACTIVITY_ALLIANCE_INDEX = 0;
        public const int ACTIVITY_ENDLESS_INDEX = 1;
        public const int ACTIVITY_PETCHIPS_INDEX = 2;
        public const int ACTIVITY_PUZZLE_INDEX = 3;
        public const int ACTIVITY_PVP_INDEX = 4;
        public const int ACTIVITY_RANKING_INDEX = 5;
        public const int ACTIVITY_MARKET_INDEX = 6;

        /// <summary>
        /// The array is shared with callers of GetWorldRegions and is replaced, not edited, on each
        /// config load.
        /// </summary>
        ConfRegion[] worldRegionInOrder;

        readonly Dictionary<int, MapRegion> worldRegions = new Dictionary<int, MapRegion>(Int32EqualityComparer.Instance);
        readonly Dictionary<int, MapRegion> activityRegions = new Dictionary<int, MapRegion>(Int32EqualityComparer.Instance);
        readonly Dictionary<int,ConfActivityDungeon> regionToActivity = new Dictionary<int, ConfActivityDungeon>(Int32EqualityComparer.Instance);
        /// <summary>
        /// Built from world regions first and activity regions second, so a dungeon listed in both
        /// maps to its activity region.
        /// </summary>
        readonly Dictionary<int,MapRegion> dungeonToRegion = new Dictionary<int, MapRegion>(Int32EqualityComparer.Instance);
        /// <summary>
        /// Keyed by the predecessor dungeon id, with the dungeon that follows it as the value.
        /// </summary>
        readonly Dictionary<int,MapDungeon> nextWorldDungeon = new Dictionary<int, MapDungeon>(Int32EqualityComparer.Instance);

        public MapMan()
        {
        }

        public override void OnInit()
        {
            Config.OnConfigLoad += OnConfigLoaded;
        }

        /// <summary>
        /// 根据regionid获取MapRegion
        /// </summary>
        public MapRegion GetRegion(int regionid)
        {
            // World regions are checked before activity regions. An unknown id fails the assert
            // and returns null.
            if (this.worldRegions.ContainsKey(regionid))
            {
                return this.worldRegions[regionid];
            }
            else if (this.activityRegions.ContainsKey(regionid))
            {
                return this.activityRegions[regionid];
            }
            else
            {
                Global.Assert(false, "MapRegion {0} not found", regionid);
                return null;
            }
        }

        /// <summary>
        /// 获取当前的世界地图分区ID集合，该集合是按照"配置文件导出的区域ID排序"而得到的结果
        /// </summary>
        public ConfRegion[] GetWorldRegions()
        {
            return worldRegionInOrder;
        }

        public ConfRegion[] GetTestRegions()
        {
            // Filtered and sorted from config on every call rather than cached.
            return Config.regions.Values.Where(x => x.type == RegionType.REGION_TEST).OrderBy(x => x.id).ToArray();
        }

        /// <summary>
        /// 获取所有世界副本的id，该集合会随着副本的开放程度而有所扩大(副本开放因素会影响世界地图的区域开放，进而影响结果)
        /// </summary>
        public IEnumerable<int> GetWorldDungeons()
        {
            // All world regions are created with areaIndex 0, and OrderBy is stable, so this keeps
            // the dictionary's enumeration order. A region missing from config adds no dungeons.
            return this.worldRegions.Values.OrderBy(o =>
            {
                return o.area.areaIndex;
            }).SelectMany(o =>
            {
                var regionConf = Config.Get<ConfRegion>(o.regionid);
                return regionConf!=null ? regionConf.dungeon_ids : new List<int>();
            });
        }

        /// <summary>
        /// 获取所有活动副本的id，该集合会根据活动开放的时间而出现随机变化
        /// </summary>
        public IEnumerable<int> GetActivityDungeons()
        {
            // Dungeons from all activity regions are flattened, duplicates are removed, and the
            // ids are sorted ascending.
            return this.activityRegions.Values
                .SelectMany(o =>
                {
                    var regionConf = Config.Get<ConfRegion>(o.regionid);
                    return regionConf != null ? regionConf.dungeon_ids : new List<int>();
                }).Distinct()
                .OrderBy(o =>
                {
                    return o;
                });
        }

        /// <summary>
        /// 根据地图分区的ID获取关联的"活动副本信息"
        /// </summary>
        public ConfActivityDungeon GetActivity(int regionid)
        {
            if (regionToActivity.ContainsKey(regionid))
            {
                return regionToActivity[regionid];
            }
            return null;
        }

        public MapRegion GetRegionByDungeon(int dungeonId)
        {
            if (dungeonToRegion.ContainsKey(dungeonId))
            {
                return dungeonToRegion[dungeonId];
            }
            return null;
        }

        public MapDungeon GetNextDungeon(int dungeonId)
        {
            if (nextWorldDungeon.ContainsKey(dungeonId))
            {
                return nextWorldDungeon[dungeonId];
            }
            return null;
        }

        /// <summary>
        /// 获取当前的活动地图，所谓"活动"就是指"模式"，如锦标赛副本模式、无尽副本模式等。每一个活动是由活动天数判定的
        /// </summary>
        public Dictionary<int, MapRegion> GetActiveActivityRegions()
        {
            // The result is keyed by region index. If two open activities share an index, the one
            // enumerated later replaces the earlier one.
            var activeRegions = new Dictionary<int, MapRegion>(Int32EqualityComparer.Instance);
            foreach (var conf in Config.activitydungeons.Values)
            {
                if (conf.IsOpen())
                {
                    activeRegions[conf.GetRegionIndex()] = this.GetRegion(conf.region_id);
                }
            }
            return activeRegions;
        }

        /// <summary>
        /// 获取某个活动范围内当前活动的地图区域
        /// </summary>
        public List<MapRegion> GetActiveActivityRegions(int index)
        {
            // Unlike the dictionary overload, this keeps every open activity that has the given
            // index.
            var activeRegions = new List<MapRegion>();
            foreach (var conf in Config.activitydungeons.Values)
            {
                if (conf.IsOpen() && conf.GetRegionIndex() == index)
                {
                    activeRegions.Add(this.GetRegion(conf.region_id));
                }
            }
            return activeRegions;
        }

        /// <summary>
        /// 获取某个区域的攻略状态
        /// </summary>
        public MapRegionState GetRegionState(int regionId)
        {
            // A region missing from config is reported as Locked.
            var dungeonMan = Bean<DungeonMan>.Instance;
            var conf = Config.Get<ConfRegion>(regionId);
            if (conf == null)
            {
                return MapRegionState.Locked;
            }
            int clearCount = 0;
            int fullClearCount = 0;
            int inaccessibleCount = 0;
            foreach (int dungeonId in conf.dungeon_ids)
            {
                if (dungeonMan.IsCleared(dungeonId))
                {
                    ++clearCount;
                }
                if (dungeonMan.IsFullCleared(dungeonId))
                {
                    ++fullClearCount;
                }
                if (!dungeonMan.IsAccessible(dungeonId))
                {
                    ++inaccessibleCount;
                }
            }
            // Precedence is FullClear, then Clear, then Locked, then InProgress. Example: 3
            // dungeons, all cleared but only 2 full-cleared, gives Clear. An empty dungeon list
            // matches the first test and gives FullClear.
            if (fullClearCount == conf.dungeon_ids.Count)
            {
                return MapRegionState.FullClear;
            }
            if (clearCount == conf.dungeon_ids.Count)
            {
                return MapRegionState.Clear;
            }
            if (inaccessibleCount == conf.dungeon_ids.Count)
            {
                return MapRegionState.Locked;
            }
            return MapRegionState.InProgress;
        }

        /// <summary>
        /// 玩家所处的"当前世界区域"，若玩家在"探险模式下依次攻略所有的关卡"，那么Region表象必定是从原始区域一直到最后一个区域，依次类推
        /// </summary>
        public MapRegion GetCurrentWorldRegion()
        {
            // The result is the first InProgress world region in id order. When none is in
            // progress, for example when every region is cleared or locked, the last world region
            // is used.
            return GetFirstInProgressWorldRegion() ?? GetLastWorldRegion();
        }

        public MapRegion GetFirstActiveActivityRegion()
        {
            // First throws InvalidOperationException when no activity is currently open.
            return GetActiveActivityRegions().Values.First();
        }

        public MapDungeon GetMapDungeon(int dungeonid)
        {
            var region = GetRegionByDungeon(dungeonid);
            if (region != null)
            {
                return new MapDungeon{ dungeonid = dungeonid, regionid = region.regionid };
            }
            return null;
        }

        /// <summary>
        /// 获取当前世界地图关卡，该关卡是服务器同步玩家的关卡数据计算得出的
        /// </summary>
        public MapDungeon GetCurrentWorldDungeon()
        {
            // Clear state comes from the synced GameData dungeons here, not from DungeonMan. The
            // starting dungeon is skipped, and null is returned when every other dungeon in the
            // region is cleared.
            MapRegion region = GetCurrentWorldRegion();
            Global.Assert(region != null && region.Conf != null);
           
            foreach (var dungeon in region.Conf.dungeon_ids)
            {
                if (dungeon != Config.dungeonconst.dungeon_where_everything_begins
                    && !Bean<GameData>.Instance.net.dungeons.IsDungeonCleared(dungeon))
                {
                    return new MapDungeon { dungeonid = dungeon, regionid = region.regionid };
                }
            }
            return null;
        }

        /// <summary>
        /// 获取地图区域的关卡列表里最新的一个关卡
        /// </summary>
        public int GetNewestDungeonOfRegion(ConfRegion conf)
        {
            // A null region or a region with no dungeons yields 0.
            if(null == conf || conf.dungeon_ids.Count == 0) 
            {
                return 0;
            }
            var dungeonMan = Bean<DungeonMan>.Instance;
            //优先找未通关并且解锁了的
            foreach(var dungeonId in conf.dungeon_ids) 
            {
                if(!dungeonMan.IsCleared(dungeonId) && dungeonMan.IsAccessible(dungeonId)) 
                {
                    return dungeonId;
                }
            }
            // If every dungeon is cleared or locked, the last dungeon in the list is returned.
            int index = conf.dungeon_ids.Count - 1;
            return conf.dungeon_ids[index];
        }

        private void OnConfigLoaded()
        {
            // The array position in this id order becomes each world region's regionIndex.
            this.worldRegionInOrder = Config.regions.Values.Where(x => x.type == RegionType.REGION_WORLD_MAP).OrderBy(x => x.id).ToArray();

            worldRegions.Clear();
            for (int i = 0; i < worldRegionInOrder.Count(); i++)
            {
                this.worldRegions[worldRegionInOrder[i].id] = new MapRegion(MapArea.Type.World, 0, i, worldRegionInOrder[i].id);
            }
            // Activity regions are keyed by region_id, so two activities sharing a region keep
            // only the later one.
            activityRegions.Clear();
            foreach (var pair in Config.activitydungeons)
            {
                var activityDungeon = pair.Value;
                this.activityRegions[activityDungeon.region_id] = new MapRegion(MapArea.Type.Activity, 0, activityDungeon.GetRegionIndex(), activityDungeon.region_id);
            }

            regionToActivity.Clear();
            foreach (var pair in Config.activitydungeons)
            {
                var activity = pair.Value;
                regionToActivity[activity.region_id] = activity;
            }
            dungeonToRegion.Clear();
            foreach (var pair in worldRegions)
            {
                var region = pair.Value;
                foreach (var dungeon in region.Conf.dungeon_ids)
                {
                    dungeonToRegion[dungeon] = region;
                }
            }
            // This runs after the world loop, so activity regions win any dungeon id that also
            // appears on the world map.
            foreach (var pair in activityRegions)
            {
                var region = pair.Value;
                foreach (var dungeon in region.Conf.dungeon_ids)
                {
                    dungeonToRegion[dungeon] = region;
                }
            }
            nextWorldDungeon.Clear();
            foreach (var pair in worldRegions)
            {
                var region = pair.Value;
                foreach (var dungeon in region.Conf.dungeon_ids)
                {
                    var dungeonConf = Config.Get<ConfDungeon>(dungeon);
                    // Example: if dungeon 102 lists 101 as its predecessor, then
                    // GetNextDungeon(101) returns 102. If two dungeons share a predecessor, the
                    // one enumerated later is kept.
                    if (dungeonConf != null && dungeonConf.pre_dungeon_id != 0)
                    {
                        var preDungeon = new MapDungeon{ dungeonid = dungeon, regionid = region.regionid };
                        nextWorldDungeon[dungeonConf.pre_dungeon_id] = preDungeon;
                    }
                }
            }
        }

        /// <summary>
        /// Each region's state is recomputed from dungeon progress on every scan.
        /// </summary>
        MapRegion GetFirstInProgressWorldRegion()
        {
            for (int i = 0; i < worldRegionInOrder.Length; ++i)
            {
                if (GetRegionState(worldRegionInOrder[i].id) == MapRegionState.InProgress)
                {
                    return GetRegion(worldRegionInOrder[i].id);
                }
            }
            return null;
        }

        MapRegion GetLastWorldRegion()
        {
            var conf = worldRegionInOrder.LastOrDefaultEx();
            return GetRegion(conf.id);
        }
    }

    /// <summary>
    /// Links a region id to its area and index. Conf looks up the config again on every access.
    /// </summary>
    public class MapRegion
    {
        public MapArea area;
        public int regionIndex;
        public int regionid;

        public MapRegion(MapArea.Type type, int areaIndex, int regionIndex, int regionid)
        {
            area = new MapArea{type = type, areaIndex = areaIndex};
            this.regionIndex = regionIndex;
            this.regionid = regionid;
        }

        public bool IsActivity
        {
            get { return area.IsActivity; }
        }

        public bool IsWorld
        {
            get { return area.IsWorld; }
        }

        public ConfRegion Conf
        {
            get { return Config.Get<ConfRegion>(regionid); }
        }

        public bool IsEqual(MapRegion region)
        {
            // Only regionid is compared. The area and index are ignored.
            return region != null && regionid == region.regionid;
        }
    }
}
