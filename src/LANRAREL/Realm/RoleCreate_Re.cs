/*
 * Answers RoleCreate with a result code, a long userid, a long roleid and a GRoleData. The
 * constructor allocates roledata so that unmarshal can pass it to the stream and Clone can copy
 * it. The wire order is retcode, userid, roleid, roledata, read with the int, long, long and
 * object overloads in turn.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class RoleCreate_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 20;

	public int retcode;
	public long userid;
	public long roleid;
	public LANRAREL.Realm.Data.GRoleData roledata;

	//validate size: 4096
	public RoleCreate_Re() : base(20, 4096, 1)
	{
		roledata = new LANRAREL.Realm.Data.GRoleData();
	}

	public override object Clone()
	{
		return new RoleCreate_Re{retcode = retcode, userid = userid, roleid = roleid, roledata = (LANRAREL.Realm.Data.GRoleData)roledata.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(retcode);
		__os__.marshal(userid);
		__os__.marshal(roleid);
		__os__.marshal(roledata);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		retcode = __os__.unmarshal_int();
		userid = __os__.unmarshal_long();
		roleid = __os__.unmarshal_long();
		__os__.unmarshal(roledata);

		return __os__;
	}

}

}
