/*
 * Sends one role id as message type 52, written and read as a single long; Clone copies that value
 * into a new instance.
 */
namespace LANRAREL.Realm
{
	public class FriendApply : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 52;
		
		public long roleid;
		
		public FriendApply() : base(52, 128, 1)
		{
			roleid = 0L;
		}
		
		public override object Clone()
		{
			return new FriendApply()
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
			// Reads the same single long that marshal writes.
			roleid = __os__.unmarshal_long();
			return __os__;
		}
	}
}
