/*
 * Two small login records: friend-point counters, with Clear zeroing all three, and a login date
 * paired with those counters.
 */
using System;

namespace Dravonix
{
	[Serializable]
	public class DataLoginAddFriendPoint
	{
		public int from_friend_count;
		public int from_help;
		public int friend_helped;
		
		public DataLoginAddFriendPoint()
		{
		}

		public void Clear()
		{
			from_friend_count = 0;
			from_help = 0;
			friend_helped = 0;
		}
	}

	[Serializable]
	public class DataLoginInfo
	{
		public int loginDate;					// 玩家登陆年月日
		public DataLoginAddFriendPoint addfriendpoint;
	}
}
