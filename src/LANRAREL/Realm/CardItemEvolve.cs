/*
 * Request of type 31 carrying only a GCardID, which marshal writes and unmarshal reads into the
 * existing id object.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardItemEvolve : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 31;
		
		public GCardID id;
		public CardItemEvolve() : base(31, 1280, 1)
		{
			id = new GCardID();
		}
		
		public override Object Clone()
		{
			var protocol = new CardItemEvolve();
			// The clone gets id.Clone() instead of the same GCardID reference.
			protocol.id = (GCardID)id.Clone();
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.id);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			__os__.unmarshal(this.id);
			return __os__;
		}
	}
}
