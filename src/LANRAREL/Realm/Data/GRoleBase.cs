/*
 * Holds a role's core account record: id, name, cash with two related int values, last login time,
 * invite code and starting card id. Strings start empty, and Clone copies all eight fields,
 * sharing the immutable strings. marshal and unmarshal run the fields in declaration order: a
 * long, a string, three ints, a long, a string and an int.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GRoleBase : LANRAREL.Common.MarshalData
    {
        public long roleid;               //人物ID
        public string rolename;           //人物name
        public int cash;                  //cash
        /// <summary>
        /// cash_add and cash_status are plain ints serialized right after cash. This class gives
        /// them no further meaning.
        /// </summary>
        public int cash_add;
        public int cash_status;
        public long last_login_time;      //上次登陆时间
        public string invite_code;        //邀请码
        public int init_cardid;           //初始卡牌
        /// <summary>
        /// Both strings start as string.Empty because Clone calls Clone on them, which would throw
        /// a NullReferenceException on null.
        /// </summary>
        public GRoleBase()
        {   roleid = 0;
            rolename = string.Empty;
            cash = 0;
            cash_add = 0;
            cash_status = 0;
            last_login_time = 0;
            invite_code = string.Empty;
            init_cardid = 0;
        }

        public override Object Clone()
        {
            var o = new GRoleBase
            {   roleid = roleid,
                rolename = (string)rolename.Clone(),
                cash = cash,
                cash_add = cash_add,
                cash_status = cash_status,
                last_login_time = last_login_time,
                invite_code = (string)invite_code.Clone(),
                init_cardid = init_cardid
            };
            return o;
        }

        public override string ToString()
        {   return "GRoleBase" + " roleid=" + roleid  + " rolename=" + rolename  + " cash=" + cash  + " cash_add=" + cash_add  + " cash_status=" + cash_status  + " last_login_time=" + last_login_time  + " invite_code=" + invite_code  + " init_cardid=" + init_cardid  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(roleid);
            __os__.marshal(rolename);
            __os__.marshal(cash);
            __os__.marshal(cash_add);
            __os__.marshal(cash_status);
            __os__.marshal(last_login_time);
            __os__.marshal(invite_code);
            __os__.marshal(init_cardid);
            return __os__;
        }

        /// <summary>
        /// The read order must equal marshal's. A new field has to be added at the same position in
        /// both methods; otherwise every later field shifts, for example invite_code being read
        /// from bytes meant for another field.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   roleid  = __os__.unmarshal_long();
            rolename  = __os__.unmarshal_String();
            cash  = __os__.unmarshal_int();
            cash_add  = __os__.unmarshal_int();
            cash_status  = __os__.unmarshal_int();
            last_login_time  = __os__.unmarshal_long();
            invite_code  = __os__.unmarshal_String();
            init_cardid  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
