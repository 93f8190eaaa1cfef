/*
 * Builds the monthly sign-in reward table keyed by day, filled from the month's config, with any
 * missing day up to thirty padded by an empty reward. The counters for signed days and claimed
 * days drive RefreshAwardType, which sets whether signing is still due and re-derives every day's
 * state. The claimable count is cached lazily and is recomputed only by RefreshNumOfAwardsNew.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
namespace Dravonix
{
    [ODataGenCode(DataGenCode.DEEP)]
    [Serializable]
    public class DataSignInDays
    {
        public bool needSignToday;  // 今天是否需要签到
        public int signedDaysCount; // 签到天数
        public int signedAndGainDaysCount; // 领到天数

        public const int MAX_SIGN_DAYS_ONE_MONTH = 30; // 一个月最多30天

        public DataSignInDays() 
        { 
            ; 
        }

        [XmlIgnore]
        public IEnumerable<DataSignItem> All
        {
            get
            {
                return awards.Values;
            }
        }

        public void OnInit(int year, int month)
        {
            hasRefreshNumOfAwardsNew = false;
            numOfAwardsNew = 0;
            // Selects only rows for the requested year and month, in day order; a day listed twice
            // keeps the later row.
            var items = from ConfAwardSign o in Config.awardsigns.Values where (o.year == year && o.month == month) orderby o.day select o;
            foreach (ConfAwardSign confSign in items.ToArray())
            {
                var signItem = new DataSignItem(confSign, confSign.show_real_icon);
                awards[confSign.day] = signItem;
            }

            // Pads days 1 to 30 with zero-value placeholders so the table has no gaps. Configured
            // days beyond 30 are kept as they are.
            for (int i = 1; i <= MAX_SIGN_DAYS_ONE_MONTH; ++i)
            {
                if (!awards.ContainsKey(i))
                {
                    var signItem = new DataSignItem(i, false);
                    awards[i] = signItem;
                }
            }
        }


        public void OnSetSignedDayCount(int count)
        {
            signedDaysCount = count;
        }

        public void OnSetSignedAndGainedDayCount(int count)
        {
            signedAndGainDaysCount = count;
        }

        public void OnSetNeedSignToday(bool need)
        {
            needSignToday = need;
        }

        public void RefreshAwardType()
        {
            // Signing counts as due only while fewer days are claimed than signed. For example, 5
            // signed and 4 claimed gives true; after the refresh, day 5 reads unclaimed, days 1 to
            // 4 claimed and later days invalid.
            needSignToday = (signedAndGainDaysCount >= signedDaysCount) ? false : true;

            foreach (DataSignItem awardItem in awards.Values)
            {
                awardItem.RefreshSignAwardType(signedDaysCount, signedAndGainDaysCount);
            }
        }

        public void RefreshNumOfAwardsNew()
        {
            hasRefreshNumOfAwardsNew = true;
            numOfAwardsNew = 0;
            foreach (DataSignItem awardItem in awards.Values)
            {
                if (awardItem.type == DataSignItem.SignAwardType.AwardUnGot)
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
        private Int32 numOfAwardsNew = 0;

        [ODataGenCode(DataGenCode.KEY, Order = 4)]
        public SerializableDictionary<int, DataSignItem> awards = new SerializableDictionary<int, DataSignItem>();
    }
}
