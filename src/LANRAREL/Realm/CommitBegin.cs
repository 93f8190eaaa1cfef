/*
 * Message of type 15 with two ints, commitserial and then transaction, in the same order for
 * marshal and unmarshal.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CommitBegin : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 15;

		public Int32 commitserial;
		public Int32 transaction;
		public CommitBegin() : base(15, 128, 1)
		{
			commitserial = 0;
			transaction = 0;
		}

		public override Object Clone()
		{
			// Both fields are value types, so Clone copies them by assignment.
			var protocol = new CommitBegin();
			protocol.commitserial = commitserial;
			protocol.transaction = transaction;
			return protocol;
		}

		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.commitserial);
			__os__.marshal(this.transaction);
			return __os__;
		}

		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			// Both fields are ints, so reading them in the wrong order would still decode but
			// would swap their values.
			this.commitserial = __os__.unmarshal_int();
			this.transaction = __os__.unmarshal_int();
			return __os__;
		}
	}
}
