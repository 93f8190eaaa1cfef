/*
 * Keeps the player's friend list, pending friend requests and fight-partner recommendations in the
 * shared GameData store in step with the server. Each Commit method sends one network task through
 * NetworkMan and hands a matching Recv method as the callback. The Recv method applies the result
 * to GameData.net, records the server's friend timestamp, saves through UserMan.WriteData and then
 * raises OnFriendDataChange. Any change to the friend list also clears the cached fight
 * recommendations, so they must be fetched again, which CommitGetFriendRecommend does with
 * retries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix
{
	public class FriendMan : Bean<FriendMan>
	{
		public const int NONE_FRIEND_RECOMMAND_MAX = 3;

		/// <summary>
		/// Upper bound on how many times CommitGetFriendRecommend asks the server for
		/// recommendations before giving up.
		/// </summary>
		public const int GET_FRIEND_RECOMAND_TRY = 10;

		//
		// event
		//

		[LeakCheck]
		public Action OnFriendDataChange;

		//
		// initialization
		//

		private GameData data;

		public override void OnInit()
		{
			// GameData is fetched once here, so OnInit must run before any other member of this
			// class is used.
			this.data = Bean<GameData>.Instance;
		}

		//
		// freind property
		//

		public int FriendSize
        {
            // Without a role there is no friend limit, so the size is 0. Otherwise it is the paid
            // extra slots plus the base for the role's level, e.g. 5 bought slots + 20 base = 25.
            get 
            {
                if (!this.data.HasRole)
                    return 0;

                return this.data.net.role.friend_max_by_cash + this.data.net.role.LevelConf.friend_max_base;
            }
        }

		#region GUI UI interface

		public int CountNotification()
		{
			return this.data.net.friend.CountOfNewFriends() + this.data.net.friend.CountOfNewRequest();
		}

		public Result CanAcceptFriendRequest()
		{
			// Uses <= so that reaching the limit already counts as full: with FriendSize 25 and 25
			// friends the result is FriendIsFull.
			return this.FriendSize <= this.data.net.friend.Friends.Count() ? Result.FriendIsFull : Result.Success;
		}

		public void NotifyFriendDataChange()
		{
			if (this.OnFriendDataChange != null)
				this.OnFriendDataChange();
		}

		#endregion

		#region RecommandData

		public bool NeedSyncFriend()
		{
			return this.data.net.serial.NeedSyncFriend();
		}

		public bool HasFightRecommandData()
		{
			return this.data.net.fightFriendRecommand.HasData();
		}

		public void ClearFightRecommand()
		{
			this.data.net.fightFriendRecommand.Clear();
		}

		public DataFriend GetFriend(long id)
        {
            return this.data.net.friend[id];
        }

        /// <summary>
        /// Lazy iterator that yields the recommended friends first and then the other recommended
        /// players. The lists are read only when the caller enumerates, so a clear or refresh in
        /// between changes what it sees.
        /// </summary>
        public IEnumerable<DataFriend> GenFightRecommendList()
        {
            foreach (DataFriend friend in this.data.net.fightFriendRecommand.friend)
            {
                yield return friend;
            }

            foreach (DataFriend recommand in this.data.net.fightFriendRecommand.recommand)
            {
                yield return recommand;
            }
        }

		/// <summary>
		/// Returns null when no recommendation data is cached. The recommand list is searched
		/// before the friend list, so an id found in both returns the recommand entry.
		/// </summary>
		public DataFriend GetRecommandPartner(long roleid)
		{
			if (!HasFightRecommandData())
				return null;
			for (int i = 0; i < this.data.net.fightFriendRecommand.recommand.Count; ++i)
			{
				var recommand = this.data.net.fightFriendRecommand.recommand[i];
				if (recommand.id == roleid)
					return recommand;
			}

			for (int i = 0; i < this.data.net.fightFriendRecommand.friend.Count; ++i)
			{
				var friend = this.data.net.fightFriendRecommand.friend[i];
				if (friend.id == roleid)
					return friend;
			}
			return null;
		}

		#endregion

		#region Commit and Receive

		public WaitResult<CommitResult> CommitSyncFriendList()
		{
			// The sync flag and the cached recommendations are cleared before the request is sent,
			// so a second sync check during the round trip does not start another one.
			// RecvGetFriendList clears the flag again when the reply arrives.
			Bean<GameData>.Instance.net.serial.need_sync_friend = false;
			ClearFightRecommand();
			return Bean<NetworkMan>.Instance.Commit<TaskFriendList.Result>(
					new TaskFriendList(),
					this.RecvGetFriendList);
		}

		public WaitResult<CommitResult> CommitFindFriend(string keyword, Action<List<DataFriend>> onResult)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskFriendFind.Result>(
				new TaskFriendFind(keyword),
				(TaskFriendFind.Result r) =>
				{
					onResult(r);
				});
		}

        public WaitResult<CommitResult> CommitFriendRequest(DataFriend f, Action<DataFriend> onResult = null)
		{
            // Only role-backed entries go to the server. For any other entry no network call is
            // made: an empty result is applied, a WaitResult that is already finished and accepted
            // is returned, and onResult gets null.
            if (f.IsRole)
            {
                return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskFriendRequest.Result>(
                    new TaskFriendRequest(f),
                    (TaskFriendRequest.Result r) =>
                        {
                            this.RecvFriendRequest(r);
                            if (onResult != null)
                                onResult(r.requestedFriend);
                        });
            }
            else
            {
                var r = new TaskFriendRequest.Result();
                var ret = WaitResult<CommitResult>.CreateFinished(new CommitResult(CommitResult.Type.Accpet, 0, r));
                // RecvFriendRequest changes nothing unless the result carries a requested friend.
                RecvFriendRequest(r);
                if (onResult != null)
                    onResult(null);
                return ret;
            }
		}

        public WaitResult<CommitResult> CommitFriendRequest(long roleId, Action<DataFriend> onResult = null)
		{
            return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskFriendRequest.Result>(
                new TaskFriendRequest(roleId),
                (TaskFriendRequest.Result r) =>
                    {
                        this.RecvFriendRequest(r);
                        if (onResult != null)
                            onResult(r.requestedFriend);
                    });
		}

		/// <summary>
		/// Coroutine that asks for fight recommendations up to GET_FRIEND_RECOMAND_TRY (10) times,
		/// waiting for each reply. It stops early when a commit is not accepted or once data has
		/// arrived, so an accepted but empty reply leads to another try. OnFinish gets whether data
		/// ended up cached, and a warning is logged if none did.
		/// </summary>
		public IEnumerator CommitGetFriendRecommend(Action<bool> OnFinish)
		{
			int i = 0;
			for (; i < GET_FRIEND_RECOMAND_TRY; ++i)
			{
				var result = CommitGetFriendRecommendOnce();
				yield return result.Wait();
				if (!result.Result.IsAccpeted)
				{
					break;
				}
				if (HasFightRecommandData())
				{
					break;
				}
			}
			if (!HasFightRecommandData())
				LogMan.Warning("Can not fetch fight friend recommand data");

			if (OnFinish != null)
				OnFinish(HasFightRecommandData());
		}

		public WaitResult<CommitResult> CommitAcceptFriendRequest(DataFriend friend)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskFriendAcceptRequest.Result>(
					new TaskFriendAcceptRequest(friend),
					this.RecvAcceptFriendRequest);
		}


		public WaitResult<CommitResult> CommitRejectFriendRequest(DataFriend friend)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskFriendRejectRequest.Result>(
					new TaskFriendRejectRequest(friend),
					this.RecvRejectFriendRequest);
		}

		public WaitResult<CommitResult> CommitDeleteFriend(DataFriend friend)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskFriendDelete.Result>(
					new TaskFriendDelete(friend),
					this.RecvDeleteFriend);
		}

		/// <summary>
		/// A single recommendation request. The result is stored by RecvGetRecommendList, which is
		/// what HasFightRecommandData checks after each try.
		/// </summary>
		private WaitResult<CommitResult> CommitGetFriendRecommendOnce()
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskFriendRecommendGet.Result>(
				new TaskFriendRecommendGet(),
				this.RecvGetRecommendList);
		}

		// Receive

		private void RecvDeleteFriend(TaskFriendDelete.Result re)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");
			// The friend is removed by id from the server's reply. The recommendations are then
			// cleared because they may list the removed friend.
			this.data.net.friend.friends.Remove(re.friend.id);
			this.data.net.serial.friend_timestamp = re.friend_timestamp;
            ClearFightRecommand();
			Bean<UserMan>.Instance.WriteData();
			NotifyFriendDataChange();
		}

		private void RecvAcceptFriendRequest(TaskFriendAcceptRequest.Result obj)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");
			// The accepted player moves from the request map into the friend map. The indexer
			// assignment replaces an existing entry with the same id instead of adding a
			// duplicate.
			obj.friend.IsNew = false;
			this.data.net.friend.friendRequests.Remove(obj.friend.id);
			this.data.net.friend.friends[obj.friend.id] = obj.friend;
			this.data.net.serial.friend_timestamp = obj.friend_timestamp;
			ClearFightRecommand();
			Bean<UserMan>.Instance.WriteData();
			NotifyFriendDataChange();
		}

		private void RecvRejectFriendRequest(TaskFriendRejectRequest.Result obj)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");
			this.data.net.friend.friendRequests.Remove(obj.friend.id);
			this.data.net.serial.friend_timestamp = obj.friend_timestamp;
			Bean<UserMan>.Instance.WriteData();
			NotifyFriendDataChange();
		}

		private void RecvGetFriendList(TaskFriendList.Result result)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");
			// Replaces both the friend list and the request list with the server's full copies.
			this.data.net.friend.SetFriendList(result.list);
			this.data.net.friend.SetFriendRequestList(result.applylist);
			this.data.net.serial.friend_timestamp = result.friend_timestamp;
			this.data.net.serial.need_sync_friend = false;
			Bean<UserMan>.Instance.WriteData();
			NotifyFriendDataChange();
		}

		private void RecvGetRecommendList(TaskFriendRecommendGet.Result result)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");
			this.data.net.fightFriendRecommand.SetFriendRecommendList(result.friend, result.recommand);
			Bean<UserMan>.Instance.WriteData();
			NotifyFriendDataChange();
		}

		private void RecvFriendRequest(TaskFriendRequest.Result result)
		{
			if (result.requestedFriend != null)
			{
				// A friend added by a request is flagged new, so it counts toward
				// CountNotification until it is cleared elsewhere.
				result.requestedFriend.IsNew = true;
				Bean<GameData>.Instance.net.friend.AddFriend(result.requestedFriend);
				data.net.serial.friend_timestamp = result.friend_timestamp;
				Bean<UserMan>.Instance.WriteData();
				NotifyFriendDataChange();
			}
		}

		#endregion
	}
}
