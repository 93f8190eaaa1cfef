/*
 * Carries a return code and a message string as message type 2, written as an int followed by a
 * string and read back in that same order.
 */
namespace LANRAREL.Realm
{
	public class ErrorInfo : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 2;
		
		public int retcode;
		public string msg;
		
		public ErrorInfo() : base(2, 1024, 1)
		{
			retcode = 0;
			msg = string.Empty;
		}
		
		public override object Clone()
		{
			return new ErrorInfo()
			{
				retcode = retcode,
				msg = (string)msg.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(msg);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Order must mirror marshal: the int first, then the string.
			retcode = __os__.unmarshal_int();
			msg = __os__.unmarshal_String();
			return __os__;
		}
	}
}
