/*
 * Friend tasks: listing friends and pending requests, finding players, sending, accepting,
 * rejecting and deleting requests or friends, and fetching recommendations. Each sends one friend
 * message inside a commit and converts the reply's role records through NetDataUtil into
 * DataFriend results; several also carry friend_timestamp from the reply. Accept and reject both
 * use the FriendAgree message and differ only in the agree field. Local debug runs either echo the
 * given friend or read cached friend data from GameData.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LANRAREL.Realm;
using LANRAREL.Realm.Data;
using UnityEngine;

namespace Dravonix
{
	//接受好友请求
	public class TaskFriendAcceptRequest : DravonixNetworkTaskBase
	{
		private readonly DataFriend friend;

		#region Result

		public class Result
		{
			public DataFriend friend;
			public long friend_timestamp;
		}

		#endregion
		public TaskFriendAcceptRequest(DataFriend friend)
		{
			this.friend = friend;
		}

		public override void LocalDebugRun()
		{
			SetFinishAccept(new Result() { friend = friend });
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.FRIEND_AGREE);
			Send(new FriendAgree() { roleid = friend.id });
			EndCommit();
		}

		protected void OnFriendAgree_Re(FriendAgree_Re re)
		{
			// The reply must concern the same role, and the returned record replaces the friend
			// that was passed in.
			Global.Assert(re.friend.roleid == friend.id);
			SetFinishAccept(new Result() { friend = NetDataUtil.ToFriend(re.friend), friend_timestamp = re.friend_timestamp});
		}

	}

	//删除好友
	public class TaskFriendDelete : DravonixNetworkTaskBase
	{
		private readonly DataFriend friend;

		#region Result

		public class Result
		{
			public DataFriend friend;
			public long friend_timestamp;
		}

		#endregion
		public TaskFriendDelete(DataFriend friend)
		{
			this.friend = friend;
		}

		public override void LocalDebugRun()
		{
			SetFinishAccept(new Result() { friend = friend });
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.FRIEND_DELETE);
			Send(new FriendDelete() { roleid = friend.id });
			EndCommit();
		}

		protected void OnFriendDelete_Re(FriendDelete_Re re)
		{
			Global.Assert(re.roleid == friend.id);
			// The original friend object is returned; only the timestamp is taken from the reply.
			SetFinishAccept(new Result() { friend = friend, friend_timestamp = re.friend_timestamp });
		}
	}

	//AddFriend/FindFriend
	public class TaskFriendFind : DravonixNetworkTaskBase
	{
		private readonly long roleId;
		private readonly string roleName;

		/// <summary>
		/// Result is itself the list of matches, so callers iterate it directly.
		/// </summary>
		public class Result : List<DataFriend>
		{
		}

		/// <summary>
		/// A keyword search sends role id 0 with the keyword as the name.
		/// </summary>
		public TaskFriendFind(string keyword)
		{
			roleId = 0;
			roleName = keyword;	
		}

		public TaskFriendFind(long roleId, string roleName)
		{
			this.roleId = roleId;
			this.roleName = roleName;	
		}

		public override void LocalDebugRun()
		{
			SetFinishAccept(new Result());
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.FRIEND_FIND);
			Send(new FriendFind() { roleid = roleId, rolename = roleName });
			EndCommit();
		}

		protected void OnFriendFind_Re(FriendFind_Re re)
		{
			Result result = new Result();
			// Each GRoleInfo in the reply becomes one friend, in reply order; an empty reply gives
			// an empty list.
			result.AddRange(from x in re.results.Cast<GRoleInfo>() select NetDataUtil.ToFriend(x));
			SetFinishAccept(result);
		}
	}

	//好友列表
	public class TaskFriendList : DravonixNetworkTaskBase
	{
		#region Results

		public class Result
		{
			public long friend_timestamp;
			public List<DataFriend> list = new List<DataFriend>();
			public List<DataFriend> applylist = new List<DataFriend>();
		}

		#endregion Results

		public TaskFriendList()
		{
		}

		public override void LocalDebugRun()
		{
			Result result = new Result();
			result.list.AddRange(Bean<GameData>.Instance.net.friend.Friends);
			result.applylist.AddRange(Bean<GameData>.Instance.net.friend.Requests);
			SetFinishAccept(result);
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.FRIEND_LIST);
			Send(new FriendList());
			EndCommit();
		}

		/// <summary>
		/// Friends and applicants come from two separate reply lists and stay in separate Result
		/// lists.
		/// </summary>
		protected void OnFriendList_Re(FriendList_Re re)
		{
			Result result = new Result();
			result.friend_timestamp = re.friend_timestamp;
			foreach (GRoleInfo gInfo in re.friends)
			{
				result.list.Add(NetDataUtil.ToFriend(gInfo));
			}
			foreach (GRoleInfo gInfo in re.applylist)
			{
				result.applylist.Add(NetDataUtil.ToFriend(gInfo));
			}

			SetFinishAccept(result);
		}

	}

	//推荐下一个好友
	public class TaskFriendRecommendGet : DravonixNetworkTaskBase
	{
		#region Results

		public class Result
		{
			
			public List<DataFriend> friend = new List<DataFriend>();		
			public List<DataFriend> recommand = new List<DataFriend>();	
		}

		#endregion Results

		public TaskFriendRecommendGet()
		{
		}

		public override void LocalDebugRun()
		{
			Result result = new Result();
			result.friend.AddRange(Bean<GameData>.Instance.net.friend.Requests);

			// Local debug fills exactly 10 bot recommendations. Each bot uses a random card
			// config's id as its role id, a login time some random hours in the past, and a level
			// offset from the player's own by a random amount within the given bounds.
			while(result.recommand.Count < 10)
			{
				var cardData = Rand.RandomSelect(Config.cards.Values);
				var main_card = new DataCard(0, cardData.id, Rand.RandomInt(1, 21),0,0,0,0,0,0);
				var last_login_time = DateTime.Now - TimeSpan.FromHours(Rand.RandomInt(1,24));
				var level = Bean<GameData>.Instance.net.role.level + Rand.RandomInt(-5, 5);
				var friend = new DataFriend(){id = cardData.id, last_login_time = last_login_time, level = level, main_card = main_card, type = DataFriend.Type.Bot, rolename = main_card.Conf.name};
				result.recommand.Add(friend);		
			}

			SetFinishAccept(result);
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.FRIEND_RECOMMEND);
			Send(new FriendRecommend());
			EndCommit();
		}

		protected void OnFriendRecommend_Re(FriendRecommend_Re re)
		{
			Result result = new Result();
			foreach (GFriend f in re.recommends)
			{
				result.recommand.Add(NetDataUtil.ToFriend(f));	
			}

			var gameData = Bean<GameData>.Instance;
			// Friend points from the reply are written into the cached friend entries that exist,
			// and the Result then lists the cached entries looked up by role id.
			foreach (GFriendSimple f in re.friendids)
			{
				if(gameData.net.friend[f.roleid] != null)
				{
					gameData.net.friend[f.roleid].friendpoint = f.friendpoint;
				}
				result.friend.Add(gameData.net.friend[f.roleid]);
			}
			SetFinishAccept(result);
		}	
	}

	//拒绝好友请求
	public class TaskFriendRejectRequest : DravonixNetworkTaskBase
	{
		private readonly DataFriend friend;

		#region Result

		public class Result
		{
			public DataFriend friend;
			public long friend_timestamp;
		}

		#endregion
		public TaskFriendRejectRequest(DataFriend friend)
		{
			this.friend = friend;
		}

		public override void LocalDebugRun()
		{
			SetFinishAccept(new Result() { friend = friend });
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.FRIEND_AGREE);
			// Setting agree to 1 on FriendAgree is what makes this a rejection; the accept task
			// leaves the field unset.
			Send(new FriendAgree() { roleid = friend.id, agree = 1 });
			EndCommit();
		}

		protected void OnFriendAgree_Re(FriendAgree_Re re)
		{
			// Unlike the accept task, this handler does not check the role id in the reply.
			SetFinishAccept(new Result() { friend = friend, friend_timestamp = re.friend_timestamp });
		}

	}

	//请求好友
	public class TaskFriendRequest : DravonixNetworkTaskBase
	{
		private readonly long roleId;

		#region Result

		public class Result
		{
			public DataFriend requestedFriend;
			public long friend_timestamp;
		}

		#endregion
		public TaskFriendRequest(long friend)
		{
			roleId = friend;
		}

		public TaskFriendRequest(DataFriend f)
		{
			roleId = f.id;
		}

		public override void LocalDebugRun()
		{
			// Local debug returns an empty Result with no friend.
			SetFinishAccept(new Result());
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.FRIEND_APPLY);
			Send(new FriendApply() { roleid = roleId });
			EndCommit();
		}

		protected void OnFriendApply_Re(FriendApply_Re re)
		{
			// The requested friend is built from the reply's record, not from the id given to the
			// constructor.
			SetFinishAccept(new Result() { requestedFriend = NetDataUtil.ToFriend(re.friend), friend_timestamp = re.friend_timestamp });
		}
	}
}
