/*
 * Aggregates everything stored for one role: the base record, status, teams, dungeon and region
 * histories, card pocket, items, current dungeon id, friends, friend applications and mails. The
 * constructor creates every nested object and list. Clone copies each member through its own
 * Clone. marshal and unmarshal walk eleven members in one fixed order, and each nested member
 * writes its own fields in turn. Only dungeonid is a plain value; every other member is decoded in
 * place, so each must hold an object when unmarshal runs.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GRoleData : LANRAREL.Common.MarshalData
    {
        public GRoleBase rolebase;   //角色数据
        public GRoleStatus rolestatus;  //角色状态
        public LANRAREL.Common.RpcDataVector<GTeam> roleteams;   //角色队伍信息
        public LANRAREL.Common.RpcDataVector<GDungeonHistory> roledungeonhistory;   //副本首通纪录
        public LANRAREL.Common.RpcDataVector<GRegionHistory> roleregionhistory;   //region历史纪录
        public GCardPocket rolecardpocket;   //角色卡包数据
        public LANRAREL.Common.RpcDataVector<GItem> roleitems;   //角色items
        public int dungeonid;          //当前副本ID
        public LANRAREL.Common.RpcDataVector<GRoleInfo> friends;    //好友列表
        public LANRAREL.Common.RpcDataVector<GRoleInfo> applylist;  //好友申请列表
        public LANRAREL.Common.RpcDataVector<GMail> mails;  //邮件记录
        /// <summary>
        /// All ten nested members are allocated here, which gives unmarshal objects to decode into
        /// and gives Clone a non-null member to call Clone on for each one.
        /// </summary>
        public GRoleData()
        {   rolebase = new GRoleBase();
            rolestatus = new GRoleStatus();
            roleteams = new LANRAREL.Common.RpcDataVector<GTeam>();
            roledungeonhistory = new LANRAREL.Common.RpcDataVector<GDungeonHistory>();
            roleregionhistory = new LANRAREL.Common.RpcDataVector<GRegionHistory>();
            rolecardpocket = new GCardPocket();
            roleitems = new LANRAREL.Common.RpcDataVector<GItem>();
            dungeonid = 0;
            friends = new LANRAREL.Common.RpcDataVector<GRoleInfo>();
            applylist = new LANRAREL.Common.RpcDataVector<GRoleInfo>();
            mails = new LANRAREL.Common.RpcDataVector<GMail>();
        }

        /// <summary>
        /// Each member object is replaced by its Clone result, so the copy does not share the base
        /// record, status or card pocket instances with the original.
        /// </summary>
        public override Object Clone()
        {
            var o = new GRoleData
            {   rolebase = (GRoleBase)rolebase.Clone(),
                rolestatus = (GRoleStatus)rolestatus.Clone(),
                roleteams = (LANRAREL.Common.RpcDataVector<GTeam>)roleteams.Clone(),
                roledungeonhistory = (LANRAREL.Common.RpcDataVector<GDungeonHistory>)roledungeonhistory.Clone(),
                roleregionhistory = (LANRAREL.Common.RpcDataVector<GRegionHistory>)roleregionhistory.Clone(),
                rolecardpocket = (GCardPocket)rolecardpocket.Clone(),
                roleitems = (LANRAREL.Common.RpcDataVector<GItem>)roleitems.Clone(),
                dungeonid = dungeonid,
                friends = (LANRAREL.Common.RpcDataVector<GRoleInfo>)friends.Clone(),
                applylist = (LANRAREL.Common.RpcDataVector<GRoleInfo>)applylist.Clone(),
                mails = (LANRAREL.Common.RpcDataVector<GMail>)mails.Clone()
            };
            return o;
        }

        public override string ToString()
        {   return "GRoleData" + " rolebase=" + rolebase  + " rolestatus=" + rolestatus  + " roleteams=" + roleteams  + " roledungeonhistory=" + roledungeonhistory  + " roleregionhistory=" + roleregionhistory  + " rolecardpocket=" + rolecardpocket  + " roleitems=" + roleitems  + " dungeonid=" + dungeonid  + " friends=" + friends  + " applylist=" + applylist  + " mails=" + mails  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(rolebase);
            __os__.marshal(rolestatus);
            __os__.marshal(roleteams);
            __os__.marshal(roledungeonhistory);
            __os__.marshal(roleregionhistory);
            __os__.marshal(rolecardpocket);
            __os__.marshal(roleitems);
            // dungeonid sits between roleitems and friends as a single int. That is why unmarshal
            // assigns it at the same point instead of decoding it in place.
            __os__.marshal(dungeonid);
            __os__.marshal(friends);
            __os__.marshal(applylist);
            __os__.marshal(mails);
            return __os__;
        }

        /// <summary>
        /// Mirrors marshal step by step. For example, a reader that skipped the roleregionhistory
        /// step would hand its bytes to rolecardpocket, and every later member would be misread.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.unmarshal(rolebase);
            __os__.unmarshal(rolestatus);
            __os__.unmarshal(roleteams);
            __os__.unmarshal(roledungeonhistory);
            __os__.unmarshal(roleregionhistory);
            __os__.unmarshal(rolecardpocket);
            __os__.unmarshal(roleitems);
            dungeonid  = __os__.unmarshal_int();
            __os__.unmarshal(friends);
            __os__.unmarshal(applylist);
            __os__.unmarshal(mails);
            return __os__;
        }
    }
}
