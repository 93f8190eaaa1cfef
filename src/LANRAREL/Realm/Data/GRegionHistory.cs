/*
 * Keeps a region id and a daily counter as two ints. Clone copies them, and they are serialized in
 * declaration order through the LANRAREL.Common stream.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GRegionHistory : LANRAREL.Common.MarshalData
    {
        public int regionid;  //region id
        public int today_count;    //today free battle count
        /// <summary>
        /// Both values start at zero. This class has no reset logic, so the daily counter changes
        /// only where other code assigns it.
        /// </summary>
        public GRegionHistory()
        {   regionid = 0;
            today_count = 0;
        }

        public override Object Clone()
        {
            var o = new GRegionHistory
            {   regionid = regionid,
                today_count = today_count
            };
            return o;
        }

        public override string ToString()
        {   return "GRegionHistory" + " regionid=" + regionid  + " today_count=" + today_count  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(regionid);
            __os__.marshal(today_count);
            return __os__;
        }

        /// <summary>
        /// regionid is read before today_count, matching marshal. Both are ints, so swapping them
        /// would not fail but would mix up the id and the count.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   regionid  = __os__.unmarshal_int();
            today_count  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
