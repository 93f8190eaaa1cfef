/*
 * Reply of type 55 holding a return code, a nested role record and a timestamp; Clone deep-copies
 * the role record, and marshal and unmarshal walk the three fields in one order.
 */
namespace LANRAREL.Realm
{
	public class FriendAgree_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 55;
		
		public int retcode;
		public LANRAREL.Realm.Data.GRoleInfo friend;
		public long friend_timestamp;
		
		public FriendAgree_Re() : base(55, 128, 1)
		{
			retcode = 0;
			friend = new LANRAREL.Realm.Data.GRoleInfo();
			friend_timestamp = 0L;
		}
		
		public override object Clone()
		{
			return new FriendAgree_Re()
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
			// Fills the role record the constructor allocated instead of assigning a new one,
			// between the int and the long written by marshal.
			__os__.unmarshal(friend);
			friend_timestamp = __os__.unmarshal_long();
			return __os__;
		}
	}
}
