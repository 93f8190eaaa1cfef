/*
 * Pairs a card's uuid with its template id and serializes the pair as a long followed by an int
 * through the LANRAREL.Common stream. Clone copies both values into a new instance.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GCardID : LANRAREL.Common.MarshalData
    {
        public long uuid;      //卡牌uuid
        public int cardid;     //卡牌id
        public GCardID()
        {   uuid = 0;
            cardid = 0;
        }

        public override Object Clone()
        {
            var o = new GCardID
            {   uuid  = uuid,
                cardid = cardid
            };
            return o;
        }

        public override string ToString()
        {   return "GCardID" + " uuid=" + uuid  + " cardid=" + cardid  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(uuid);
            __os__.marshal(cardid);
            return __os__;
        }

        /// <summary>
        /// uuid is read as a long before cardid is read as an int, matching marshal. Reversing them
        /// would misread both values.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   uuid  = __os__.unmarshal_long();
            cardid  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
