/*
 * Builds the mailbox menu from the stored mail list, newest first, and hides mails that are
 * overdue at the current time. Each remaining mail becomes one card-icon row with the sender name,
 * an icon, a text preview, the time since sending, a "new" marker and one summarized attachment.
 * Enumeration is lazy, so each pass reads the current game data again. Tapping a new mail commits
 * it as read and opens the receive-mail screen only after that commit finishes. Tapping a mail
 * that is not new opens the screen right away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix.Unity;
using System.Linq;
using Dravonix;

public class CmdMail : CmdTextMenu, IEnumerable
{
	/// <summary>
	/// Holds the single attachment shown on a mail row: an icon and its count.
	/// </summary>
	private class MailAttachmentS
	{
		public string icon;

		public int num;
	}

	public override CmdTextListSelection.ListUIType ListUI => CmdTextListSelection.ListUIType.CardIcon;

	public IEnumerator GetEnumerator()
	{
		return MailList().GetEnumerator();
	}

	public override string ToString()
	{
		return Locale.L("mainmenu.social.mail");
	}

	public override string NoDataTipText()
	{
		return Locale.L("mainmenu.no.data.tip.mail");
	}

	private IEnumerable<TextListMenuItem> MailList()
	{
		// An empty mailbox yields no items at all, and the current time is not read.
		bool isEmpty = !Bean<GameData>.Instance.net.mails.Mails.Any();
		if (isEmpty)
		{
			yield break;
		}
		// The current time is read once here, so the overdue check and the addition info use the
		// same instant. EventInfo reads the time again for each row.
		DateTime now = Bean<TimeMan>.Instance.CurTimeDate();
		foreach (DataMail item in from m in Bean<GameData>.Instance.net.mails.Mails
			orderby m.send_time descending
			select m)
		{
			// Copied into a local so that each closure built below keeps its own mail.
			DataMail i = item;
			if (!i.HasOverdue(now))
			{
				string additionInfo = i.GetAdditionInfo(now);
				MailAttachmentS att = FormatMailAttachment(i);
				yield return new TextListMenuItem
				{
					Title = StringUtil.SensitiveFilter(i.src_rolename),
					Icon = MailIcon(i),
					onClick = OnClickMail(i),
					EventInfo = TimeUtil.FormatTimeSpanBrief(Bean<TimeMan>.Instance.CurTimeDate() - i.send_time),
					NewInfo = i.HasNotification() ? Locale.L("mainmenu.social.mail.new") : null,
					layout = TextListMenuItem.Layout.LAYOUT_MAIL,
					tips = new string[1] { StringUtil.SensitiveFilter(MailContent(i.text)) },
					MailAttachIcon = att.icon,
					MailAttachNum = att.num,
					AdditionInfo = additionInfo
				};
			}
		}
	}

	/// <summary>
	/// Picks the icon in this order: the attached card, then the sender's main card if the sender
	/// is a friend, then a configured default for the system, welfare or friend mail type. Any
	/// other type gets a null icon.
	/// </summary>
	private IDisplayIcon MailIcon(DataMail mail)
	{
		if (mail.card != null)
		{
			return mail.card.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL);
		}
		if (Bean<GameData>.Instance.net.friend.HasFriend(mail.src_roleid))
		{
			return Bean<GameData>.Instance.net.friend[mail.src_roleid].main_card.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL);
		}
		if (mail.mailtype == DataMail.Type.SystemNotifyMail || mail.mailtype == DataMail.Type.SystemBroadcastMail)
		{
			return Config.cardconst.default_system_notify_mail_icon.ToDisplayIconEx();
		}
		if (mail.mailtype == DataMail.Type.SystemWelfareMail)
		{
			return Config.cardconst.default_system_welfare_mail_icon.ToDisplayIconEx();
		}
		if (mail.mailtype == DataMail.Type.FriendCommunionMail)
		{
			return Config.cardconst.default_user_mail_icon.ToDisplayIconEx();
		}
		return null;
	}

	/// <summary>
	/// Only one attachment is shown, chosen in this order: cash, friend points, money, card, item.
	/// For example, a mail with cash 100 and an item shows the cash icon with 100. With nothing
	/// attached, the icon is empty and the count is 1.
	/// </summary>
	private MailAttachmentS FormatMailAttachment(DataMail mail)
	{
		MailAttachmentS mailAttachmentS = new MailAttachmentS();
		mailAttachmentS.icon = string.Empty;
		mailAttachmentS.num = 1;
		if (mail.cash != 0)
		{
			mailAttachmentS.icon = Config.systemicons[SystemIconType.ICON_LARGE_CASH];
			mailAttachmentS.num = mail.cash;
		}
		else if (mail.friendpoint != 0)
		{
			mailAttachmentS.icon = Config.systemicons[SystemIconType.ICON_LARGE_FRIEND_POINT];
			mailAttachmentS.num = mail.friendpoint;
		}
		else if (mail.money != 0)
		{
			mailAttachmentS.icon = Config.systemicons[SystemIconType.ICON_LARGE_MONEY];
			mailAttachmentS.num = mail.money;
		}
		else if (mail.card != null)
		{
			mailAttachmentS.icon = mail.card.Conf.icon;
			mailAttachmentS.num = 1;
		}
		else if (mail.item != null)
		{
			mailAttachmentS.icon = mail.item.Conf.icon;
			mailAttachmentS.num = mail.item.count;
		}
		return mailAttachmentS;
	}

	/// <summary>
	/// Shortens the body with Brief(18) for the row tip. The caller then applies the sensitive-word
	/// filter.
	/// </summary>
	private string MailContent(string content)
	{
		return content.Brief(18);
	}

	private Action OnClickMail(DataMail m)
	{
		return delegate
		{
			if (m.IsNew())
			{
				Bean<MailMan>.Instance.CommitMailRead(m.id).OnFinish(delegate
				{
					Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUIRecvMail.Cmd(m));
				});
			}
			else
			{
				Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUIRecvMail.Cmd(m));
			}
		};
	}
}
