/*
 * Answers MailList with a vector of GMail entries and a long timestamp, written as mails and then
 * mail_timestamp. Its validate size of 1280000 is ten thousand times the request's 128. The
 * constructor allocates mails so that unmarshal and Clone both have an instance to work on.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class MailList_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 63;

	public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GMail> mails;
	public long mail_timestamp;  //同时带回邮件的时间戳，创建新邮件的时候，时间戳用系统时间给出

	//validate size: 1280000
	public MailList_Re() : base(63, 1280000, 1)
	{
		mails = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GMail>();
	}

	public override object Clone()
	{
		return new MailList_Re{mails = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GMail>)mails.Clone(), mail_timestamp = mail_timestamp};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(mails);
		__os__.marshal(mail_timestamp);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.unmarshal(mails);
		mail_timestamp = __os__.unmarshal_long();

		return __os__;
	}

}
}
