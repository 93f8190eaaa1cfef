/*
 * Carries a single int position, pos, and is answered by MarketBuy_Re, type 119, which reports the
 * outcome through the retcode values listed there.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	//市场购买
public class MarketBuy : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 118;

	public int pos;
		
	//validate size: 128
	public MarketBuy() : base(118, 128, 1)
	{
	}

	public override object Clone()
	{
		return new MarketBuy{pos = pos};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(pos);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// pos is the only field, so the whole payload is one int.
		pos = __os__.unmarshal_int();

		return __os__;
	}

}

}
