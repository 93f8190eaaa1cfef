/*
 * Carries a role name, an int card id and an invite code, written as rolename, init_cardid,
 * invite_code. Both strings start as string.Empty so that Clone can call Clone on them. The paired
 * RoleCreate_Re, type 20, returns ids and a GRoleData.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class RoleCreate : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 19;

	public string rolename;
	public int init_cardid;
	public string invite_code;

	//validate size: 128
	public RoleCreate() : base(19, 128, 1)
	{
		rolename = string.Empty;
		invite_code = string.Empty;
	}

	public override object Clone()
	{
		return new RoleCreate{rolename = (string)rolename.Clone(), init_cardid = init_cardid, invite_code = (string)invite_code.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(rolename);
		__os__.marshal(init_cardid);
		__os__.marshal(invite_code);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// The int sits between the two strings, so reading out of order would take string bytes as
		// the card id.
		rolename = __os__.unmarshal_String();
		init_cardid = __os__.unmarshal_int();
		invite_code = __os__.unmarshal_String();

		return __os__;
	}

}

}
