/*
 * Bundles a first-clear reward: a cash amount, one item and one card. These are serialized as an
 * int followed by the nested item and card. The nested objects are created in the constructor,
 * copied by Clone through GItem.Clone and GCard.Clone, and filled in place by unmarshal.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GDungeonFirstClearAward : LANRAREL.Common.MarshalData
    {
        public int cash;  //cash奖励
        public GItem item; //道具奖励
        public GCard card; //卡牌奖励
        public GDungeonFirstClearAward()
        {   cash = 0;
            item = new GItem();
            card = new GCard();
        }

        public override Object Clone()
        {
            var o = new GDungeonFirstClearAward
            {   cash = cash,
                item = (GItem)item.Clone(),
                card = (GCard)card.Clone()
            };
            return o;
        }

        public override string ToString()
        {   return "GDungeonFirstClearAward" + " cash=" + cash  + " item=" + item  + " card=" + card  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(cash);
            __os__.marshal(item);
            __os__.marshal(card);
            return __os__;
        }

        /// <summary>
        /// cash is assigned from the stream, while item and card are decoded into the objects
        /// already held, in marshal's order.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   cash  = __os__.unmarshal_int();
            __os__.unmarshal(item);
            __os__.unmarshal(card);
            return __os__;
        }
    }
}
