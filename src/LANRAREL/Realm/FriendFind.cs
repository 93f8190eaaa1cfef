/*
 * Search request of type 50 holding a role id and a role name; the long is written before the
 * string and read back in that order.
 */
namespace LANRAREL.Realm
{
	public class FriendFind : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 50;
		
		public long roleid;
		public string rolename;
		
		public FriendFind() : base(50, 128, 1)
		{
			roleid = 0L;
			rolename = string.Empty;
		}
		
		public override object Clone()
		{
			// String.Clone returns the same instance, which is harmless because strings are
			// immutable.
			return new FriendFind()
			{
				roleid = roleid,
				rolename = (string)rolename.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(roleid);
			__os__.marshal(rolename);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			roleid = __os__.unmarshal_long();
			rolename = __os__.unmarshal_String();
			return __os__;
		}
	}
}
