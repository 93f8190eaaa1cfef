/*
 * Addresses one role by a long roleid and carries a text string, written as roleid and then text.
 * The paired MailSend_Re, type 65, returns a result code and a GMail.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	//发送普通邮件
public class MailSend : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 64;

	public long roleid;
	public string text;

	//validate size: 1280
	public MailSend() : base(64, 1280, 1)
	{
		roleid = 0;
		text = string.Empty;
	}

	public override object Clone()
	{
		// Clone calls Clone on text, so a null text throws here; the constructor starts it at
		// string.Empty.
		return new MailSend{roleid = roleid, text = (string)text.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(roleid);
		__os__.marshal(text);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		roleid = __os__.unmarshal_long();
		text = __os__.unmarshal_String();

		return __os__;
	}

}

}
