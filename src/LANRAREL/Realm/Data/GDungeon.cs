/*
 * Describes one dungeon run: its id, a random seed, the ordered battles, the clear award and the
 * first-clear award. The constructor creates every nested object. Clone copies each nested member
 * through its own Clone. marshal and unmarshal process two ints followed by the three nested
 * members in one fixed order. Because the nested members are decoded in place, unmarshal relies on
 * each of them holding an object.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GDungeon : LANRAREL.Common.MarshalData
    {
        public int dungeonid;   //副本id
        public int dungeon_random_seed;   //副本随机种子
        public LANRAREL.Common.RpcDataVector<GBattle> battles;  //副本battle
        public GDungeonAward award;   //副本通关奖励
        public GDungeonFirstClearAward firstclearaward; //首通奖励
        public GDungeon()
        {   dungeonid = 0;
            dungeon_random_seed = 0;
            battles = new LANRAREL.Common.RpcDataVector<GBattle>();
            award = new GDungeonAward();
            firstclearaward = new GDungeonFirstClearAward();
        }

        /// <summary>
        /// The two award objects are copied through their own Clone methods, which copy every value
        /// and clone any nested item or card. Editing the copy's awards therefore leaves this
        /// instance's awards untouched.
        /// </summary>
        public override Object Clone()
        {
            var o = new GDungeon
            {   dungeonid = dungeonid,
                dungeon_random_seed = dungeon_random_seed,
                battles = (LANRAREL.Common.RpcDataVector<GBattle>)battles.Clone(),
                award = (GDungeonAward)award.Clone(),
                firstclearaward = (GDungeonFirstClearAward)firstclearaward.Clone()
            };
            return o;
        }

        public override string ToString()
        {   return "GDungeon" + " dungeonid=" + dungeonid  + " dungeon_random_seed=" + dungeon_random_seed  + " battles=" + battles  + " award=" + award  + " firstclearaward=" + firstclearaward  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(dungeonid);
            __os__.marshal(dungeon_random_seed);
            __os__.marshal(battles);
            __os__.marshal(award);
            __os__.marshal(firstclearaward);
            return __os__;
        }

        /// <summary>
        /// The seed is read as an int right after dungeonid, and the battles list comes next. Any
        /// change to this order must be matched in marshal.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   dungeonid  = __os__.unmarshal_int();
            dungeon_random_seed  = __os__.unmarshal_int();
            __os__.unmarshal(battles);
            __os__.unmarshal(award);
            __os__.unmarshal(firstclearaward);
            return __os__;
        }
    }
}
