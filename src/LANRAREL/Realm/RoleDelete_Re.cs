/*
 * Answers RoleDelete with a result code and a GRoleData, written in that order. It shares the
 * validate size 128 with its request, while RoleCreate_Re carries the same GRoleData type under
 * 4096.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class RoleDelete_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 22;

	public int retcode;
	public LANRAREL.Realm.Data.GRoleData roledata;

	//validate size: 128
	public RoleDelete_Re() : base(22, 128, 1)
	{
		roledata = new LANRAREL.Realm.Data.GRoleData();
	}

	public override object Clone()
	{
		return new RoleDelete_Re{retcode = retcode, roledata = (LANRAREL.Realm.Data.GRoleData)roledata.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(retcode);
		__os__.marshal(roledata);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		retcode = __os__.unmarshal_int();
		__os__.unmarshal(roledata);

		return __os__;
	}

}
}
