/*
 * Has no payload: marshal and unmarshal return the stream untouched, so only type number 62
 * identifies the message. MailList_Re, type 63, carries the answer.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class MailList : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 62;

	//validate size: 128
	public MailList() : base(62, 128, 1)
	{
	}

	public override object Clone()
	{
		// With no fields to copy, Clone just builds a fresh instance.
		MailList ret = new MailList();
		return ret;
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		return __os__;
	}

}

}
