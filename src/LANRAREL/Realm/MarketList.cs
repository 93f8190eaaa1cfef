/*
 * Carries one int, how, whose values are given by its field comment; the paired type is
 * MarketList_Re, type 117. marshal and unmarshal each handle only that int.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	//仙石购买	
public class MarketList : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 116;

	public int how;    //1=刷新,2=重置
		
	//validate size: 128
	public MarketList() : base(116, 128, 1)
	{
	}

	public override object Clone()
	{
		return new MarketList{how = how};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(how);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		how = __os__.unmarshal_int();

		return __os__;
	}

}

}
