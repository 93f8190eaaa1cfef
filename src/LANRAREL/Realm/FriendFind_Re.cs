/*
 * Reply of type 51 holding a vector of role records; Clone clones the vector as a whole, and
 * unmarshal fills it in place.
 */
namespace LANRAREL.Realm
{
	public class FriendFind_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 51;
		
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRoleInfo> results;
		
		public FriendFind_Re() : base(51, 10240, 1)
		{
			results = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRoleInfo>();
		}
		
		public override object Clone()
		{
			return new FriendFind_Re()
			{
				results = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRoleInfo>)results.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(results);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Fills the vector the constructor created rather than assigning a new one.
			__os__.unmarshal(results);
			return __os__;
		}
	}
}
