/*
 * Carries a vector of mail ids and is answered by MailRead_Re, type 69. It has the same
 * single-vector layout as MailDelete but a different type number, 68, and a validate size of 1280
 * instead of 128.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	//读取邮件
public class MailRead : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 68;

	public LANRAREL.Common.IntVector mailids;

	//validate size: 1280
	public MailRead() : base(68, 1280, 1)
	{
		mailids = new LANRAREL.Common.IntVector();
	}

	public override object Clone()
	{
		return new MailRead{mailids = (LANRAREL.Common.IntVector)mailids.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(mailids);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.unmarshal(mailids);

		return __os__;
	}

}

}
