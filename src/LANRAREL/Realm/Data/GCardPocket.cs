/*
 * Wraps a single list of cards so it can be cloned and serialized as one unit. The list is created
 * in the constructor, replaced by its Clone result in Clone, and filled in place by unmarshal.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GCardPocket : LANRAREL.Common.MarshalData
    {
        public LANRAREL.Common.RpcDataVector<GCard> cards;  //卡牌列表
        public GCardPocket()
        {   cards = new LANRAREL.Common.RpcDataVector<GCard>();
        }

        public override Object Clone()
        {
            var o = new GCardPocket
            {   cards = (LANRAREL.Common.RpcDataVector<GCard>)cards.Clone()
            };
            return o;
        }

        public override string ToString()
        {   return "GCardPocket" + " cards=" + cards  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(cards);
            return __os__;
        }

        /// <summary>
        /// Decodes into the list already held in cards rather than assigning a new one, so the
        /// instance made by the constructor is the one that receives the data.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.unmarshal(cards);
            return __os__;
        }
    }
}
