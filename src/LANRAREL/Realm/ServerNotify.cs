/*
 * Carries five version strings (server, resource, client, activity and broadcast) under type 5.
 * The constructor sets each one to string.Empty, which Clone relies on because it calls Clone on
 * every string. marshal and unmarshal process the five strings in the same order. Since all five
 * share one type, a reordering would not fail; it would silently swap the values.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class ServerNotify : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 5;

	public string server_version;
	public string resource_version;
	public string client_version;
	public string activity_version;
	public string broadcast_version;

	//validate size: 1024
	public ServerNotify() : base(5, 1024, 1)
	{
		server_version = string.Empty;
		resource_version = string.Empty;
		client_version = string.Empty;
		activity_version = string.Empty;
		broadcast_version = string.Empty;
	}

	public override object Clone()
	{
		return new ServerNotify{server_version = (string)server_version.Clone(), resource_version = (string)resource_version.Clone(), client_version = (string)client_version.Clone(), activity_version = (string)activity_version.Clone(), broadcast_version = (string)broadcast_version.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(server_version);
		__os__.marshal(resource_version);
		__os__.marshal(client_version);
		__os__.marshal(activity_version);
		__os__.marshal(broadcast_version);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// Each field is assigned the string returned by unmarshal_String, in the order marshal
		// wrote them.
		server_version = __os__.unmarshal_String();
		resource_version = __os__.unmarshal_String();
		client_version = __os__.unmarshal_String();
		activity_version = __os__.unmarshal_String();
		broadcast_version = __os__.unmarshal_String();

		return __os__;
	}

}
}
