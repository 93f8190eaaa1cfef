/*
 * Carries a long userid, an int zoneid, an int serverid and a byte target under type 14, with the
 * smallest validate size among these messages, 32. No field needs allocating, so the constructor
 * body is empty and Clone copies plain values.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class OnlineAnnounce : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 14;

	public long userid;
	public int zoneid;
	public int serverid;
	public byte target;

	//validate size: 32
	public OnlineAnnounce() : base(14, 32, 1)
	{
	}

	public override object Clone()
	{
		return new OnlineAnnounce{userid = userid, zoneid = zoneid, serverid = serverid, target = target};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(userid);
		__os__.marshal(zoneid);
		__os__.marshal(serverid);
		__os__.marshal(target);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// Each read uses the overload that matches the field's width (long, int, int, then byte)
		// in the order marshal writes them.
		userid = __os__.unmarshal_long();
		zoneid = __os__.unmarshal_int();
		serverid = __os__.unmarshal_int();
		target = __os__.unmarshal_byte();

		return __os__;
	}

}
}
