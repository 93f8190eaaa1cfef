/*
 * Message of type 16 with commitserial, a 64-bit dataserial and transaction, written and read in
 * that order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CommitEnd : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 16;

		public Int32 commitserial;
		public Int64 dataserial;
		public Int32 transaction;
		public CommitEnd() : base(16, 128, 1)
		{
			commitserial = 0;
			dataserial = 0;
			transaction = 0;
		}

		public override Object Clone()
		{
			// All three fields are value types, so Clone copies them by assignment.
			var protocol = new CommitEnd();
			protocol.commitserial = commitserial;
			protocol.dataserial = dataserial;
			protocol.transaction = transaction;
			return protocol;
		}

		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.commitserial);
			__os__.marshal(this.dataserial);
			__os__.marshal(this.transaction);
			return __os__;
		}

		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.commitserial = __os__.unmarshal_int();
			// dataserial is the only long field and sits between the two ints, so it must be read
			// with unmarshal_long at this position.
			this.dataserial = __os__.unmarshal_long();
			this.transaction = __os__.unmarshal_int();
			return __os__;
		}
	}
}
