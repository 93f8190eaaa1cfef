/*
 * Represents an item id with a quantity and serializes them as two ints. Battle drops, awards,
 * mails and the role's item list embed or list it.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GItem : LANRAREL.Common.MarshalData
    {
        public int itemid;   //道具id
        public int count;    //道具数量
        public GItem()
        {   itemid = 0;
            count = 0;
        }

        public override Object Clone()
        {
            var o = new GItem
            {   itemid  = itemid,
                count = count
            };
            return o;
        }

        public override string ToString()
        {   return "GItem" + " itemid=" + itemid  + " count=" + count  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(itemid);
            __os__.marshal(count);
            return __os__;
        }

        /// <summary>
        /// itemid precedes count, as in marshal. Both are ints, so a swapped order would silently
        /// turn an id into a quantity.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   itemid  = __os__.unmarshal_int();
            count  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
