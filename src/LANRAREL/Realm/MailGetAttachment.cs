/*
 * Names one mail by id and adds an int flag saying whether to delete it; both go on the wire as
 * two ints. The paired type is MailGetAttachment_Re, type 71, which echoes both values.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	//取邮件附件
public class MailGetAttachment : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 70;

	public int mailid;
	public int del;      //0：不删除邮件；1：删除邮件

	//validate size: 1280
	public MailGetAttachment() : base(70, 1280, 1)
	{
	}

	public override object Clone()
	{
		return new MailGetAttachment{mailid = mailid, del = del};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(mailid);
		__os__.marshal(del);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// mailid is read first and del second, matching marshal. Swapping the two reads would
		// silently exchange the values.
		mailid = __os__.unmarshal_int();
		del = __os__.unmarshal_int();

		return __os__;
	}

}

}
