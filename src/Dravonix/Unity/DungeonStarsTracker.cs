/*
 * Captures one dungeon's status before and after a change and reports which bits differ.
 */
using UnityEngine;

namespace Dravonix.Unity
{
	/// <summary>
	/// 副本星级变化的追踪器
	/// </summary>
	public class DungeonStarsTracker
	{
		private readonly int dungeonId;
		
		DungeonStatus oldStatus;
		
		DungeonStatus newStatus;
		
		public DungeonStarsTracker (int dungeonId)
		{
			this.dungeonId = dungeonId;
			StartTrack();
		}
		
		/// <summary>
		/// 开始追踪，在副本即将发生变化的时刻开始
		/// </summary>
		public void StartTrack()
		{
			oldStatus = Bean<GameData>.Instance.net.dungeons.GetDungeonStatus(dungeonId);
		}
		
		/// <summary>
		/// 与<c>StartTrack</c>配合，结束追踪，请在副本已发生变动之后使用
		/// </summary>
		public void StopTrack()
		{
			newStatus = Bean<GameData>.Instance.net.dungeons.GetDungeonStatus(dungeonId);
		}
		
		public DungeonStatus ChangedStatus
		{
			get 
			{
				StopTrack();
				// StopTrack runs on every read, so the old status is compared with the current
				// one. XOR keeps the differing bits, e.g. old 0b011 and new 0b111 give 0b100.
				return this.NewStatus ^ this.OldStatus;
			}
		}
		
		public DungeonStatus OldStatus
		{
			get { return this.oldStatus; }
		}
		
		public DungeonStatus NewStatus
		{
			get { return this.newStatus; }
		}
	}
}
