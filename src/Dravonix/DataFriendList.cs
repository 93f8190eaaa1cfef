/*
 * Stores the friend list and the pending friend requests, each keyed by the entry's id. Adding an
 * entry whose id already exists replaces it. The Set methods clear a dictionary and rebuild it,
 * while the Add methods insert or overwrite a single entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
	/*
	 * 在线玩家之间的关系链列表
	 */
	[Serializable]
	public class DataFriendList
	{
		public SerializableDictionary<long, DataFriend> friends = new SerializableDictionary<long, DataFriend>();				// key=ID value=DATA
		public SerializableDictionary<long, DataFriend> friendRequests = new SerializableDictionary<long, DataFriend>();		// key=ID value=DATA

		[XmlIgnore]
		public IEnumerable<DataFriend> Friends { get { return friends.Values; } }

		[XmlIgnore]
		public IEnumerable<DataFriend> Requests { get { return friendRequests.Values; } }

		public DataFriend this[long id]
		{
			// Reads the dictionary directly with no HasFriend check.
			get { return friends[id]; }
		}

		public bool HasFriend(long id)
		{
			return friends.ContainsKey(id);
		}

        public void AddFriend(DataFriend friend)
        {
            friends[friend.id] = friend;
        }

		public void AddFriendRequest(DataFriend friend)
		{
			friendRequests[friend.id] = friend;
		}

        public void SetFriendList(IEnumerable<DataFriend> friends)
        {
			this.friends.Clear();
			// The parameter shadows the field, so the this. prefix targets the stored dictionary.
			// When the input holds duplicate ids, the later entry wins.
			foreach (DataFriend friend in friends)
			{
				this.friends[friend.id] = friend;
			}
        }

		public void SetFriendRequestList(IEnumerable<DataFriend> friendRequests)
		{
			this.friendRequests.Clear();
			foreach (DataFriend friend in friendRequests)
			{
				this.friendRequests[friend.id] = friend;
			}
		}

		public int CountOfNewFriends()
		{
			int count = 0;
			foreach (var friend in friends.Values)
			{
				// Counts only friends whose IsNew flag is set; requests are not included.
				if (friend.IsNew)
				{
					count++;
				}
			}

			return count;
		}

		public int CountOfNewRequest()
		{
			// Every stored request counts as new, since requests carry no separate flag here.
			return friendRequests.Count;
		}
	}
}
