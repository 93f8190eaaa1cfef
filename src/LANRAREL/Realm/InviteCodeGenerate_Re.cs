/*
 * Reply of type 95 carrying one invite code string, written and read as a single string field; the
 * constructor starts it as an empty string.
 */
namespace LANRAREL.Realm
{
	public class InviteCodeGenerate_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 95;
		
		public string invite_code;
		
		public InviteCodeGenerate_Re() : base(95, 1280, 1)
		{
			invite_code = string.Empty;
		}
		
		public override object Clone()
		{
			return new InviteCodeGenerate_Re()
			{
				invite_code = (string)invite_code.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(invite_code);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Assigns a new string from the stream, unlike nested records, which are filled in
			// place.
			invite_code = __os__.unmarshal_String();
			return __os__;
		}
	}
}
