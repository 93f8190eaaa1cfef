/*
 * Reply of type 59 with two vectors of different element types; Clone deep-copies each, and
 * marshal and unmarshal process recommends before friendids.
 */
namespace LANRAREL.Realm
{
	public class FriendRecommend_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 59;
		
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GFriend> recommends;
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GFriendSimple> friendids;
		
		public FriendRecommend_Re() : base(59, 10240, 1)
		{
			recommends = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GFriend>();
			friendids = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GFriendSimple>();
		}
		
		public override object Clone()
		{
			return new FriendRecommend_Re()
			{
				recommends = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GFriend>)recommends.Clone(),
				friendids = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GFriendSimple>)friendids.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(recommends);
			__os__.marshal(friendids);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Both vectors are filled in the instances made by the constructor; because the
			// element types differ, reading them out of order would decode the wrong record
			// layout.
			__os__.unmarshal(recommends);
			__os__.unmarshal(friendids);
			return __os__;
		}
	}
}
