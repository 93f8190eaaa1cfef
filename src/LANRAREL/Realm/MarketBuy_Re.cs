/*
 * Answers MarketBuy with a result code, one card, one item and the amounts money, cash,
 * friendpoint and medal. The constructor allocates card and item so that unmarshal can pass them
 * to the stream and Clone can copy them. The wire order is retcode, card, item, money, cash,
 * friendpoint, medal.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class MarketBuy_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 119;

	public int retcode;   //-1道具位置不对,-2无此道具,-3购买无效,0成功
	public LANRAREL.Realm.Data.GCard card;
	public LANRAREL.Realm.Data.GItem item;
	public int money;
	public int cash;
	public int friendpoint;
	public int medal;

	//validate size: 2048
	public MarketBuy_Re() : base(119, 2048, 1)
	{
		card = new LANRAREL.Realm.Data.GCard();
		item = new LANRAREL.Realm.Data.GItem();
	}

	public override object Clone()
	{
		return new MarketBuy_Re{retcode = retcode, card = (LANRAREL.Realm.Data.GCard)card.Clone(), item = (LANRAREL.Realm.Data.GItem)item.Clone(), money = money, cash = cash, friendpoint = friendpoint, medal = medal};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(retcode);
		__os__.marshal(card);
		__os__.marshal(item);
		__os__.marshal(money);
		__os__.marshal(cash);
		__os__.marshal(friendpoint);
		__os__.marshal(medal);

		return __os__;
	}

	/// <summary>
	/// Here card comes before item and cash before friendpoint, the reverse of
	/// MailGetAttachment_Re. A reader shared between the two replies would mix up these fields.
	/// </summary>
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		retcode = __os__.unmarshal_int();
		__os__.unmarshal(card);
		__os__.unmarshal(item);
		money = __os__.unmarshal_int();
		cash = __os__.unmarshal_int();
		friendpoint = __os__.unmarshal_int();
		medal = __os__.unmarshal_int();

		return __os__;
	}

}
}
