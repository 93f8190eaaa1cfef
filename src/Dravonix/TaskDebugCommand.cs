/*
 * Collects any number of debug commands into a single task. Every Queue* method adds a matching
 * pair of actions: a local one that changes in-memory game data directly, and a remote one that
 * builds a DebugCommand packet from a DebugCommandKey constant plus id, count and values.
 * LocalDebugRun runs the local actions in queue order; RemoteTaskBegin sends all the packets
 * within one DEBUG_COMMAND commit, and the reply replaces the role data as a whole. Both paths end
 * in FinishAsSuccess, which saves user data and broadcasts change events. Many local actions are
 * empty, so those commands change data only through the reply.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
	/// <summary>
	/// Each constant is written into the key field of a DebugCommand packet by one Remote* builder.
	/// CLEAR_SOME_THING serves both card and item clearing, which are told apart by the packet id,
	/// and FORCE_TASK_REFRESH serves both the day and the week refresh.
	/// </summary>
	public class DebugCommandKey
	{
		public const int CREATE_CARD = 1;
		public const int ADD_STATUS = 2;
		public const int SET_STATUS = 3;
		public const int ADD_ITEM = 4;
		public const int CLEAR_SOME_THING = 5;
		public const int SET_DUNGEON_CLEAR_COUNT = 6;
		public const int SET_TOTAL_LOGIN_DAY = 7;
		public const int SET_TOTAL_SIGN_DAY = 8;
		public const int FORCE_TASK_ACCEPT = 9;
		public const int FORCE_TASK_FINISH = 10;
		public const int FORCE_TASK_REFRESH = 11;
		public const int ITEM_FORGE = 12;
		public const int CARD_EVOLVE = 13;
		public const int CARD_EQUIP_ALL = 14;
		public const int REFRESH_MARKET = 15;
	}
	
	public class TaskDebugCommand : DravonixNetworkTaskBase
	{
		/// <summary>
		/// The members are numbered from 1 in declaration order (FRIEND_POINT 1 through MEDAL 7),
		/// and RemoteIncreaseStatus sends that number as the packet id, so reordering them changes
		/// what is sent.
		/// </summary>
		public enum IncStatusType
		{
			FRIEND_POINT = 1,
			CASH,
			MONEY,
			SP,
			ROLE_EXP,
			SHOP_CASH,
			MEDAL,
		}

		/// <summary>
		/// Sent as the packet id the same way: ROLE_LEVEL is 1 and CARD_PACK_SIZE is 2.
		/// </summary>
		public enum SetStatusType
		{
			ROLE_LEVEL = 1,
			CARD_PACK_SIZE,
		}

		private GameData data = Bean<GameData>.Instance;
		/// <summary>
		/// Both queues get one entry from every Queue* call, so entry n of each queue comes from
		/// the same request and both paths apply the requests in the same order.
		/// </summary>
		private Queue<System.Action> localTasks = new Queue<System.Action>();
		private Queue<System.Action> remoteTasks = new Queue<System.Action>();

		public TaskDebugCommand () : base()
        {
		}
	
		/// <summary>
		/// The lambdas capture the arguments at queue time, so later changes to the caller's
		/// variables do not affect them. mutant and skillLevel are not passed to either action.
		/// </summary>
		public void QueueCreateCard(int cardid, int level, bool mutant, int skillLevel, int evolve, bool equipOn)
        {
			this.localTasks.Enqueue(LocalCreateCard(cardid, level, evolve, equipOn));
			this.remoteTasks.Enqueue(RemoteCreateCard(cardid, level, evolve, equipOn));
		}
	
		public void QueueSetTotalLoginDay(int value)
        {
			this.localTasks.Enqueue(LocalSetTotalLoginDay(value));
			this.remoteTasks.Enqueue(RemoteSetTotalLoginDay(value));
		}
	
		public void QueueSetTotalSignDay(int value)
        {
			this.localTasks.Enqueue(LocalSetTotalSignDay(value));
			this.remoteTasks.Enqueue(RemoteSetTotalSignDay(value));
		}
	
		public void QueueForceTaskAccept(int taskId)
        {
			this.localTasks.Enqueue(LocalForceTaskAccept(taskId));
			this.remoteTasks.Enqueue(RemoteForceTaskAccept(taskId));
		}
	
		public void QueueForceTaskFinish(int taskId)
        {
			this.localTasks.Enqueue(LocalForceTaskFinish(taskId));
			this.remoteTasks.Enqueue(RemoteForceTaskFinish(taskId));
		}
	
		public void QueueForceRefreshDayTask()
        {
			this.localTasks.Enqueue(LocalForceTaskDayRefresh());
			this.remoteTasks.Enqueue(RemoteForceTaskDayRefresh());
		}

		public void QueueForceRefreshWeekTask()
        {
			this.localTasks.Enqueue(LocalForceTaskWeekRefresh());
			this.remoteTasks.Enqueue(RemoteForceTaskWeekRefresh());
		}

		public void QueueItemForgeTask(int itemId)
        {
			this.localTasks.Enqueue(LocalItemForgeRefresh(itemId));
			this.remoteTasks.Enqueue(RemoteItemForgeRefresh(itemId));
		}

		public void QueueForceRefreshMarket()
        {
			this.localTasks.Enqueue(LocalForceRefreshMarket());
			this.remoteTasks.Enqueue(RemoteForceRefreshMarket());
		}

		public void QueueCardEvolveTask(int cardId)
        {
			this.localTasks.Enqueue(LocalCardEvolveRefresh(cardId));
			this.remoteTasks.Enqueue(RemoteCardEvolveRefresh(cardId));
		}

		public void QueueCardEquipAllTask(int cardId)
        {
			this.localTasks.Enqueue(LocalCardEquipAllRefresh(cardId));
			this.remoteTasks.Enqueue(RemoteCardEquipAllRefresh(cardId));
		}

		public void QueueIncreasedStatus(IncStatusType type, int value)
        {
			this.localTasks.Enqueue(LocalIncreaseStatus(type, value));
			this.remoteTasks.Enqueue(RemoteIncreaseStatus(type, value));
		}

		public void QueueSetStatus(SetStatusType type, int value)
        {
			this.localTasks.Enqueue(LocalSetStatus(type, value));
			this.remoteTasks.Enqueue(RemoteSetStatus(type, value));
		}

		public void QueueAddItem(int itemId, int count)
        {
			this.localTasks.Enqueue(LocalAddItem(itemId, count));
			this.remoteTasks.Enqueue(RemoteAddItem(itemId, count));
		}

		public void QueueSetDungeonClearCount(int dungeonId, int count)
        {
			this.localTasks.Enqueue(LocalSetDungeonClearCount(dungeonId, count));
			this.remoteTasks.Enqueue(RemoteSetDungeonClearCount(dungeonId, count));
		}
	
		public void QueueSetDungeonFullClearCount(int dungeonId, int count)
        {
			this.localTasks.Enqueue(LocalSetDungeonFullClearCount(dungeonId, count));
			this.remoteTasks.Enqueue(RemoteSetDungeonFullClearCount(dungeonId, count));
		}

		public void QueueClearAllCards()
        {
			this.localTasks.Enqueue(LocalClearAllCards());
			this.remoteTasks.Enqueue(RemoateClearAllCards());
		}

		public void QueueClearAllItems()
        {
			this.localTasks.Enqueue(LocalClearAllItems());
			this.remoteTasks.Enqueue(RemoateClearAllItems());
		}
	
		public override void LocalDebugRun()
		{
			// Iterating with foreach leaves the queue filled, so running the task again replays
			// the same actions.
			foreach (System.Action task in this.localTasks)
            {
				task();
			}
			FinishAsSuccess();
		}

		protected override void RemoteTaskBegin()
		{
			// Every queued packet goes into one commit, so the whole batch is answered by a single
			// DebugCommand_Re.
			BeginCommit(TransactionType.DEBUG_COMMAND);
			foreach (System.Action task in this.remoteTasks)
            {
				task();
			}
		
			EndCommit();
		}
		
		private void OnDebugCommand_Re(LANRAREL.Realm.DebugCommand_Re re)
		{
			// The role data rebuilt from the reply replaces the local copy, so remote commands
			// whose local action is empty still become visible here. The refresh and notify calls
			// that follow recompute the values derived from that new data.
			NetRoleData roleData = NetDataUtil.ToNetRoleData(re.roledata);
            data.net.SetRole(roleData);

            data.net.cardgallery.RefreshNumOfAwardsNew();
            data.net.chapterawards.RefreshWhenDungeonPass();
            Bean<ActivityMan>.Instance.NotifyActivityDataChange();
            Bean<VipMan>.Instance.NotifyVipDataChange();

            FinishAsSuccess();
		}
	
		/// <summary>
		/// Saving comes before the change broadcasts and the accept, so listeners see data that has
		/// already been written.
		/// </summary>
		private void FinishAsSuccess()
		{
			Bean<UserMan>.Instance.WriteData();
			NotifyDataChange();
			// TaskDebugCommand declares no nested Result, so this is the namespace-level
			// Result.Success.
			SetFinishAccept(Result.Success);
		}
	
		private static void NotifyDataChange()
		{
			Bean<RoleMan>.Instance.BroadCastChangeEvent();
			Bean<CardMan>.Instance.BroadCastChangeEvent();
			Bean<DungeonMan>.Instance.BroadCastChangeEvents();
		}
	
		private Action LocalCreateCard(int cardid, int level, int evolve, bool equipOn)
		{
			return () =>
			{
				ConfCard conf = Config.Get<ConfCard>(cardid);
				Global.Assert(Bean<GameData>.Instance.HasRole);
				Global.Assert(conf != null);
				// The level is kept within 1..1000 for the local card, so 0 becomes 1 and 5000
				// becomes 1000; the remote packet sends the level unclamped.
				level = MathUtil.Clamp(level, 1, 1000);
				Bean<CardMan>.Instance.AddCardAsNew(new DataCard(
					Bean<GameData>.Instance.net.card.nextserial++,
					cardid,
					level, 0, evolve, equipOn ? 1 : 0, equipOn ? 1 : 0,
				    equipOn ? 1 : 0, equipOn ? 1 : 0));
			};
		}
	
		private Action RemoteCreateCard(int cardid, int level, int evolve, bool equipOn)
		{
			return () =>
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.CREATE_CARD;
				p.id = cardid;
				// One card per command; values carries level, evolve, then 1 or 0 for equipOn, and
				// that order is what the packet holds.
				p.count = 1;
				p.values.Add(level);
				p.values.Add(evolve);

				p.values.Add(equipOn ? 1 : 0);
				Send(p);
			};
		}
	
		private Action LocalIncreaseStatus(IncStatusType type, int value)
		{
			return () =>
			{
				Global.Assert(Bean<GameData>.Instance.HasRole);
				switch (type)
				{
					case IncStatusType.MONEY:
						Bean<RoleMan>.Instance.AddMoney(value);
                        break;
				
					case IncStatusType.CASH:
						Bean<RoleMan>.Instance.AddCash(value);
                        break;
				
					case IncStatusType.FRIEND_POINT:
						Bean<RoleMan>.Instance.AddFriendPoint(value);
                        break;
				
					case IncStatusType.SP:
						Bean<RoleMan>.Instance.AddSp(value);
                        break;
				
					case IncStatusType.ROLE_EXP:
						Bean<RoleMan>.Instance.AddExp(value);
                        break;
				
					case IncStatusType.MEDAL:
						Bean<RoleMan>.Instance.AddMedal(value);
                        break;
				
					// Types with no case here, SHOP_CASH among them, change no data and pass
					// Result.UnsupportedType to Global.Assert.
					default:
						Global.Assert(Result.UnsupportedType);
                        break;
				}
			};
		}
	
		private Action RemoteIncreaseStatus(IncStatusType type, int value)
		{
			return () =>
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.ADD_STATUS;
				// The enum's number becomes the id and the amount becomes the count, so a money
				// increase of 500 sends id 3 and count 500.
				p.id = (int)type;
				p.count = value;
				Send(p);
			};
		}
	
		private Action LocalAddItem(int itemid, int count)
		{
			return () =>
			{
				Global.Assert(Bean<GameData>.Instance.HasRole);
				Bean<ItemMan>.Instance.AddItemAsNew(itemid, count);
			};
		}
	
		private Action RemoteAddItem(int itemid, int count)
		{
			return () =>
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.ADD_ITEM;
				p.id = itemid;
				p.count = count;
				Send(p);
			};
		}
	
		private Action LocalSetStatus(SetStatusType type, int value)
		{
			return () =>
			{
				Global.Assert(Bean<GameData>.Instance.HasRole);
				switch (type)
				{
					case SetStatusType.ROLE_LEVEL:
						Bean<RoleMan>.Instance.DebugApplyRoleLevel(value);
						break;
				    // CARD_PACK_SIZE has no local effect and is handled like an unknown type.
				    case SetStatusType.CARD_PACK_SIZE:
                        Global.Assert(Result.UnsupportedType);
                        break;
                    default:
                        Global.Assert(Result.UnsupportedType);
                        break;
				}
			};
		}
	
		private Action RemoteSetStatus(SetStatusType type, int value)
		{
			return () =>
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.SET_STATUS;
				p.id = (int)type;
				p.count = value;
				p.values.Add(DungeonStatus.Cleared);
				Send(p);
			};
		}
	
		private Action LocalSetDungeonClearCount(int dungeonId, int count)
		{
			return () =>
			{
                // Locally only the sign of count matters: any positive count marks the dungeon
                // Cleared, and zero or less resets it to New.
                Bean<DungeonMan>.Instance.DebugSetDungeonStatus(dungeonId,
                    (count > 0) ? DungeonStatus.Cleared : DungeonStatus.New);
			};
		}
	
		private Action RemoteSetDungeonClearCount(int dungeonId, int count)
		{
			return () =>
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.SET_DUNGEON_CLEAR_COUNT;
				p.id = dungeonId;
				p.count = count;
				// The plain clear sends 3 in values for a positive count and 0 otherwise; the
				// full-clear builder below uses the same key and sends 15 instead.
				p.values.Add(count > 0 ? 3 : 0);
				Send(p);
			};
		}
	
		private Action LocalSetDungeonFullClearCount(int dungeonId, int count)
		{
			return () =>
			{
                // Same rule as the plain clear, but a positive count sets FullCleared.
                Bean<DungeonMan>.Instance.DebugSetDungeonStatus(dungeonId,
                    (count > 0) ? DungeonStatus.FullCleared : DungeonStatus.New);
			};
		}
	
		private Action RemoteSetDungeonFullClearCount(int dungeonId, int count)
		{
			return () =>
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.SET_DUNGEON_CLEAR_COUNT;
				p.id = dungeonId;
				p.count = count;
				p.values.Add(count > 0 ? 15 : 0);
				Send(p);
			};
		}
	
		private Action LocalSetTotalLoginDay(int day)
		{
			return () => 
			{
			};
		}
	
		private Action RemoteSetTotalLoginDay(int day)
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.SET_TOTAL_LOGIN_DAY;
				p.count = day;
				Send(p);
			};
		}
	
		private Action LocalSetTotalSignDay(int day)
		{
			return () => 
			{
			};
		}
	
		private Action RemoteSetTotalSignDay(int day)
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.SET_TOTAL_SIGN_DAY;
				p.count = day;
				// The day count goes both into count and as the first entry of values, followed by
				// 0.
				p.values.Add(day);
				p.values.Add(0);
				Send(p);
			};
		}
	
		private Action LocalForceTaskAccept(int taskId)
		{
			return () => 
			{
			};
		}
	
		private Action RemoteForceTaskAccept(int taskId)
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.FORCE_TASK_ACCEPT;
				p.id = taskId;
				Send(p);
			};
		}
	
		private Action LocalForceTaskFinish(int taskId)
		{
			return () => 
			{
			};
		}
	
		private Action RemoteForceTaskFinish(int taskId)
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.FORCE_TASK_FINISH;
				p.id = taskId;
				Send(p);
			};
		}
	
		private Action LocalForceTaskDayRefresh()
		{
			return () => 
			{
			};
		}
	
		private Action RemoteForceTaskDayRefresh()
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.FORCE_TASK_REFRESH;
				Send(p);
			};
		}
	
		private Action LocalForceTaskWeekRefresh()
		{
			return () => 
			{
			};
		}
	
		private Action RemoteForceTaskWeekRefresh()
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.FORCE_TASK_REFRESH;
				// The week refresh differs from the day refresh only by this id; the day refresh
				// leaves id unset.
				p.id = 1;
				Send(p);
			};
		}
	
		private Action LocalItemForgeRefresh(int itemId)
		{
			return () => 
			{
			};
		}
	
		private Action RemoteItemForgeRefresh(int itemId)
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.ITEM_FORGE;
				p.id = itemId;
				Send(p);
			};
		}

		private Action LocalCardEvolveRefresh(int cardId)
		{
			return () => 
			{
			};
		}
		
		private Action RemoteCardEvolveRefresh(int cardId)
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.CARD_EVOLVE;
				p.id = cardId;
				Send(p);
			};
		}

		private Action LocalCardEquipAllRefresh(int cardId)
		{
			return () => 
			{
			};
		}

		private Action RemoteCardEquipAllRefresh(int cardId)
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.CARD_EQUIP_ALL;
				p.id = cardId;
				Send(p);
			};
		}

		private Action LocalClearAllCards()
		{
			return () => 
			{
			};
		}
	
		private Action RemoateClearAllCards()
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.CLEAR_SOME_THING;
				// id 1 selects cards under CLEAR_SOME_THING; the item variant uses id 2.
				p.id = 1;
				Send(p);
			};
		}

		private Action LocalClearAllItems()
		{
			return () => 
			{
			};
		}
		
		private Action RemoateClearAllItems()
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.CLEAR_SOME_THING;
				p.id = 2;
				Send(p);
			};
		}

		private Action LocalForceRefreshMarket()
		{
			return () => 
			{
			};
		}
	
		private Action RemoteForceRefreshMarket()
		{
			return () => 
			{
				LANRAREL.Realm.DebugCommand p = new LANRAREL.Realm.DebugCommand();
				p.key = DebugCommandKey.REFRESH_MARKET;
				Send(p);
			};
		}
	}
}
