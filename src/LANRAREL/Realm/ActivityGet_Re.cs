/*
 * Reply of type 97 holding a return code and a list of GActivity records. marshal writes retcode
 * and then activitys, and unmarshal must read them in the same order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class ActivityGet_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 97;
		
		public Int32 retcode;
		public RpcDataVector<GActivity> activitys;
		public ActivityGet_Re() : base(97, 10240, 1)
		{
			retcode = 0;
			activitys = new RpcDataVector<GActivity>();
		}
		
		public override Object Clone()
		{
			var protocol = new ActivityGet_Re();
			protocol.retcode = retcode;
			protocol.activitys = (RpcDataVector<GActivity>)activitys.Clone();
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.retcode);
			__os__.marshal(this.activitys);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.retcode = __os__.unmarshal_int();
			// The vector is filled in place from the stream rather than replaced.
			__os__.unmarshal(this.activitys);
			return __os__;
		}
	}
}
