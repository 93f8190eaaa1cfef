/*
 * Request of type 58 with no fields; its serialization methods leave the stream untouched, and
 * Clone returns a fresh instance.
 */
namespace LANRAREL.Realm
{
	/// <summary>
	/// 推荐好友列表
	/// </summary>
	public class FriendRecommend : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 58;
		
		public FriendRecommend() : base(58, 128, 1)
		{
		}
		
		public override object Clone()
		{
			var tmp = new FriendRecommend();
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
