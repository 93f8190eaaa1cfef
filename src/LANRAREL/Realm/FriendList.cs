/*
 * Request of type 48 with no fields: marshal and unmarshal leave the stream untouched, so its body
 * is empty, and Clone just returns a new instance since there is no state to copy.
 */
namespace LANRAREL.Realm
{
	public class FriendList : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 48;
		
		public FriendList() : base(48, 32, 1)
		{
		}
		
		public override object Clone()
		{
			var tmp = new FriendList();
			return tmp;
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			return __os__;
		}
	}
}
