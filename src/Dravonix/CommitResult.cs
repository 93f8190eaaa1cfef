/*
 * Carries a commit outcome as a Type, an integer retcode and an optional result object; IsAccpeted
 * is true only for Type.Accpet.
 */
using System;



namespace Dravonix
{
	public class CommitResult
	{
		public enum Type{
			Accpet,
			Reject,
			RejectNeedSyncData,
		}
		public CommitResult(CommitResult.Type type, int retcode, object result = null)
		{
			this.type = type;
			this.retcode = retcode;
			this.result = result;
		}
		public bool IsAccpeted
		{
			get
			{
				return type == Type.Accpet;
			}
		}
		public CommitResult.Type type;
		public int retcode;
		public object result;
	}
}
