/*
 * Requests a newly generated invite code and returns it as a string. The local path and the Result
 * default both give an empty string, so that value means no code was produced.
 */
namespace Dravonix
{
	public class TaskInviteCodeGenerate : DravonixNetworkTaskBase
	{
		// Input: N/A

		// Output
		// Result.code
		public class Result
		{
			/// <summary>
			/// Starts as an empty string, so code is not null unless the reply supplies null.
			/// </summary>
			public string code = string.Empty;
		}
	
		public TaskInviteCodeGenerate() : base()
		{
		}
	
		public override void LocalDebugRun()
		{
			SetFinishAccept(new Result { code = string.Empty });
		}
	
		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.INVITE_CODE_GENERATE);
			
			LANRAREL.Realm.InviteCodeGenerate p = new LANRAREL.Realm.InviteCodeGenerate();
			Send(p);
			
			EndCommit();
		}
	
		protected void OnInviteCodeGenerate_Re(LANRAREL.Realm.InviteCodeGenerate_Re p)
		{
			Result result = new Result();
			result.code = p.invite_code;
			SetFinishAccept(result);
		}
	}
}
