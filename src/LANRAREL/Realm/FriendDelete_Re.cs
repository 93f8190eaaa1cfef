/*
 * Reply of type 57 carrying a return code, a role id and a timestamp, all plain values, so Clone
 * copies them directly and no nested objects are involved.
 */
namespace LANRAREL.Realm
{
	public class FriendDelete_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 57;
		
		public int retcode;
		public long roleid;
		public long friend_timestamp;
		
		public FriendDelete_Re() : base(57, 128, 1)
		{
			retcode = 0;
			roleid = 0L;
			friend_timestamp = 0L;
		}
		
		public override object Clone()
		{
			return new FriendDelete_Re()
			{
				retcode = retcode,
				roleid = roleid,
				friend_timestamp = friend_timestamp
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(roleid);
			__os__.marshal(friend_timestamp);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// The read order int, long, long must match the write order in marshal, or every later
			// field shifts.
			retcode = __os__.unmarshal_int();
			roleid = __os__.unmarshal_long();
			friend_timestamp = __os__.unmarshal_long();
			return __os__;
		}
	}
}
