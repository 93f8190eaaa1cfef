/*
 * Answers MailDelete with a result code, the id vector and a long timestamp. marshal writes
 * retcode, mailids and mail_timestamp in that order, and unmarshal reads them back in the same
 * order. A field that is added or moved must be changed in both methods together.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class MailDelete_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 67;

	public int retcode;   //0 成功，1 某些邮件删除不成功
	public LANRAREL.Common.IntVector mailids;
	public long mail_timestamp;      //同时带回邮件更改的时间戳

	//validate size: 128
	public MailDelete_Re() : base(67, 128, 1)
	{
		mailids = new LANRAREL.Common.IntVector();
	}

	public override object Clone()
	{
		return new MailDelete_Re{retcode = retcode, mailids = (LANRAREL.Common.IntVector)mailids.Clone(), mail_timestamp = mail_timestamp};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(retcode);
		__os__.marshal(mailids);
		__os__.marshal(mail_timestamp);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// retcode and mail_timestamp are taken from return values, while mailids is handed to the
		// stream as the instance the constructor allocated.
		retcode = __os__.unmarshal_int();
		__os__.unmarshal(mailids);
		mail_timestamp = __os__.unmarshal_long();

		return __os__;
	}

}
}
