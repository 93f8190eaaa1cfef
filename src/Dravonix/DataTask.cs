/*
 * Holds task state: finished task ids, accepted tasks keyed by task id, and a blacklist of ids.
 * Server messages fill these collections, while local events raise progress by finish type.
 * NumOfAwardNew counts accepted tasks whose award is valid but not taken. It computes that count
 * once and then keeps it until RefreshNumOfAwardsNew runs again.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
	[Serializable]
	public class DataTask
	{
		/// <summary>
		/// Add does no duplicate check, so an id reported twice appears twice.
		/// </summary>
		public SerializableList<int> finishedTaskIds = new SerializableList<int>();		            // 已类型任务ID类型-已任务达成ID
		public SerializableDictionary<int, DataTaskItem> goingAcceptTasks = new SerializableDictionary<int, DataTaskItem>();		// 任务ID-任务信息

		[XmlIgnore]
		public List<int> taskIdsBlackList = new List<int>();

		// ---------- 需要同步的类型 -----------
		private bool hasRefreshNumOfAwardsNew = false;
		/// <summary>
		/// OnInit resets neither this nor the refresh flag, so a count from before re-init stays
		/// until RefreshNumOfAwardsNew runs.
		/// </summary>
		private int numOfAwardsNew;

		[XmlIgnore]
		public IEnumerable<DataTaskItem> TaskList
		{
			get { return goingAcceptTasks.Values; }
		}

		public DataTask()
		{
		}

		/**
		 * 任务的逻辑初始化 - 每次玩家登陆时必须调用一次
		 **/
		public void OnInit()
		{
			LogMan.Log("@Fenlebex DataTask-OnInit");
			// Assigns new instances rather than clearing, so references taken earlier keep the old
			// data.
			finishedTaskIds = new SerializableList<int>();
			goingAcceptTasks = new SerializableDictionary<int, DataTaskItem>();
			taskIdsBlackList = new List<int>();		
		}

		/*
		 * 刷新任务的达成进度
		 */ 
		public void RefreshOrUpdateTaskFinishValue(TaskFinishType finishType, int count)
		{
			// Adds count to every accepted task of that finish type, regardless of key, with no
			// cap at any target.
			foreach (var taskInfo in goingAcceptTasks.Values)
			{
				if (taskInfo.finish_type == finishType)
				{
					taskInfo.now_finish_value += count;
				}
			}
		}

		/*
		 * 刷新任务的达成进度
		 */
		public void RefreshOrUpdateTaskFinishValue(TaskFinishType finishType, int key, int count)
		{
			foreach (var taskInfo in goingAcceptTasks.Values)
			{
				if (taskInfo.finish_type == finishType)
				{
					// Tasks of the same type whose key does not match are skipped, unless it is a
					// dungeon-count task with key 0. Example: a task with key 0 and a report for
					// dungeon 12 with count 1 gets +1.
					if (taskInfo.finish_key == key)
					{
						taskInfo.now_finish_value += count;
					}
					else if (taskInfo.finish_type == TaskFinishType.TASK_FINISH_DUNGEON_NUM && taskInfo.finish_key == 0)
					{
						// 根据协议的定义，如果任务中的目标副本ID为0, 则意味着完成任意副本则达成任务
						taskInfo.now_finish_value += count;
					}
				}
			}
		}

		// ----------------------- 网络接口 -----------------------
		/*
		 * 登陆时候服务器下发已经完成过的任务和已经接受的任务信息
		 */
		public void OnLoginInitAcceptedTask(DataTaskItem taskItem)
		{
			// A null item is skipped, and an item with an existing id replaces the old one.
			if (taskItem != null)
			{
				goingAcceptTasks[taskItem.taskId] = taskItem;
			}
		}

		public void OnLoginInitFinishedTask(int taskId)
		{
			finishedTaskIds.Add(taskId);
		}

		/*
		 * 接受了服务器推送的任务
		 */
		public void OnAcceptTasks(IEnumerable<DataTaskItem> taskItems)
		{
			foreach (var taskItem in taskItems)
			{
				goingAcceptTasks[taskItem.taskId] = taskItem;
			}
		}

		/*
		 * 完成了服务器推送的任务
		 */
		public void OnFinishTasks(IEnumerable<int> taskIds)
		{
			foreach (var taskId in taskIds)
			{
				// The id is recorded as finished even if it was never accepted, and it is removed
				// from the accepted tasks if present.
				finishedTaskIds.Add(taskId);
				if (goingAcceptTasks.ContainsKey(taskId))
				{
					goingAcceptTasks.Remove(taskId);
				}
			}
		}

		// 下发黑名单
		public void OnRefreshBlackList(IEnumerable<int> blackList)
		{
			// Appends without clearing or removing duplicates; only OnInit empties the list.
			taskIdsBlackList.AddRange(blackList);	
		}

		// ---------- 需要同步的接口 -----------
		/*
		 * 刷新任务新增数据的数量
		 */ 
		public void RefreshNumOfAwardsNew()
		{
			hasRefreshNumOfAwardsNew = true;
			numOfAwardsNew = 0;

			foreach (var taskInfo in goingAcceptTasks.Values)
			{
				// Only tasks in the AwardValidButUnGot state are counted.
				if (taskInfo.awardType == DataTaskItem.TaskAwardType.AwardValidButUnGot)
				{
					numOfAwardsNew++;
				}
			}
		}

		public int NumOfAwardNew()
		{
			if (!hasRefreshNumOfAwardsNew)
			{
				RefreshNumOfAwardsNew();
			}

			return numOfAwardsNew;
		}
	}
}
