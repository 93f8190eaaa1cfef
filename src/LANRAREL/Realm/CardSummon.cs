/*
 * Request of type 106 carrying one int cardid, which marshal writes and unmarshal reads back.
 * Clone copies it.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardSummon : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 106;
		
		public Int32 cardid;
		public CardSummon() : base(106, 4096, 1)
		{
			// cardid stays zero until the caller or unmarshal sets it.
			cardid = 0;
		}
		
		public override Object Clone()
		{
			var protocol = new CardSummon();
			protocol.cardid = cardid;
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.cardid);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.cardid = __os__.unmarshal_int();
			return __os__;
		}
	}
}
