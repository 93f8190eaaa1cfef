/*
 * Builds the social menu and runs the find-friend and friend-request flows. While the menu is
 * active, it listens for friend and mail data changes. Its enumerator yields five menu items, and
 * their counts are read from GameData, FriendMan and MailMan. Finding a friend asks for an ID and
 * submits it. Depending on how many matches come back, it then shows an alert, opens a card view
 * directly, or opens a result submenu. From the card view, the user can send a friend request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class CmdSocial : CmdTextMenu, IUIBackButton, IEnumerable, IUIElemCmd
{
    /// <summary>
    /// Localized once, when the object is constructed.
    /// </summary>
    private string backButtonText = Locale.L("mainmenu.backbutton.back");

    public CmdSocial()
    {
    }

    public void PushToStack()
    {
    }

    public void PopFromStack()
    {
    }

    public void OnActive()
    {
        // Subscribes first and then fires a friend-change notification, so the newly registered
        // listener gets one update from the current data.
        this.AddOnChangeListener(new Action(this.NotifyDataItemChange));
        Bean<FriendMan>.Instance.NotifyFriendDataChange();
    }

    public void OnInactive()
    {
        // A new delegate instance still removes the one added in OnActive, because delegates
        // compare equal by target and method. After that, user data is written and friend
        // listeners are notified.
        this.RemoveOnChangeListener(new Action(this.NotifyDataItemChange));
        Bean<UserMan>.Instance.WriteData();
        Bean<FriendMan>.Instance.NotifyFriendDataChange();
    }

    public bool SaveBeforePopFromStack()
    {
        return true;
    }

    public void OnBackButtonClick()
    {
        // Back resets the global map navigator instead of popping this menu.
        Bean<SceneMainMenu>.Instance.TryNavigatorResetGlobalMap(null);
    }

    public bool BackButtonVisible
    {
        get { return true; }
    }

    public string BackButtonText
    {
        get { return this.backButtonText; }
    }

    public bool AllowTwiceClickBackButton
    {
        get { return false; }
    }

    public override void AddOnChangeListener(Action act)
    {
        // The same action is added to both events, so either a friend change or a mail change
        // triggers it. It stays on these singletons until RemoveOnChangeListener is called with an
        // equal delegate.
        Bean<FriendMan>.Instance.OnFriendDataChange += act;
        Bean<MailMan>.Instance.OnMailDataChange += act;
    }

    public override void RemoveOnChangeListener(Action act)
    {
        Bean<FriendMan>.Instance.OnFriendDataChange -= act;
        Bean<MailMan>.Instance.OnMailDataChange -= act;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // Equality depends only on the runtime type, so any two CmdSocial instances compare equal.
        return (obj.GetType() == base.GetType());
    }

    public override int GetHashCode()
    {
        // The hash comes from the type, which keeps it consistent with Equals. Int32.GetHashCode
        // returns the value itself, so the second call does not change it.
        return base.GetType().GetHashCode().GetHashCode();
    }

    public override string ToString()
    {
        return Locale.L("mainmenu.social");
    }

    /// <summary>
    /// Items are created lazily on each enumeration, so counts always reflect current data. For
    /// example, 12 friends with a limit of 50 shows "12/50". The request item's EventInfo is null
    /// when there are no requests, and the mail item shows its count only when it is above zero.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        // 好友列表
        yield return new TextListMenuItem()
        {
            Item = new CmdFriendList(),
            Title = Locale.L("mainmenu.social.friendlist"),
            Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_FRIEND_LIST]),
            EventInfo = String.Format("{0}/{1}",Bean<GameData>.Instance.net.friend.Friends.Count(),Bean<FriendMan>.Instance.FriendSize),
            NewInfo = Bean<GameData>.Instance.net.friend.CountOfNewFriends() > 0 ? Locale.L("mainmenu.social.friend.new") : String.Empty
        };
        // 寻找好友
        yield return new TextListMenuItem()
        {
            Title = Locale.L("mainmenu.social.findfriend"),
            Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_FRIEND_SEARCH]),
            onClick = this.FindFriend
        };
        // 扩充好友上限
        yield return new TextListMenuItem()
        {
            Title = Locale.L("mainmenu.shop.enlargefriendlimit"),
            Price = Bean<RoleMan>.Instance.NextExtendFriendSizeCash(),
            Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_BUY_FRIEND_SIZE]),
            onClick = CmdShop.BuyFriendMaxSize
        };
        // 好友请求
        yield return new TextListMenuItem()
        {
            Title = Locale.L("mainmenu.social.friendrequest.list"),
            Item = new CmdFriendRequestList(),
            EventInfo = Bean<GameData>.Instance.net.friend.Requests.Any() ? Bean<GameData>.Instance.net.friend.Requests.Count().ToString() : null,
            Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_FRIEND_APPLY]),
            NewInfo = Bean<GameData>.Instance.net.friend.CountOfNewRequest() > 0 ? Locale.L("mainmenu.social.friend.new") : String.Empty
        };
        // 邮箱
        yield return new TextListMenuItem()
        {
            Title = Locale.L("mainmenu.social.mail"),
            Item = new CmdMail(),
            EventInfo = Bean<MailMan>.Instance.CountNotification() > 0 ? Bean<MailMan>.Instance.CountNotification().ToString() : null,
            Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_MAIL_BOX]),
            NewInfo = Bean<MailMan>.Instance.CountNotification() > 0 ? Locale.L("mainmenu.social.friend.new") : String.Empty
        };
    }

    // 通过ID搜索好友
    private void FindFriend()
    {
        // The click handler only starts the coroutine and returns; the search itself runs across
        // frames.
        Co.Start(this.FindFriendRoutine());
    }

    private IEnumerator FindFriendRoutine()
    {
        // The prompt text includes the player's own role ID.
        WaitResult<string> resultInput = Bean<SceneMainMenu>.Instance.ShowInput(Locale.L("mainmenu.social.findfriend.info", Bean<GameData>.Instance.net.role.id),Locale.L("mainmenu.social.findfriend.placeholder"));
        yield return resultInput.Wait();

        // A null input ends the routine before any search is submitted.
        if (resultInput.Result == null)
        {
            yield break;
        }

        List<DataFriend> resultCommit = null;
        // The callback stores the list. If the callback never runs, resultCommit stays null.
        yield return Bean<FriendMan>.Instance.CommitFindFriend(resultInput.Result, (List<DataFriend> l) => resultCommit = l).Wait();

        // Null and empty results show the same alert. In the null case, the routine simply falls
        // through to its end.
        if (resultCommit == null)
        {
            yield return Bean<SceneMainMenu>.Instance.ShowAlert(Locale.L("mainmenu.social.findfriend.noresult")).Wait();
        }
        else if (resultCommit.Count == 0)
        {
            yield return Bean<SceneMainMenu>.Instance.ShowAlert(Locale.L("mainmenu.social.findfriend.noresult")).Wait();
            yield break;
        }
        else if (resultCommit.Count == 1)
        {
            // With exactly one match, the action is built and invoked at once, which opens that
            // friend's card view without a list.
            OnSelectRequestFriend(resultCommit[0])();
        }
        else
        {
            // With two or more matches, the result items are wrapped in a submenu, and the
            // navigator advances to a CmdSearchFriendsResult.
            OpenSearchFriendsResult(new Submenu(this.FindFriendList(resultCommit), Locale.L("mainmenu.social.findfriend.resultlist")));
        }
    }

    private void OpenSearchFriendsResult(Submenu menu)
    {
        var resultCmd = new CmdSearchFriendsResult(menu, this);
        Bean<SceneMainMenu>.Instance.NavigatorAdvance(resultCmd);
    }

    /// <summary>
    /// Enumerated lazily. Each friend becomes an item with a filtered name, a level tip, and a
    /// brief "time since last login" (current time minus last_login_time). An empty list yields one
    /// no-op placeholder item.
    /// </summary>
    private IEnumerable FindFriendList(List<DataFriend> resultCommit)
    {
        if (resultCommit.Any())
        {
            foreach (DataFriend friend in resultCommit)
            {
                yield return new TextListMenuItem()
                {
                    Title = StringUtil.SensitiveFilter(friend.Rolename),
                    onClick = OnSelectRequestFriend(friend),
                    Icon = IconUtils.ToDisplayIconEx(friend.main_card),
                    tips = new string[] {friend.level.ToString()},
                    AdditionInfo = TimeUtil.FormatTimeSpanBrief(Bean<TimeMan>.Instance.CurTimeDate() - friend.last_login_time),
                    layout = TextListMenuItem.Layout.LAYOUT_FRIEND
                };
            }
        }
        else
        {
            yield return new MenuItem(() => { }, Locale.L("mainmenu.social.friendrequest.empty"));
        }
    }

    private Action OnSelectRequestFriend(DataFriend friend)
    {
        // The closure captures friend, and nothing runs until it is invoked. The card view's
        // single menu item starts RequestFriendRoutine with returnAfterAdd set to false, so the
        // navigator does not return afterward.
        return () =>
        {
            // 显示选中的请求好友
            Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(friend.main_card, null,
                        StringUtil.SensitiveFilter(friend.Rolename),
                        new MenuItem(() => {Co.Start(RequestFriendRoutine(friend,false));}, Locale.L("mainmenu.social.findfriend.request")));
        };
    }

    /// <summary>
    /// Static, so it can be started without a CmdSocial instance. With the default returnAfterAdd
    /// of true, the navigator returns when the routine ends.
    /// </summary>
    public static IEnumerator RequestFriendRoutine(DataFriend friend, bool returnAfterAdd=true)
    {
        // The finally block runs when the iterator completes or is disposed, so the optional
        // navigator return happens whether or not the request was accepted.
        try
        {
            DataFriend resultFriend = null;
            var resultCommit = Bean<FriendMan>.Instance.CommitFriendRequest(friend, (DataFriend f) => resultFriend = f);
            yield return resultCommit.Wait();

            // A message is shown only for an Accpet result. If the callback set resultFriend, the
            // "direct" text is used; otherwise the "complete" text is used.
            if (resultCommit.Result.type == CommitResult.Type.Accpet)
            {
                Bean<UITipMan>.Instance.ShowFloatMessage(resultFriend != null
                                                             ? Locale.L("mainmenu.social.findfriend.request.direct")
                                                             : Locale.L(
                                                                 "mainmenu.social.findfriend.request.complete"));
                // Waits one second after the message before the finally block can return the
                // navigator.
                yield return new WaitForSeconds(1.0f);
            }
        }
        finally
        {
            if (returnAfterAdd)
            {
                Bean<SceneMainMenu>.Instance.NavigatorReturn();
            }
        }
    }
}
