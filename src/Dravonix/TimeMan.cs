/*
 * Keeps a clock offset learned from the server and raises TimerEvent once per whole second of the
 * time passed to Update. Until RecvTimeSync runs, CurTime equals local machine time.
 * AddCommitCalabrateTimeIfNeed queues a sync only while uncalibrated, and ClearTimeCalibrate
 * resets the offset to zero.
 */
using System;

namespace Dravonix
{
	public class TimeMan : Bean<TimeMan>
	{
		public event Action TimerEvent;

		private long server_time_offset;
		private bool calibrated_with_server;

		private int lastTimeUpdate;

		public void Update(float currentTime)
		{
			int curTimeUpdate = (int)currentTime;
			// Fires only when the integer part grows: calls at 1.2, 1.9 and 2.1 fire at 1.2 and
			// 2.1, and a jump from 2 to 5 fires once.
			if(curTimeUpdate > lastTimeUpdate)
			{
				lastTimeUpdate = curTimeUpdate;
				if(TimerEvent != null)
					TimerEvent();
			}
		}

		public long LocalMachineTime()
		{
			DateTime now = DateTime.Now; // 转化为ctima一定要用当前时间，不能用UtcNow!!!
			return TimeUtil.DateToCTime(now);
		}

		public long CurTime()
		{
			// The offset is in seconds, the same unit as the CTime values.
			return LocalMachineTime() + this.server_time_offset;
		}

		public DateTime CurTimeDate()
		{
			return TimeUtil.CTimeToDate(CurTime());
		}

		public bool IsTimeCalibrated()
		{
			return calibrated_with_server;
		}

		public void ClearTimeCalibrate()
		{
			this.calibrated_with_server = false;
			this.server_time_offset = 0;
		}

		public WaitResult<CommitResult> CommitSyncTime()
		{
			return Bean<NetworkMan>.Instance.Commit<TaskTimeSync.Result>(new TaskTimeSync(), RecvTimeSync, null);
		}

		public void AddCommitCalabrateTimeIfNeed(CommitQueue queue)
		{
			if(!IsTimeCalibrated())
			{
				queue.Add(CommitSyncTime);
			}	
		}

		private void RecvTimeSync(TaskTimeSync.Result re)
		{
			long localTime = LocalMachineTime();
			LogMan.Log("Time sync complete, client mechine time {0}, server time {1}, offset:{2} seconds", TimeUtil.CTimeToDate(localTime), TimeUtil.CTimeToDate(localTime + re.server_time_offset), re.server_time_offset);
			this.server_time_offset = re.server_time_offset;
			this.calibrated_with_server = true;
		}
	}
}
