/*
 * Echoes category and value from MuchAward and reports cash, money and friendpoint amounts, plus
 * vectors of GCard and GItem. The constructor allocates both vectors so that unmarshal can pass
 * them to the stream and Clone can copy them. Its validate size of 40960 is eighty times the
 * request's 512.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class MuchAward_Re : LANRAREL.IO.Protocol
{
	//protocol_type
	public const int PROTOCOL_TYPE = 77;

	public byte category;
	public int value;
	public int cash;	//奖励的仙石
	public int money;
	public int friendpoint;
	public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard> cards; //探访武将
	public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem> items;


	//validate size: 40960
	public MuchAward_Re() : base(77, 40960, 1)
	{
		cards = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard>();
		items = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem>();
	}

	public override object Clone()
	{
		return new MuchAward_Re{category = category, value = value, cash = cash, money = money, friendpoint = friendpoint, cards = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard>)cards.Clone(), items = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem>)items.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(category);
		__os__.marshal(value);
		__os__.marshal(cash);
		__os__.marshal(money);
		__os__.marshal(friendpoint);
		__os__.marshal(cards);
		__os__.marshal(items);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// category is read with unmarshal_byte to match the byte that marshal writes. The three
		// amounts follow in the order cash, money, friendpoint, then cards before items.
		category = __os__.unmarshal_byte();
		value = __os__.unmarshal_int();
		cash = __os__.unmarshal_int();
		money = __os__.unmarshal_int();
		friendpoint = __os__.unmarshal_int();
		__os__.unmarshal(cards);
		__os__.unmarshal(items);

		return __os__;
	}

}

}
