/*
 * Reply of type 81 with a return code, four int values and a 64-bit month_card_expired_time. Clone
 * copies every field, and marshal and unmarshal use the same order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class Billing_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 81;
		public Int32 retcode;
		public Int32 amount;
		public Int32 cash;
		public Int32 vip_exp;
		public Int32 cash_status;
		public Int64 month_card_expired_time;
		public Billing_Re() : base(81, 4096, 1)
		{
			retcode = 0;
			amount = 0;
			cash = 0;
			vip_exp = 0;
			cash_status = 0;
			month_card_expired_time = 0;
		}

		/// <summary>
		/// All fields are value types, so plain assignment gives the clone independent values.
		/// </summary>
		public override Object Clone()
		{
			var protocol = new Billing_Re();
			protocol.retcode = retcode;
			protocol.amount = amount;
			protocol.cash = cash;
			protocol.vip_exp = vip_exp;
			protocol.cash_status = cash_status;
			protocol.month_card_expired_time = month_card_expired_time;
			return protocol;
		}

		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.retcode);
			__os__.marshal(this.amount);
			__os__.marshal(this.cash);
			__os__.marshal(this.vip_exp);
			__os__.marshal(this.cash_status);
			// month_card_expired_time is the only 64-bit field and comes last, so unmarshal must
			// read it with unmarshal_long after the five ints.
			__os__.marshal(this.month_card_expired_time);
			return __os__;
		}

		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.retcode = __os__.unmarshal_int();
			this.amount = __os__.unmarshal_int();
			this.cash = __os__.unmarshal_int();
			this.vip_exp = __os__.unmarshal_int();
			this.cash_status = __os__.unmarshal_int();
			this.month_card_expired_time = __os__.unmarshal_long();
			return __os__;
		}
	}
}
