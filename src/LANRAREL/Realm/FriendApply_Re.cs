/*
 * Reply of type 53 with the same layout as the type 55 reply: a return code, a nested role record
 * and a timestamp, deep-copied by Clone and serialized in that order.
 */
namespace LANRAREL.Realm
{
	public class FriendApply_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 53;
		
		public int retcode;
		public LANRAREL.Realm.Data.GRoleInfo friend;
		public long friend_timestamp;
		
		public FriendApply_Re() : base(53, 128, 1)
		{
			retcode = 0;
			friend = new LANRAREL.Realm.Data.GRoleInfo();
			friend_timestamp = 0L;
		}
		
		public override object Clone()
		{
			return new FriendApply_Re()
			{
				retcode = retcode,
				friend = (LANRAREL.Realm.Data.GRoleInfo)friend.Clone(),
				friend_timestamp = friend_timestamp
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(friend);
			__os__.marshal(friend_timestamp);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			retcode = __os__.unmarshal_int();
			// Reads into the role record allocated by the constructor; its place between retcode
			// and the timestamp must match marshal.
			__os__.unmarshal(friend);
			friend_timestamp = __os__.unmarshal_long();
			return __os__;
		}
	}
}
