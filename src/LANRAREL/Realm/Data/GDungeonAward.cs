/*
 * Holds the four numeric rewards of a dungeon clear, all ints, and serializes them as four ints in
 * declaration order. Clone copies the values into a new instance.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GDungeonAward : LANRAREL.Common.MarshalData
    {
        public int money;     //gem
        public int exp;       //role exp
        public int card_exp;   //card exp
        public int friendpoint;   //friend point
        public GDungeonAward()
        {   money = 0;
            exp = 0;
            card_exp  = 0;
            friendpoint = 0;
        }

        public override Object Clone()
        {
            var o = new GDungeonAward
            {   money  = money,
                exp = exp,
                card_exp = card_exp,
                friendpoint = friendpoint
            };
            return o;
        }

        public override string ToString()
        {   return "GDungeonAward" + " money=" + money  + " exp=" + exp  + " card_exp=" + card_exp  + " friendpoint=" + friendpoint  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(money);
            __os__.marshal(exp);
            __os__.marshal(card_exp);
            __os__.marshal(friendpoint);
            return __os__;
        }

        /// <summary>
        /// The order money, exp, card_exp, friendpoint must match marshal. Since all four are ints,
        /// a mismatch would not fail; it would hand a value to the wrong reward, for example money
        /// receiving what was written as exp.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   money  = __os__.unmarshal_int();
            exp  = __os__.unmarshal_int();
            card_exp  = __os__.unmarshal_int();
            friendpoint  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
