/*
 * Keeps the player's mailbox in GameData in step with the server: syncing the full list, reading,
 * sending, deleting, claiming attachments and picking up broadcast mail. Commit methods send a
 * network task with a Recv callback. The callback updates GameData.net.mails and the serial
 * timestamps, saves through UserMan and raises OnMailDataChange. Overdue mail is found against
 * TimeMan's current time and can be deleted in one request.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
	public class MailMan : Bean<MailMan>
	{
		//
		// event
		//

		[LeakCheck]
		public Action OnMailDataChange;

		//
		// initialization
		//

		private GameData data;

		private RoleMan roleMan;

		public override void OnInit()
		{
			this.data = Bean<GameData>.Instance;
			this.roleMan = Bean<RoleMan>.Instance;
		}

		#region GUI UI interface

		public int CountNotification()
		{
			return this.data.net.mails.CountOfNotification();
		}

		#endregion

		#region Data Management

		public bool NeedSyncMail()
		{
			return this.data.net.serial.NeedSyncMail();
		}

		public List<int> GetOverdueMails()
		{
			// Overdue is judged against the current time from TimeMan, so results change as time
			// passes without any data change.
			var ms = this.data.net.mails.GetOverdueMails(Bean<TimeMan>.Instance.CurTimeDate());
			return ms;
		}

		public int CountOverdue()
		{
			var now = Bean<TimeMan>.Instance.CurTimeDate();
			return this.data.net.mails.CountOfOverdue(now);
		}

		public bool NeedSyncBroadcast()
		{
			return this.data.net.serial.NeedSyncBroadcast();
		}

		public void BroadCastChangeEvent()
		{
			if (this.OnMailDataChange != null)
				this.OnMailDataChange();
		}

		#endregion

		#region Commit and Receive

		public WaitResult<CommitResult> CommitSyncMailList()
		{
			// The sync flag is cleared before sending so repeated sync checks do not queue another
			// request. RecvGetMailList clears it again on reply.
			Bean<GameData>.Instance.net.serial.need_sync_mail = false;
			return Bean<NetworkMan>.Instance.Commit<TaskMailList.Result>(
				new TaskMailList(),
				this.RecvGetMailList);
		}

		public WaitResult<CommitResult> CommitBurnOverdueMail()
		{
			// The overdue ids are collected at call time and sent in one delete request. The local
			// copies are removed only when RecvMailDelete gets the reply.
			var ms = this.GetOverdueMails();
			return Bean<NetworkMan>.Instance.Commit<TaskMailDelete.Result>(
				new TaskMailDelete(ms),
				this.RecvMailDelete);
		}
			
		public WaitResult<CommitResult> CommitMailSend(DataFriend receiver, string text)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskMailSend.Result>(
				new TaskMailSend(receiver, text),
				this.RecvMailSend);
		}

		public WaitResult<CommitResult> CommitMailRead(int mailid)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskMailRead.Result>(
				new TaskMailRead(mailid),
				this.RecvReadMail);
		}

		public WaitResult<CommitResult> CommitMailDelete(List<int> mailids)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskMailDelete.Result>(
				new TaskMailDelete(mailids),
				this.RecvMailDelete);
		}

		public WaitResult<CommitResult> CommitMailGetAttachment(int mailid, bool del)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskMailGetAttachment.Result>(
				new TaskMailGetAttachment(mailid, del),
				this.RecvMailGetAttachment);
		}

		public WaitResult<CommitResult> CommitSyncBroadcast()
		{
			Bean<GameData>.Instance.net.serial.need_sync_broadcast = false;
			return Bean<NetworkMan>.Instance.Commit<TaskGetBroadcast.Result>(
					new TaskGetBroadcast(),
					this.RecvGetBroadcast);
		}

		// Receive

		private void RecvGetMailList(TaskMailList.Result result)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");

			// Replaces the whole local mailbox with the server's list.
			data.net.mails.SetAllMails(result.list);

			data.net.serial.mail_timestamp = result.mail_timestamp;
			data.net.serial.need_sync_mail = false;
			Bean<UserMan>.Instance.WriteData();
			this.BroadCastChangeEvent();
		}

		private void RecvReadMail(TaskMailRead.Result re)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");

			// Marks every id the server reports as read, which may be more than the single mail
			// requested.
			foreach(int id in re.read)
			{
				data.net.mails.SetRead(id);
			}

			Bean<UserMan>.Instance.WriteData();
			this.BroadCastChangeEvent();
		}

		private void RecvMailSend(TaskMailSend.Result re)
		{
		}

		private void RecvMailDelete(TaskMailDelete.Result re)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");

			foreach (int id in re.mailids)
			{
				data.net.mails.Remove(id);
			}

			data.net.serial.mail_timestamp = re.mail_timestamp;
			Bean<UserMan>.Instance.WriteData();
			this.BroadCastChangeEvent();
		}

		private void RecvMailGetAttachment(TaskMailGetAttachment.Result re)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");

			// With del the mail is removed after claiming; otherwise it stays and only its
			// attachment is cleared.
			if (re.del)
			{
				data.net.mails.Remove(re.mailid);
			}
			else
			{				
				data.net.mails.ClearAttachment(re.mailid);
			}

			// Grants all reward kinds. Card and item rewards are optional and skipped when null.
			this.roleMan.AddCash(re.cash);
			this.roleMan.AddFriendPoint(re.friendpoint);
			this.roleMan.AddMoney(re.money);
			this.roleMan.AddMedal(re.medal);
			if (re.card != null)
			{
				Bean<CardMan>.Instance.AddCardAsNew(re.card);
			}

			if (re.item != null)
			{
				Bean<ItemMan>.Instance.AddItemAsNew(re.item.id, re.item.count);
			}

			data.net.serial.mail_timestamp = re.mail_timestamp;
			Bean<UserMan>.Instance.WriteData();

			// Both events are raised because the claim changes role currencies as well as the
			// mailbox.
			this.roleMan.BroadCastChangeEvent();
			this.BroadCastChangeEvent();
		}

		private void RecvGetBroadcast(TaskGetBroadcast.Result result)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");

			// An id above 0 means the reply carries a broadcast mail. Otherwise only the broadcast
			// version and timestamp are updated.
			if (result.mail.id > 0)
			{
				data.net.mails.Add(result.mail);
			}

			data.net.serial.broadcast_version = result.broadcast_version;
			data.net.serial.need_sync_broadcast = false;
			data.net.serial.mail_timestamp = result.mail_timestamp;
			Bean<UserMan>.Instance.WriteData();
			this.BroadCastChangeEvent();
		}

		#endregion
	}
}
