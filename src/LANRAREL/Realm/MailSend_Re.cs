/*
 * Answers MailSend with a result code and one GMail, written retcode first and then mail. The
 * constructor allocates mail because unmarshal passes the existing object to the stream instead of
 * assigning a new one. Clone then calls Clone on that object.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class MailSend_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 65;

	public int retcode;
	public LANRAREL.Realm.Data.GMail mail;

	//validate size: 1280
	public MailSend_Re() : base(65, 1280, 1)
	{
		mail = new LANRAREL.Realm.Data.GMail();
	}

	public override object Clone()
	{
		return new MailSend_Re{retcode = retcode, mail = (LANRAREL.Realm.Data.GMail)mail.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(retcode);
		__os__.marshal(mail);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		retcode = __os__.unmarshal_int();
		__os__.unmarshal(mail);

		return __os__;
	}

}


}
