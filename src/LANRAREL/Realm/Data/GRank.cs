/*
 * Holds one leaderboard entry: its kind, ids, score value, name, level, current and previous rank,
 * and a list of team members. The constructor sets name to empty and creates the team list. Clone
 * copies the values and clones the name and the list. marshal and unmarshal handle nine fields in
 * one order that mixes a byte, ints, longs, a string and a list.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GRank : LANRAREL.Common.MarshalData
    {
        public byte type;       //排行榜本身的类型，0玩家排行，1队伍排行, 2 region进度排行
        public int rankid;      //当前rank的ID，人物id，team id
        public long id;         //roleid or clanid
        public long value;      //排行榜的数值 clan 使用level代表特别评价
        public string name;     //名字
        public int level;       //等级
        public int rank;        //当前排名
        public int old_rank;    //上次排名
        public LANRAREL.Common.RpcDataVector<GTeamMember> team;   //队伍 clan 保存user clanvalue 
        /// <summary>
        /// name starts as string.Empty because Clone calls name.Clone(), which would throw on null.
        /// team is created so unmarshal can decode into it.
        /// </summary>
        public GRank()
        {   type = 0;
            rankid = 0;
            id = 0;
            value = 0;
            name = string.Empty;
            level = 0;
            rank = 0;
            old_rank = 0;
            team = new LANRAREL.Common.RpcDataVector<GTeamMember>();
        }

        public override Object Clone()
        {
            var o = new GRank
            {   type = type,
                rankid = rankid,
                id = id,
                value = value,
                name = (string)name.Clone(),
                level = level,
                rank = rank,
                old_rank = old_rank,
                team = (LANRAREL.Common.RpcDataVector<GTeamMember>)team.Clone()
            };
            return o;
        }

        public override string ToString()
        {   return "GRank" + " type=" + type  + " rankid=" + rankid  + " id=" + id  + " value=" + value  + " name=" + name  + " level=" + level  + " rank=" + rank  + " old_rank=" + old_rank  + " team=" + team  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(type);
            __os__.marshal(rankid);
            __os__.marshal(id);
            __os__.marshal(value);
            __os__.marshal(name);
            __os__.marshal(level);
            __os__.marshal(rank);
            __os__.marshal(old_rank);
            __os__.marshal(team);
            return __os__;
        }

        /// <summary>
        /// type is a byte and rankid an int, then id and value are longs. This mixed layout must
        /// match marshal field for field, and team is decoded into the existing list last.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   type  = __os__.unmarshal_byte();
            rankid  = __os__.unmarshal_int();
            id  = __os__.unmarshal_long();
            value  = __os__.unmarshal_long();
            name  = __os__.unmarshal_String();
            level  = __os__.unmarshal_int();
            rank  = __os__.unmarshal_int();
            old_rank  = __os__.unmarshal_int();
            __os__.unmarshal(team);
            return __os__;
        }
    }
}
