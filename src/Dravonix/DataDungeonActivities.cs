/*
 * Holds the current dungeon activities keyed by activity id. OnSetDungeonActivities replaces the
 * whole set, so activities missing from the new list are dropped, and a repeated id keeps the last
 * one seen.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
    [ODataGenCode(DataGenCode.DEEP)]
    [Serializable]
    public class DataDungeonActivities
    {
        [ODataGenCode(DataGenCode.KEY, Order = 1)]
        public SerializableDictionary<int, DataDungeonActivity> awards = new SerializableDictionary<int, DataDungeonActivity>();

        public DataDungeonActivities() { ; }

        public void OnSetDungeonActivities(IEnumerable<DataDungeonActivity> activities)
        {
            awards.Clear();
            foreach (DataDungeonActivity activityItem in activities)
            {
                awards[activityItem.activityId] = activityItem;
            }
        }
    }
}
