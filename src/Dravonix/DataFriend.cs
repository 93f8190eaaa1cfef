/*
 * Holds one friend entry: its type, id, name, level, portrait card, last login and exchanged
 * friend points, plus a local is-new flag. Rolename returns the raw name for Role entries and
 * passes every other type's name through Locale.L.
 */
using System;

namespace Dravonix
{
	/*
	 * 朋友的数据
	 */
	[Serializable]
	public class DataFriend
	{
		public enum Type : byte
		{
			None = 0,
			Role = 1,
			Monster = 2,
			Bot = 3
		}

		public Type type = Type.None;					// 此好友的类型

		public long id;									// 此玩家的ID
		public string rolename;							// 此玩家的名称
		public int level;								// 此玩家的等级

		public DataCard main_card;						// 此玩家的头像

        public DateTime last_login_time;                // 最后一次登陆的信息

		public int friendpoint;							// 互相交换的友情点数量

        private bool is_new = false;                    // 当前好友是否是新加入的好友

		public bool IsRole
		{
			get { return type == Type.Role; }
		}

		public bool IsNew
		{
			get { return is_new; }
			set { is_new = value; }
		}

		public string Rolename
		{
			get
            {
				return type == Type.Role 
                    ? rolename
					: Locale.L(rolename);
			}
		}

		public DataFriend Clone()
		{
			// MemberwiseClone is shallow, so the clone shares the same main_card object and
			// strings with the source.
			DataFriend clone = MemberwiseClone() as DataFriend;
			return clone;
		}
	}
}
