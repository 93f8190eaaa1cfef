/*
 * Answers MailRead with a result code and a vector of mail ids, written and read in that order.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class MailRead_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 69;

	/// <summary>
	/// The top bit of a 32-bit int is its sign bit, so a retcode with that bit set reads as
	/// negative. For example, 0x80000000 on its own is -2147483648, and retcode &lt; 0 tests that
	/// bit.
	/// </summary>
	public int retcode;   //最高位为1代表补偿的mail已经不存在
	public LANRAREL.Common.IntVector mailids;
		
	//validate size: 1280
	public MailRead_Re() : base(69, 1280, 1)
	{
		mailids = new LANRAREL.Common.IntVector();
	}

	public override object Clone()
	{
		return new MailRead_Re{retcode = retcode, mailids = (LANRAREL.Common.IntVector)mailids.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(retcode);
		__os__.marshal(mailids);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		retcode = __os__.unmarshal_int();
		__os__.unmarshal(mailids);

		return __os__;
	}

}
}
