/*
 * Tracks one dungeon's per-role record as five ints: its id, a status value, the total run count
 * and two daily counters. Clone copies the values, and marshal and unmarshal move them in
 * declaration order.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GDungeonHistory : LANRAREL.Common.MarshalData
    {
        public int dungeonid; //副本id
        public int status;    //副本status
        public int count;     //副本总次数
        public int today_count;  //副本今日次数
        public int today_cash_count;  //副本今日cash购买次数

        /// <summary>
        /// All counters start at zero. Nothing in this class resets the daily counters, so any
        /// daily reset happens where other code assigns them.
        /// </summary>
        public GDungeonHistory()
        {   dungeonid = 0;
            status = 0;
            count = 0;
            today_count = 0;
            today_cash_count = 0;
        }

        public override Object Clone()
        {
            var o = new GDungeonHistory
            {   dungeonid  = dungeonid,
                status = status,
                count = count,
                today_count = today_count,
                today_cash_count = today_cash_count
            };
            return o;
        }

        public override string ToString()
        {   return "GDungeonHistory" + " dungeonid=" + dungeonid  + " status=" + status  + " count=" + count  + " today_count=" + today_count  + " today_cash_count=" + today_cash_count  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(dungeonid);
            __os__.marshal(status);
            __os__.marshal(count);
            __os__.marshal(today_count);
            __os__.marshal(today_cash_count);
            return __os__;
        }

        /// <summary>
        /// Five ints are read in marshal's order. Because they share a type, reordering one side
        /// would swap counters such as count and today_count without any error.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   dungeonid  = __os__.unmarshal_int();
            status  = __os__.unmarshal_int();
            count  = __os__.unmarshal_int();
            today_count  = __os__.unmarshal_int();
            today_cash_count  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
