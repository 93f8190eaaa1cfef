/*
 * Request of type 94 with no fields: marshal and unmarshal return the stream unchanged, and Clone
 * simply returns a new instance because there is nothing to copy.
 */
namespace LANRAREL.Realm
{
	public class InviteCodeGenerate : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 94;
		
		public InviteCodeGenerate() : base(94, 1280, 1)
		{
		}
		
		public override object Clone()
		{
			var tmp = new InviteCodeGenerate();
			return tmp;
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			return __os__;
		}
	}
}
