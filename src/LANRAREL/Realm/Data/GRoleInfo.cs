/*
 * Carries a role's public summary: a one-byte role type, id, name, level, the main card and last
 * login time. Clone copies the values, keeps the immutable name and clones the card. marshal and
 * unmarshal move the six fields in the order byte, long, string, int, nested card, long. Friend
 * records and the role data's friend and applicant lists hold it.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GRoleInfo : LANRAREL.Common.MarshalData
    {
        public byte roletype;            //角色类型，player or NPC
        public long roleid;              //人物ID
        public string rolename;          //人物name
        public int level;                //等级
        public GCard main_card;          //出击卡
        public long last_login_time;     //上次登陆时间
        /// <summary>
        /// rolename starts empty and main_card is created here. This gives Clone's rolename.Clone()
        /// and main_card.Clone() calls objects to act on, and lets unmarshal decode the card in
        /// place.
        /// </summary>
        public GRoleInfo()
        {   roletype = 0;
            roleid = 0;
            rolename = string.Empty;
            level = 0;
            main_card = new GCard();
            last_login_time = 0;
        }

        public override Object Clone()
        {
            var o = new GRoleInfo
            {   roletype = roletype,
                roleid = roleid,
                rolename = (string)rolename.Clone(),
                level = level,
                main_card = (GCard)main_card.Clone(),
                last_login_time = last_login_time
            };
            return o;
        }

        public override string ToString()
        {   return "GRoleInfo" + " roletype=" + roletype  + " roleid=" + roleid  + " rolename=" + rolename  + " level=" + level  + " main_card=" + main_card  + " last_login_time=" + last_login_time  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(roletype);
            __os__.marshal(roleid);
            __os__.marshal(rolename);
            __os__.marshal(level);
            __os__.marshal(main_card);
            __os__.marshal(last_login_time);
            return __os__;
        }

        /// <summary>
        /// roletype is read first as a single byte. main_card is decoded in place between level and
        /// last_login_time, exactly where marshal wrote it.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   roletype  = __os__.unmarshal_byte();
            roleid  = __os__.unmarshal_long();
            rolename  = __os__.unmarshal_String();
            level  = __os__.unmarshal_int();
            __os__.unmarshal(main_card);
            last_login_time  = __os__.unmarshal_long();
            return __os__;
        }
    }
}
