/*
 * Request of type 92 carrying a single code string, written and read as one string field; Clone
 * copies that string into a new instance.
 */
namespace LANRAREL.Realm
{
	public class GiftCodeVerify : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 92;
		
		public string code;
		
		public GiftCodeVerify() : base(92, 1280, 1)
		{
			code = string.Empty;
		}
		
		public override object Clone()
		{
			return new GiftCodeVerify()
			{
				code = (string)code.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(code);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Reads the only field, mirroring marshal.
			code = __os__.unmarshal_String();
			return __os__;
		}
	}
}
