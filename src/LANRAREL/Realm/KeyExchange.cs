/*
 * Message of type 13 carrying one octet buffer; Clone copies the buffer through its own Clone, and
 * unmarshal assigns a new buffer read from the stream.
 */
namespace LANRAREL.Realm
{
	public class KeyExchange : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 13;
		
		public LANRAREL.Common.Octets key;
		
		public KeyExchange() : base(13, 32, 1)
		{
			key = new LANRAREL.Common.Octets();
		}
		
		public override object Clone()
		{
			return new KeyExchange()
			{
				key = (LANRAREL.Common.Octets)key.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(key);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Assigned from the stream rather than filled in place, so the constructor's empty
			// buffer is replaced.
			key = __os__.unmarshal_Octets();
			return __os__;
		}
	}
}
