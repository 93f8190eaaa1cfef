/*
 * Echoes mailid and del from MailGetAttachment and carries amounts for money, friendpoint, cash
 * and medal, plus one item, one card and a mail timestamp. The constructor allocates item and
 * card, so unmarshal has instances to pass to the stream and Clone can call Clone on them. marshal
 * and unmarshal walk the fields in one fixed order.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class MailGetAttachment_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 71;

	public int mailid;
	public int del;
	public int money;
	public int friendpoint;
	public int cash;
	public int medal;
	public LANRAREL.Realm.Data.GItem item;
	public LANRAREL.Realm.Data.GCard card;
	public long mail_timestamp;

	//validate size: 1280
	public MailGetAttachment_Re() : base(71, 1280, 1)
	{
		item = new LANRAREL.Realm.Data.GItem();
		card = new LANRAREL.Realm.Data.GCard();
	}

	public override object Clone()
	{
		return new MailGetAttachment_Re{mailid = mailid, del = del, money = money, friendpoint = friendpoint, cash = cash, medal = medal, item = (LANRAREL.Realm.Data.GItem)item.Clone(), card = (LANRAREL.Realm.Data.GCard)card.Clone(), mail_timestamp = mail_timestamp};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(mailid);
		__os__.marshal(del);
		__os__.marshal(money);
		__os__.marshal(friendpoint);
		__os__.marshal(cash);
		__os__.marshal(medal);
		__os__.marshal(item);
		__os__.marshal(card);
		__os__.marshal(mail_timestamp);

		return __os__;
	}

	/// <summary>
	/// The order here is money, friendpoint, cash, medal, then item before card. MarketBuy_Re uses
	/// a different order, so neither layout may be copied into the other.
	/// </summary>
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		mailid = __os__.unmarshal_int();
		del = __os__.unmarshal_int();
		money = __os__.unmarshal_int();
		friendpoint = __os__.unmarshal_int();
		cash = __os__.unmarshal_int();
		medal = __os__.unmarshal_int();
		__os__.unmarshal(item);
		__os__.unmarshal(card);
		mail_timestamp = __os__.unmarshal_long();

		return __os__;
	}

}
}
