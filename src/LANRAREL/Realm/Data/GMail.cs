/*
 * Holds one mail. Its header covers the id, type, sender, send and expiry timestamps, and a read
 * flag; it also carries the text and attached rewards, including an item and a card. The
 * constructor sets strings to empty and creates the nested item and card. Clone copies every field
 * and clones the nested objects. marshal and unmarshal process fourteen fields in one shared
 * order. Because ints, longs, a byte and strings are interleaved, writer and reader must agree on
 * each field's type as well as its position.
 */
using System;

namespace LANRAREL.Realm.Data
{
    public class GMail : LANRAREL.Common.MarshalData
    {
        public int mailid;           //mail id，本地mail管理用
        public int mailtype;         //mail类型 1 单人 2 全人 3家族
        public long src_roleid;      //发件人ID
        public string src_rolename;  //发件人name
        public long timestamp;       //发件时间
        public long burn_timestamp;  //mail失效时间
        public byte read;            //是否已经读取
        public string text;          //mail文本

        // 奖励
        public int cash;       //cash    
        public int money;      //gem
        public int friendpoint;   //friend point
        public int medal;      //medal
        public GItem item;     //物品
        public GCard card;     //卡牌
        /// <summary>
        /// Clone calls Clone on both strings, which would throw a NullReferenceException on null,
        /// so they start as string.Empty.
        /// </summary>
        public GMail()
        {   mailid = 0;
            mailtype = 0;
            src_roleid = 0;
            src_rolename = string.Empty;
            timestamp = 0;
            burn_timestamp = 0;
            read = 0;
            text = string.Empty;
            cash = 0;
            money = 0;
            friendpoint = 0;
            medal = 0;
            item = new GItem();
            card = new GCard();
        }

        /// <summary>
        /// string.Clone returns the same string instance, and since strings are immutable the copy
        /// can share them. item and card get their own copies.
        /// </summary>
        public override Object Clone()
        {
            var o = new GMail
            {   mailid = mailid,
                mailtype = mailtype,
                src_roleid = src_roleid,
                src_rolename = (string)src_rolename.Clone(),
                timestamp = timestamp,
                burn_timestamp = burn_timestamp,
                read = read,
                text = (string)text.Clone(),
                cash = cash,
                money = money,
                friendpoint = friendpoint,
                medal = medal,
                item = (GItem)item.Clone(),
                card = (GCard)card.Clone()
            };
            return o;
        }

        public override string ToString()
        {   return "GMail" + " mailid=" + mailid  + " mailtype=" + mailtype  + " src_roleid=" + src_roleid  + " src_rolename=" + src_rolename  + " timestamp=" + timestamp  + " burn_timestamp=" + burn_timestamp  + " read=" + read  + " text=" + text  + " cash=" + cash  + " money=" + money  + " friendpoint=" + friendpoint  + " medal=" + medal  + " item=" + item  + " card=" + card  ;
        }




        // 序列化/反序列化
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {   __os__.marshal(mailid);
            __os__.marshal(mailtype);
            __os__.marshal(src_roleid);
            __os__.marshal(src_rolename);
            __os__.marshal(timestamp);
            __os__.marshal(burn_timestamp);
            // read is a byte, so this write uses the byte overload, and unmarshal must read it
            // with unmarshal_byte.
            __os__.marshal(read);
            __os__.marshal(text);
            __os__.marshal(cash);
            __os__.marshal(money);
            __os__.marshal(friendpoint);
            __os__.marshal(medal);
            __os__.marshal(item);
            __os__.marshal(card);
            return __os__;
        }

        /// <summary>
        /// Reading order is int, int, long, string, long, long, byte, string, four ints, then item
        /// and card decoded in place. Moving src_rolename on one side only would make the reader
        /// take string bytes as the timestamp that follows.
        /// </summary>
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {   mailid  = __os__.unmarshal_int();
            mailtype  = __os__.unmarshal_int();
            src_roleid  = __os__.unmarshal_long();
            src_rolename  = __os__.unmarshal_String();
            timestamp  = __os__.unmarshal_long();
            burn_timestamp  = __os__.unmarshal_long();
            read  = __os__.unmarshal_byte();
            text  = __os__.unmarshal_String();
            cash  = __os__.unmarshal_int();
            money  = __os__.unmarshal_int();
            friendpoint  = __os__.unmarshal_int();
            medal  = __os__.unmarshal_int();
            __os__.unmarshal(item);
            __os__.unmarshal(card);
            return __os__;
        }
    }
}
