/*
 * A compact friend record holding only a role id and a friend point value, serialized as a long
 * then an int. It carries no nested role data, so Clone copies just the two values.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GFriendSimple : LANRAREL.Common.MarshalData
    {
        public long roleid;      //角色ID
        public int friendpoint;     //友情点
        public GFriendSimple()
        {   roleid = 0;
            friendpoint = 0;
        }
        
        public override Object Clone()
        {
            var o = new GFriendSimple
            {   roleid  = roleid,
                friendpoint = friendpoint
            };
            return o;
        }

        public override string ToString()
        {   return "GFriendSimple" + " roleid=" + roleid  + " friendpoint=" + friendpoint  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(roleid);
            __os__.marshal(friendpoint);
            return __os__;
        }

        /// <summary>
        /// roleid must be read as a long before friendpoint is read as an int, using the same
        /// widths and order that marshal used.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   roleid  = __os__.unmarshal_long();
            friendpoint  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
