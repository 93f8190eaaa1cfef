/*
 * Names a role by a long roleid together with an int delay, written roleid first. The paired
 * RoleDelete_Re, type 22, returns a result code and a GRoleData.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class RoleDelete : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 21;

	public long roleid;
	public int delay;

	//validate size: 128
	public RoleDelete() : base(21, 128, 1)
	{
	}

	public override object Clone()
	{
		return new RoleDelete{roleid = roleid, delay = delay};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		// Neither value is checked here; any long and int pass straight to the stream.
		__os__.marshal(roleid);
		__os__.marshal(delay);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		roleid = __os__.unmarshal_long();
		delay = __os__.unmarshal_int();

		return __os__;
	}

}

}
