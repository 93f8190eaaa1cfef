/*
 * Holds one activity's schedule record and moves it through the LANRAREL.Common stream. The
 * constructor zeroes every field and Clone copies them into a new instance. marshal and unmarshal
 * write and read the same seven fields in the same order, so an instance filled by unmarshal
 * matches the one that was marshalled.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GActivity : LANRAREL.Common.MarshalData
    {
        public int activity_id;    //活动id
        public int activity_type;  //活动类型 1全服友情点 2商店折扣 3家族经验
        public long begin_date;    //开始日期
        public long end_date;      //结束日期
        public long begin_time;    //开始时间
        public long end_time;      //结束时间
        public int day_of_week;    //每周循环时间 0 表示目前没有

        /// <summary>
        /// Zero is the default for each field, so a freshly built instance has day_of_week 0, which
        /// the field's own note reads as no weekly repeat.
        /// </summary>
        public GActivity()
        {   activity_id = 0;
            activity_type = 0;
            begin_date = 0;
            end_date = 0;
            begin_time = 0;
            end_time = 0;
            day_of_week = 0;
        }

        /// <summary>
        /// Every field is a value type, so this field-by-field copy is complete and shares nothing
        /// with the source.
        /// </summary>
        public override Object Clone()
        {
            var o = new GActivity
            {   activity_id  = activity_id,
                activity_type = activity_type,
                begin_date = begin_date,
                end_date = end_date,
                begin_time = begin_time,
                end_time = end_time,
                day_of_week = day_of_week
            };
            return o;
        }

        public override string ToString()
        {   return "GActivity" + " activity_id=" + activity_id  + " activity_type=" + activity_type  + " begin_date=" + begin_date  + " end_date=" + end_date  + " begin_time=" + begin_time  + " end_time=" + end_time  + " day_of_week=" + day_of_week  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(activity_id);
            // The marshal overload is picked by each field's declared type: two ints, then four
            // longs, then one int. Changing a field's type changes what is written, and unmarshal
            // must change with it.
            __os__.marshal(activity_type);
            __os__.marshal(begin_date);
            __os__.marshal(end_date);
            __os__.marshal(begin_time);
            __os__.marshal(end_time);
            __os__.marshal(day_of_week);
            return __os__;
        }

        /// <summary>
        /// Reads must mirror marshal exactly: int, int, four longs, int. Reading a long where an
        /// int was written would shift every later field.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   activity_id  = __os__.unmarshal_int();
            activity_type  = __os__.unmarshal_int();
            begin_date  = __os__.unmarshal_long();
            end_date  = __os__.unmarshal_long();
            begin_time  = __os__.unmarshal_long();
            end_time  = __os__.unmarshal_long();
            day_of_week  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
