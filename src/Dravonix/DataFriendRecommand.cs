/*
 * Holds two recommendation lists that are set together by reference. HasData is true only when
 * both lists are non-null. Clear nulls both, so HasData is false until the next Set call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
	/**
	 * 推荐的好友数据
	 **/ 
	[Serializable]
	public class DataFriendRecommand
	{
		public List<DataFriend> friend;
		public List<DataFriend> recommand;

		public void SetFriendRecommendList(List<DataFriend> friend, List<DataFriend> recommand)
		{
			this.friend    = friend;
			this.recommand = recommand;
		}

		public bool HasData()
		{
			return friend != null && recommand != null;
		}

		public void Clear()
		{
			friend    = null;
			recommand = null;
		}
	}
}
