/*
 * Sends a byte flag and a role id as message type 54; marshal writes the byte and then the long,
 * and unmarshal reads them in the same order.
 */
namespace LANRAREL.Realm
{
	public class FriendAgree : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 54;
		
		public byte agree;
		public long roleid;
		
		public FriendAgree() : base(54, 128, 1)
		{
			agree = 0;
			roleid = 0L;
		}
		
		public override object Clone()
		{
			return new FriendAgree()
			{
				agree = agree,
				roleid = roleid
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(agree);
			__os__.marshal(roleid);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Only one byte is read here, so reading roleid first would misalign the long that
			// follows.
			agree = __os__.unmarshal_byte();
			roleid = __os__.unmarshal_long();
			return __os__;
		}
	}
}
