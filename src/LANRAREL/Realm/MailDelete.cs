/*
 * Carries a vector of mail ids and is paired with MailDelete_Re, type 67, which sends back ids and
 * a result code. marshal and unmarshal handle the single vector, so both sides must agree on that
 * layout.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
		//邮件操作
		
public class MailDelete : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 66;

	public LANRAREL.Common.IntVector mailids;

	//validate size: 128
	public MailDelete() : base(66, 128, 1)
	{
		mailids = new LANRAREL.Common.IntVector();
	}

	public override object Clone()
	{
		return new MailDelete{mailids = (LANRAREL.Common.IntVector)mailids.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(mailids);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// The result of this call is not assigned back to mailids, so it depends on the
		// constructor having created the vector before any read.
		__os__.unmarshal(mailids);

		return __os__;
	}

}

}
