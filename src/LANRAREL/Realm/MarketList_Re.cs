/*
 * Answers MarketList with a result code, a vector of GMarketItem goods, a long refresh time,
 * today's refresh count and a cash amount. The constructor allocates goods so that unmarshal has
 * an instance to pass to the stream. marshal and unmarshal use the same order: retcode, goods,
 * last_refresh_market_time, today_refresh_market_count, cash.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class MarketList_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 117;

	public int retcode;
	public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GMarketItem> goods;
	public long last_refresh_market_time;   //(单位：秒) 上一次刷新精华市场的时间。price更新时间。
	public int today_refresh_market_count;  //今天刷新精华集市的次数
	public int cash;

	//validate size: 2048
	public MarketList_Re() : base(117, 2048, 1)
	{
		goods = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GMarketItem>();
	}

	public override object Clone()
	{
		return new MarketList_Re{retcode = retcode, goods = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GMarketItem>)goods.Clone(), last_refresh_market_time = last_refresh_market_time, today_refresh_market_count = today_refresh_market_count, cash = cash};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(retcode);
		__os__.marshal(goods);
		__os__.marshal(last_refresh_market_time);
		__os__.marshal(today_refresh_market_count);
		__os__.marshal(cash);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		retcode = __os__.unmarshal_int();
		__os__.unmarshal(goods);
		// This field is a long read with unmarshal_long. Switching it to int would change the
		// bytes written and shift the two int fields after it.
		last_refresh_market_time = __os__.unmarshal_long();
		today_refresh_market_count = __os__.unmarshal_int();
		cash = __os__.unmarshal_int();

		return __os__;
	}

}
}
