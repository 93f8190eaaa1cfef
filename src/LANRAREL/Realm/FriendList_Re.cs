/*
 * Reply of type 49 carrying two role-record vectors and a timestamp; Clone deep-copies both
 * vectors, and marshal and unmarshal handle friends, then applylist, then the timestamp.
 */
namespace LANRAREL.Realm
{
	public class FriendList_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 49;
		
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRoleInfo> friends;
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRoleInfo> applylist;
		public long friend_timestamp;
		
		public FriendList_Re() : base(49, 102400, 1)
		{
			friends = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRoleInfo>();
			applylist = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRoleInfo>();
			friend_timestamp = 0L;
		}
		
		public override object Clone()
		{
			return new FriendList_Re()
			{
				friends = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRoleInfo>)friends.Clone(),
				applylist = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRoleInfo>)applylist.Clone(),
				friend_timestamp = friend_timestamp
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(friends);
			__os__.marshal(applylist);
			__os__.marshal(friend_timestamp);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Both vectors are filled in place in the instances the constructor allocated. They
			// share one element type, so swapping these two reads would still decode but would
			// exchange the two lists.
			__os__.unmarshal(friends);
			__os__.unmarshal(applylist);
			friend_timestamp = __os__.unmarshal_long();
			return __os__;
		}
	}
}
