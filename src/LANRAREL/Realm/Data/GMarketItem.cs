/*
 * Records sales of one shop entry: its market id, the number sold and the last purchase time.
 * These are serialized as int, int, long in that order, and Clone copies the three values into a
 * new instance.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GMarketItem : LANRAREL.Common.MarshalData
    {
        public int marketid;     //商店商品ID
        public int sale_count;   //已售数量
        public long sale_time;   //最后购买时间
        public GMarketItem()
        {   marketid = 0;
            sale_count = 0;
            sale_time = 0;
        }

        public override Object Clone()
        {
            var o = new GMarketItem
            {   marketid = marketid,
                sale_count = sale_count,
                sale_time = sale_time
            };
            return o;
        }

        public override string ToString()
        {   return "GMarketItem" + " marketid=" + marketid  + " sale_count=" + sale_count  + " sale_time=" + sale_time  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(marketid);
            __os__.marshal(sale_count);
            __os__.marshal(sale_time);
            return __os__;
        }

        /// <summary>
        /// sale_time is the only long and is read last. Reading it as an int, or before sale_count,
        /// would misalign the record against what marshal wrote.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   marketid  = __os__.unmarshal_int();
            sale_count  = __os__.unmarshal_int();
            sale_time  = __os__.unmarshal_long();
            return __os__;
        }
    }
}
