/*
 * Message of type 1 carrying a single long named t, written and read as one long; Clone copies it
 * into a new instance.
 */
namespace LANRAREL.Realm
{
	public class KeepAlive : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 1;
		
		public long t;
		
		public KeepAlive() : base(1, 16, 1)
		{
			t = 0L;
		}
		
		public override object Clone()
		{
			return new KeepAlive()
			{
				t = t
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(t);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Mirrors marshal's single long.
			t = __os__.unmarshal_long();
			return __os__;
		}
	}
}
