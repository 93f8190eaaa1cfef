/*
 * Keeps the login rewards keyed by config id together with the total login days, rebuilding them
 * from Config.awarddays in OnInit. OnSetTotalLoginDay re-derives every state without the claimed
 * flag, so claimed rewards read as claimable until OnAddGotAwardDay marks them again using the
 * stored day total. The claimable count is cached lazily and stays stale until
 * RefreshNumOfAwardsNew runs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
    [ODataGenCode(DataGenCode.DEEP)]
    [Serializable]
    public class DataLoginAwardDays
    {
        public int loginTotalDays;

        public DataLoginAwardDays() 
        { 
            ; 
        }

        [XmlIgnore]
        public IEnumerable<DataLoginAward> All
        {
            get
            {
                return awards.Values;
            }
        }

        public void OnInit()
        {
            hasRefreshNumOfAwardsNew = false;
            numOfAwardsNew = 0;
            // Entries with a configured id are replaced by fresh invalid ones, while ids missing
            // from config are kept.
            foreach (var pair in Config.awarddays)
            {
                var confAward = pair.Value;
                var awardItem = new DataLoginAward(confAward);
                awards[confAward.id]= awardItem;
            }
        }


        public float GetScrollBarPos()
        {
            int all = awards.Count;
            int got = 0;
            foreach (DataLoginAward awardItem in awards.Values)
            {
                if (awardItem.type != DataLoginAward.LoginAwardType.AwardValidAndGot)
                {
                    break;
                }
                got++;
            }

            if (got <= 0)
            {
                return 0.002f;
            }

            // This is checked before the size test, so a fully claimed list of fewer than six
            // rewards gives 1 rather than 0.002.
            if (got >= all)
            {
                return 1.0f;
            }

            if (all < 6)
            {
                return 0.002f;
            }

            // For example, 8 rewards with 2 leading claimed gives 2 / 3, about 0.67.
            return ((float)got) / ((float)(all - 5));
        }

        public void OnSetTotalLoginDay(int totalDays)
        {
            // Stored so that later claims in OnAddGotAwardDay judge validity against the same
            // total.
            loginTotalDays = totalDays;
            foreach (DataLoginAward awardItem in awards.Values)
            {
                awardItem.RefreshType(totalDays);
            }
        }

        public void OnAddGotAwardDay(int id)
        {
            if (awards.ContainsKey(id))
            {
                awards[id].RefreshType(loginTotalDays, true);
            }
        }

        public void RefreshNumOfAwardsNew()
        {
            hasRefreshNumOfAwardsNew = true;
            numOfAwardsNew = 0;
            foreach (DataLoginAward awardItem in awards.Values)
            {
                if (awardItem.type == DataLoginAward.LoginAwardType.AwardValidAndUnGot)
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
        public Int32 numOfAwardsNew = 0;

        [ODataGenCode(DataGenCode.KEY, Order = 2)]
        public SerializableDictionary<int, DataLoginAward> awards = new SerializableDictionary<int, DataLoginAward>();
    }
}
