/*
 * Request of protocol type 96 with no fields. marshal and unmarshal leave the stream untouched, so
 * its body is empty, and Clone just makes a new instance.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class ActivityGet : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 96;

		public ActivityGet() : base(96, 64, 1)
		{
		}

		public override Object Clone()
		{
			var protocol = new ActivityGet();
			return protocol;
		}

		public override OctetsStream marshal(OctetsStream __os__)
		{
			return __os__;
		}

		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			return __os__;
		}
	}
}
