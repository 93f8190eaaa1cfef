/*
 * Request of type 80 carrying billing data: uid, channel, app and order ids, appOrder, amount,
 * server id and an extra string. marshal and unmarshal walk the eight fields in the same order,
 * and Clone copies each one.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class Billing : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 80;
		
		public String uid;
		public Int32 channel;
		public Int64 appid;
		public String appOrder;
		public Int64 orderid;
		public Int32 amount;
		public Int32 serverid;
		public String ext;
		public Billing() : base(80, 4096, 1)
		{
			uid = String.Empty;
			channel = 0;
			appid = 0;
			appOrder = String.Empty;
			orderid = 0;
			amount = 0;
			serverid = 0;
			ext = String.Empty;
		}
		
		public override Object Clone()
		{
			var protocol = new Billing();
			// String.Copy gives the clone its own string instances.
			protocol.uid = String.Copy(uid);
			protocol.channel = channel;
			protocol.appid = appid;
			protocol.appOrder = String.Copy(appOrder);
			protocol.orderid = orderid;
			protocol.amount = amount;
			protocol.serverid = serverid;
			protocol.ext = String.Copy(ext);
			return protocol;
		}
		
		/// <summary>
		/// The wire order and types are string, int, long, string, long, int, int, string. Any new
		/// field must be added at the same position here, in unmarshal and in Clone.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.uid);
			__os__.marshal(this.channel);
			__os__.marshal(this.appid);
			__os__.marshal(this.appOrder);
			__os__.marshal(this.orderid);
			__os__.marshal(this.amount);
			__os__.marshal(this.serverid);
			__os__.marshal(this.ext);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.uid = __os__.unmarshal_String();
			this.channel = __os__.unmarshal_int();
			this.appid = __os__.unmarshal_long();
			this.appOrder = __os__.unmarshal_String();
			this.orderid = __os__.unmarshal_long();
			this.amount = __os__.unmarshal_int();
			this.serverid = __os__.unmarshal_int();
			this.ext = __os__.unmarshal_String();
			return __os__;
		}
	}
}
