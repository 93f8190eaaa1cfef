/*
 * Carries identity, an Octets response, a force byte, username, os, an int channel, uid and token
 * under type 12. The constructor starts every string at string.Empty and allocates response,
 * because Clone calls Clone on each string and on response and would throw on a null. marshal and
 * unmarshal share one fixed order for the eight fields.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class Response : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 12;

	public string identity;
	public LANRAREL.Common.Octets response;
	public byte force;
	public string username;
	public string os;
	public int channel;
	public string uid;
	public string token;

	//validate size: 128
	public Response() : base(12, 128, 1)
	{
		identity = string.Empty;
		response = new LANRAREL.Common.Octets();
		username = string.Empty;
		os = string.Empty;
		uid = string.Empty;
		token = string.Empty;
	}

	public override object Clone()
	{
		return new Response{identity = (string)identity.Clone(), response = (LANRAREL.Common.Octets)response.Clone(), force = force, username = (string)username.Clone(), os = (string)os.Clone(), channel = channel, uid = (string)uid.Clone(), token = (string)token.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(identity);
		__os__.marshal(response);
		__os__.marshal(force);
		__os__.marshal(username);
		__os__.marshal(os);
		__os__.marshal(channel);
		__os__.marshal(uid);
		__os__.marshal(token);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		identity = __os__.unmarshal_String();
		// Unlike the vector fields in other messages, response is replaced by the value that
		// unmarshal_Octets returns. The Octets built by the constructor is dropped at this point.
		response = __os__.unmarshal_Octets();
		force = __os__.unmarshal_byte();
		username = __os__.unmarshal_String();
		os = __os__.unmarshal_String();
		channel = __os__.unmarshal_int();
		uid = __os__.unmarshal_String();
		token = __os__.unmarshal_String();

		return __os__;
	}

}
}
