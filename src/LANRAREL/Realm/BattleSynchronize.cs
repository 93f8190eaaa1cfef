/*
 * Message of type 1001 pairing a dungeon id with a byte block named battlelog. marshal writes the
 * int and then the Octets, and unmarshal reads them back in that order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class BattleSynchronize : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 1001;
		
		public Int32 dungeonid;
		public Octets battlelog;
		public BattleSynchronize() : base(1001, 128000, 1)
		{
			dungeonid = 0;
			battlelog = new Octets();
		}
		
		public override Object Clone()
		{
			var protocol = new BattleSynchronize();
			protocol.dungeonid = dungeonid;
			protocol.battlelog = (Octets)battlelog.Clone();
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.dungeonid);
			__os__.marshal(this.battlelog);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.dungeonid = __os__.unmarshal_int();
			// battlelog is replaced by the newly read Octets rather than filled in place.
			this.battlelog = __os__.unmarshal_Octets();
			return __os__;
		}
	}
}
