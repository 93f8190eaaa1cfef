/*
 * Fetches the current broadcast mail by sending the broadcast version stored in the serial data
 * and returns the mail, the new version and the mail timestamp from the reply. The local path
 * returns an empty Result with a null mail, a null version and a zero timestamp.
 */
namespace Dravonix
{
	public class TaskGetBroadcast : DravonixNetworkTaskBase
	{
		// Input: N/A

		// Outputs
		// Result.mail => DataMail
		// Result.broadcast_version => string
		// Result.mail_timestamp
		public class Result
		{
			public DataMail mail;
			public string broadcast_version;
			public long mail_timestamp;
		}

	    public TaskGetBroadcast() : base()
        {
        }
	
		public override void LocalDebugRun()
		{
			SetFinishAccept(new Result());
		}

        protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.BROADCAST_GET);
		
			LANRAREL.Realm.BroadcastGet p = new LANRAREL.Realm.BroadcastGet();
			// The stored version is sent as is; this task does not write the new version back.
			p.broadcast_version = Bean<GameData>.Instance.net.serial.broadcast_version;
			Send(p);
		
			EndCommit();
		}
	
		protected void OnBroadcastGet_Re(LANRAREL.Realm.BroadcastGet_Re re)
		{
			Result ret = new Result();
			ret.mail = NetDataUtil.ToMail(re.broadcast);
			ret.broadcast_version = re.broadcast_version;
			ret.mail_timestamp = re.mail_timestamp;
			SetFinishAccept(ret);
		}
	}
}
