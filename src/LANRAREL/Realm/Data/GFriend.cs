/*
 * Pairs a friend's role summary with a friend point value, serializing the nested role first and
 * then the int. Clone copies the role through GRoleInfo.Clone.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GFriend : LANRAREL.Common.MarshalData
    {
        public GRoleInfo role;       //角色公共信息
        public int friendpoint;     //友情点
        public GFriend()
        {   role = new GRoleInfo();
            friendpoint = 0;
        }

        public override Object Clone()
        {
            var o = new GFriend
            {   role = (GRoleInfo)role.Clone(),
                friendpoint = friendpoint
            };
            return o;
        }

        public override string ToString()
        {   return "GFriend" + " role=" + role  + " friendpoint=" + friendpoint  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(role);
            __os__.marshal(friendpoint);
            return __os__;
        }

        /// <summary>
        /// role is decoded into the existing GRoleInfo before friendpoint is read, matching
        /// marshal's order.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.unmarshal(role);
            friendpoint  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
