/*
 * Checks for UI atlases still loaded in memory and reports what may hold them. TakeSample records
 * the names of all loaded UIAtlas objects except a fixed set of always-loaded ones. If any remain,
 * LogIfLastSampleLeak walks BeanMan.Instance with BeanLeakCheck and logs the atlas names together
 * with each marked field whose value counts as leaked. The report reflects the moment TakeSample
 * last ran.
 */
using System;
using System.Linq;
using UnityEngine;
using Dravonix.UI;
using Dravonix;

namespace Dravonix.Unity
{
    public class LeakReportMan : Bean<LeakReportMan>
    {
        public LeakReportMan() { }

        public void TakeSample()
        {
            lastSample = new LeakSample();
        }

        public bool IsLastSampleLeaked()
        {
            return lastSample != null && lastSample.IsLeaked();
        }

        public void LogIfLastSampleLeak()
        {
            if (IsLastSampleLeaked())
            {
                BeanLeakCheck checker = new BeanLeakCheck();
                // A new checker each time keeps visited objects and tables from earlier runs out
                // of the result; the empty root path makes every reported path start with a dot.
                checker.CheckChildrenLeak(string.Empty, BeanMan.Instance);

                LogMan.Error("Leaked: [{0}]\nFound leaksource [{1}]", string.Join(",", lastSample.LeakedAssets()), string.Join(",", checker.Leaked().Select(o => string.Format("{0}({1})", o.Key, checker.LeakReason(o.Value))).ToArray()));
            }
        }
        public string LeakInfo()
        {
			// Requires TakeSample to have run at least once.
			return string.Join(",", lastSample.LeakedAssets());
        }
        LeakSample lastSample;
    }
    public class LeakSample
    {
        public LeakSample()
        {
            // FindObjectsOfTypeAll also returns inactive objects and assets not in a scene, so any
            // loaded atlas is counted.
            var all = Resources.FindObjectsOfTypeAll(typeof(UIAtlas));
            leakedAtlases = all.Select(o => o as UIAtlas).Where(o => !IsStaticAtals(o)).Select(o => o.name).ToArray();
        }
        public bool IsLeaked()
        {
            return leakedAtlases.Length > 0;
        }
        public string[] LeakedAssets()
        {
            return leakedAtlases;
        }

        static readonly string[] staticAtlases = new string[] { "Cards1", "Cards2", "Cards3", "Items" };

        bool IsStaticAtals(UIAtlas uiAtlas)
        {
            // Returning true for null filters out failed casts before .name is read.
            if (uiAtlas == null)
            {
                return true;
            }
            return Array.IndexOf(staticAtlases, uiAtlas.name) != -1;
        }

        readonly string[] leakedAtlases;
    }
}
