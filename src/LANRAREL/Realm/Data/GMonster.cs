/*
 * Describes one monster by id, with a one-byte flag for whether it drops a reward, serialized as
 * an int followed by a byte. Clone copies both values.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GMonster : LANRAREL.Common.MarshalData
    {
        public int monsterid;     //怪物id
        public byte dropped;      //是否掉落奖励
        public GMonster()
        {   monsterid = 0;
            dropped = 0;
        }

        public override Object Clone()
        {
            var o = new GMonster
            {   monsterid = monsterid,
                dropped = dropped
            };
            return o;
        }

        public override string ToString()
        {   return "GMonster" + " monsterid=" + monsterid  + " dropped=" + dropped  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(monsterid);
            __os__.marshal(dropped);
            return __os__;
        }

        /// <summary>
        /// dropped is read with unmarshal_byte to match the byte overload marshal used. This class
        /// gives no meaning to particular flag values.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   monsterid  = __os__.unmarshal_int();
            dropped  = __os__.unmarshal_byte();
            return __os__;
        }
    }
}
