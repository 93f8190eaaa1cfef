/*
 * Carries one battle: its id, a list of monsters, one dropped card and one dropped item, all
 * serialized through the LANRAREL.Common stream. The nested objects are created in the constructor
 * and filled in place by unmarshal, so each must hold an object when unmarshal runs.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GBattle : LANRAREL.Common.MarshalData
    {
        public int battleid;     //battle id
        public LANRAREL.Common.RpcDataVector<GMonster> monsters;   //怪物列表
        public GCard drop_card;   //掉落卡牌
        public GItem drop_item;   //掉落道具
        /// <summary>
        /// The list and the two drop objects are allocated here because unmarshal decodes into
        /// these existing instances rather than creating new ones.
        /// </summary>
        public GBattle()
        {   battleid = 0;
            monsters = new LANRAREL.Common.RpcDataVector<GMonster>();
            drop_card = new GCard();
            drop_item = new GItem();
        }

        /// <summary>
        /// Each nested member is replaced by its own Clone result, so the copy does not share the
        /// drop_card or drop_item instances with the source.
        /// </summary>
        public override Object Clone()
        {
            var o = new GBattle
            {   battleid  = battleid,
                monsters = (LANRAREL.Common.RpcDataVector<GMonster>)monsters.Clone(),
                drop_card = (GCard)drop_card.Clone(),
                drop_item = (GItem)drop_item.Clone()
            };
            return o;
        }

        public override string ToString()
        {   return "GBattle" + " battleid=" + battleid  + " monsters=" + monsters  + " drop_card=" + drop_card  + " drop_item=" + drop_item  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(battleid);
            __os__.marshal(monsters);
            __os__.marshal(drop_card);
            __os__.marshal(drop_item);
            return __os__;
        }

        /// <summary>
        /// Only battleid is assigned. The other three members are decoded into the objects already
        /// held, in the order marshal wrote them.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   battleid  = __os__.unmarshal_int();
            __os__.unmarshal(monsters);
            __os__.unmarshal(drop_card);
            __os__.unmarshal(drop_item);
            return __os__;
        }
    }
}
