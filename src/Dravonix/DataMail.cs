/*
 * Models one mail: its type, sender, send and expiry times, text, and optional attachments held as
 * currency amounts, a card and an item. A mail needs a notification while unread or while it holds
 * an attachment. Expiry and the remaining-hours text apply only to system notify and broadcast
 * mail; the other types never count as overdue here.
 */
using System;

namespace Dravonix
{
    /*
     * 玩家的邮件 - 发送方可以是系统/好友
     */
	[Serializable]
	public class DataMail
	{
		public enum Type
		{
			SystemNotifyMail = 0,
			SystemBroadcastMail = 1,
			SystemWelfareMail = 2,
			FriendCommunionMail = 3,
		};

		public int id;						// 邮件唯一ID

		public Type mailtype;

		public long src_roleid;				// 发送的玩家
		public string src_rolename;			// 发送方的角色名

		public DateTime send_time;			// 发送时间	
        public DateTime burn_time;			// 该邮件在服务器上保存的截止时间	

		public string text;					// 邮件的内容

		// 附件(目前为止有3类附件: 货币, 卡片, 道具)
		public int cash;
		public int money;
		public int friendpoint;
		public int medal;
		public DataCard card;
		public DataItem item;

		public bool isRead;					// 是否已读(附件已经领取也算作已读)

		public bool IsNew()
		{
			return !isRead;
		}

		public bool HasNotification()
		{
			// 依据现行方案   有2种情况需要提示用户
			// 1. 新邮件
			// 2. 邮件附件不为空

			return IsNew() || HasAttachment();
		}

		public bool HasOverdue(DateTime now)
		{
			if (mailtype == Type.SystemNotifyMail
			    || mailtype == Type.SystemBroadcastMail)
			{
                // Reaching burn_time exactly already counts as overdue.
                return now >= burn_time;
			}
			return false;
		}

		public bool CanReplay()
		{
			// Only friend mail can be replied to, and only once its attachments are empty.
			return !HasAttachment() && mailtype == Type.FriendCommunionMail;
		}

		/// <summary>
		/// medal is neither reset here nor checked by HasAttachment.
		/// </summary>
		public void ClearAttachment()
		{
			cash = 0;
			money = 0;
			friendpoint = 0;
			card = null;
			item = null;
		}

		//  判断邮件内容是否具有附件
		public bool HasAttachment()
		{
			return cash != 0 || money != 0 || friendpoint != 0 || card != null || item != null;
		}

		public string GetAdditionInfo(DateTime now)
		{
			if (mailtype == Type.SystemNotifyMail
			    || mailtype == Type.SystemBroadcastMail)
			{
                if (now < burn_time)
				{
					// Remaining hours are rounded up. Example: 90 minutes left shows 2. Returns
					// null once expired or for other mail types.
					TimeSpan rt = burn_time - now;
					return Locale.L("mainmenu.social.mail.burntime", new object[] {Math.Ceiling(rt.TotalHours)});
				}
			}
			return null;
		}
	}
}
