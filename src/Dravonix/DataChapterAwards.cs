/*
 * Keeps the chapter reward list keyed by config id and builds it from Config.awardchapters in
 * OnInit. Each entry's state is then updated as dungeons are cleared or rewards are claimed. The
 * number of claimable rewards is cached: it is computed lazily on the first NumOfAwardNew call
 * after OnInit, and the state-changing methods do not recompute it, so callers refresh it with
 * RefreshNumOfAwardsNew. GetScrollBarPos turns the run of claimed rewards into a scroll position.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
    [ODataGenCode(DataGenCode.DEEP)]
    [Serializable]
    public class DataChapterAwards
    {
		public DataChapterAwards()
		{
			;
		}

        [XmlIgnore]
        public IEnumerable<DataChapterAwardItem> All
        {
            get
            {
                return awards.Values;
            }
        }

        /// <summary>
        /// Resets the cached count and builds an entry for every configured chapter. Any entry with
        /// the same id is overwritten, so its state goes back to invalid, while ids absent from
        /// config stay in the dictionary.
        /// </summary>
        public void OnInit()
        {
            hasRefreshNumOfAwardsNew = false;
            numOfAwardsNew = 0;
            foreach (var pair in Config.awardchapters)
            {
                var confChapter = pair.Value;
                var awardItem = new DataChapterAwardItem(confChapter);
                awards[confChapter.id]= awardItem;
            }
        }

        public float GetScrollBarPos()
        {
            int all = awards.Count;
            int got = 0;
            // Counts only the leading run of claimed entries, in the dictionary's enumeration
            // order, and stops at the first unclaimed one.
            foreach (DataChapterAwardItem awardItem in awards.Values)
            {
                if (awardItem.type != DataChapterAwardItem.ChapterAwardType.AwardValidAndGot)
                {
                    break;
                }
                got++;
            }

            if (got <= 0)
            {
                return 0.002f;
            }

            if (all < 6)
            {
                return 0.002f;
            }

            if (got >= all)
            {
                return 1.0f;
            }

            // Divides by all minus five; for example, 10 rewards with 3 leading claimed gives 3 /
            // 5 = 0.6. Fewer than six rewards, or none claimed, gives 0.002, and all claimed gives
            // 1.
            return ((float)got) / ((float)(all - 5));
        }

        public void RefreshWhenDungeonPass()
        {
            foreach (DataChapterAwardItem awardItem in awards.Values)
            {
                awardItem.RefreshWhenDungeonPass();
            }
        }

        public void OnAddGotAwardChapter(int id)
        {
            // Unknown ids are ignored.
            if (awards.ContainsKey(id))
            {
                awards[id].RefreshAwardType(true);
            }
        }

        public void RefreshNumOfAwardsNew()
        {
            hasRefreshNumOfAwardsNew = true;
            numOfAwardsNew          = 0;
            foreach (DataChapterAwardItem awardItem in awards.Values)
            {
                if (awardItem.type == DataChapterAwardItem.ChapterAwardType.AwardValidAndUnGot)
                {
                    numOfAwardsNew++;
                }
            }
        }

        public int NumOfAwardNew()
        {
            if (!hasRefreshNumOfAwardsNew)
            {
                RefreshNumOfAwardsNew();
            }
            return numOfAwardsNew;
        }

        private bool hasRefreshNumOfAwardsNew = false;
        public Int32 numOfAwardsNew          = 0;



        
        [ODataGenCode(DataGenCode.KEY, Order = 2)]
        public SerializableDictionary<int, DataChapterAwardItem> awards = new SerializableDictionary<int, DataChapterAwardItem>();
    }
}
