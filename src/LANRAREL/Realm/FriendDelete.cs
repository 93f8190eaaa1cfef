/*
 * Sends one role id as message type 56; marshal and unmarshal each handle a single long, and Clone
 * copies it.
 */
namespace LANRAREL.Realm
{
	public class FriendDelete : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 56;
		
		public long roleid;
		
		public FriendDelete() : base(56, 128, 1)
		{
			roleid = 0L;
		}
		
		public override object Clone()
		{
			return new FriendDelete()
			{
				roleid = roleid
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(roleid);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Mirrors marshal: the body is exactly one long.
			roleid = __os__.unmarshal_long();
			return __os__;
		}
	}
}
