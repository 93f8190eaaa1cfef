/*
 * Describes one owned card: its uuid, template id, level, experience, evolve level and four
 * equipment slot values. It converts the card to and from the LANRAREL.Common stream. All nine
 * fields are value types, so Clone gives a full copy. marshal and unmarshal walk the fields in one
 * fixed order that writer and reader must share. Battles, mails, first-clear awards and role info
 * embed a GCard and serialize it through these same methods.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GCard : LANRAREL.Common.MarshalData
    {
        public long uuid;            //卡牌uuid
        public int cardid;            //卡牌id
        public int card_level ;       //卡牌等级
        public int card_exp;          //卡牌经验值
        public int card_evolve;        //卡牌进化等级
        public int card_equipe_slot1;   //装备1
        public int card_equipe_slot2;   //装备2
        public int card_equipe_slot3;   //装备3
        public int card_equipe_slot4;   //装备4
        /// <summary>
        /// Every field starts at zero, which is the state an embedded GCard has when its owner is
        /// constructed, until unmarshal or other code fills it.
        /// </summary>
        public GCard()
        {   uuid = 0;
            cardid = 0;
            card_level = 0;
            card_exp = 0;
            card_evolve = 0;
            card_equipe_slot1 = 0;
            card_equipe_slot2 = 0;
            card_equipe_slot3 = 0;
            card_equipe_slot4 = 0;
        }

        public override Object Clone()
        {
            var o = new GCard
            {   uuid  = uuid,
                cardid = cardid,
                card_level  = card_level,
                card_exp = card_exp,
                card_evolve = card_evolve,
                card_equipe_slot1 = card_equipe_slot1,
                card_equipe_slot2 = card_equipe_slot2,
                card_equipe_slot3 = card_equipe_slot3,
                card_equipe_slot4 = card_equipe_slot4
            };
            return o;
        }

        public override string ToString()
        {   return "GCard" + " uuid=" + uuid  + " cardid=" + cardid  + " card_level=" + card_level  + " card_exp=" + card_exp  + " card_evolve=" + card_evolve  + " card_equipe_slot1=" + card_equipe_slot1  + " card_equipe_slot2=" + card_equipe_slot2  + " card_equipe_slot3=" + card_equipe_slot3  + " card_equipe_slot4=" + card_equipe_slot4  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(uuid);
            // uuid was written first as a long. The remaining eight fields are ints, so the layout
            // is one long followed by eight ints.
            __os__.marshal(cardid);
            __os__.marshal(card_level);
            __os__.marshal(card_exp);
            __os__.marshal(card_evolve);
            __os__.marshal(card_equipe_slot1);
            __os__.marshal(card_equipe_slot2);
            __os__.marshal(card_equipe_slot3);
            __os__.marshal(card_equipe_slot4);
            return __os__;
        }

        /// <summary>
        /// Must read one long, then eight ints, in marshal's order. Swapping two slot reads would
        /// not fail, because both are ints, but it would silently exchange their values.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   uuid  = __os__.unmarshal_long();
            cardid  = __os__.unmarshal_int();
            card_level  = __os__.unmarshal_int();
            card_exp  = __os__.unmarshal_int();
            card_evolve  = __os__.unmarshal_int();
            card_equipe_slot1  = __os__.unmarshal_int();
            card_equipe_slot2  = __os__.unmarshal_int();
            card_equipe_slot3  = __os__.unmarshal_int();
            card_equipe_slot4  = __os__.unmarshal_int();
            return __os__;
        }
    }
}
