/*
 * Reuses the friend list screen for pending friend requests: rows come from the Requests
 * collection, newest login first, and the icon corner still follows the inherited Order. Each row
 * carries three actions: tapping opens the card view with accept and deny buttons that leave that
 * view when done, while the inline OK and cancel handlers accept or reject in place and refresh
 * the list. Accepting checks friend capacity first and can offer a purchase of more room before
 * committing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix.Unity;
using Dravonix;

public class CmdFriendRequestList : CmdFriendList
{
    public override CmdTextListSelection.ListUIType ListUI
    {
        get
        {
            return CmdTextListSelection.ListUIType.CardIcon;
        }
    }

    public override string ToString()
    {
        return Locale.L("mainmenu.social.friendrequest.list");
    }

    public override string NoDataTipText()
    {
        return Locale.L("mainmenu.no.data.tip.friend.request");
    }

    public override IEnumerator GetEnumerator()
    {
        return FriendRequestList().GetEnumerator();
    }

    private IEnumerable
    FriendRequestList()
    {
        DataFriendList fd = Bean<GameData>.Instance.net.friend;

        if ( fd.Requests.Any() )
        {
            foreach (DataFriend friend in fd.Requests.OrderByDescending(f => f.last_login_time))
            {
                // Unlike the friend list, the time since last login goes into EventInfo rather
                // than AdditionInfo, and OK and cancel handlers are set alongside onClick.
                yield return new TextListMenuItem
                    {
                        Title = StringUtil.SensitiveFilter(friend.Rolename),
                        onClick = OnSelectFriendReqListener( friend ),
                        onClickOK = OnAcceptFriendReqListener( friend ),
                        onClickCancel = OnDenyFriendReqListener( friend ),
                        Icon = friend.main_card.ToDisplayIconEx(
                            null,
                            CornerInfo(friend.main_card),
                            false,
                            false,
                            0,
                            CardFlag.CARD_FLAG_NULL,
                            CardColor.CARD_COLOR_NULL,
                            DisplayIconStatus.Normal,
                            null,
                            null,
                            null),
                        EventInfo = TimeUtil.FormatTimeSpanBrief(Bean<TimeMan>.Instance.CurTimeDate() - friend.last_login_time),
                        NewInfo = friend.IsNew ? Locale.L("mainmenu.social.friend.new") : null,
                        Item = friend,
                        tips = new string[] {friend.level.ToString()},
                        layout = TextListMenuItem.Layout.LAYOUT_FRIEND_REQUEST
                    };
                // Cleared after the row is yielded, so a request is marked new only on the first
                // pass that reaches it.
                friend.IsNew = false;
            }
        }
    }

    private System.Action
    OnSelectFriendReqListener(DataFriend friend)
    {
        return () =>
            {
                Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(
                    friend.main_card,
                    null,
                    StringUtil.SensitiveFilter(friend.Rolename),
                    new MenuItem[]
                    {
                        new MenuItem(
                            () => Co.Start(AcceptFriendReqAndReturn(friend)),
                            Locale.L("mainmenu.social.friendrequest.accept")),
                        new MenuItem(
                            () => DenyFriendRequest(friend),
                            Locale.L("mainmenu.social.friendrequest.deny"))
                    });
            };
    }

    private System.Action
    OnAcceptFriendReqListener(DataFriend friend)
    {
        return () => Co.Start(AcceptFriendReqAndRefresh(friend));
    }

    private System.Action
    OnDenyFriendReqListener(DataFriend friend)
    {
        return () =>
            {
                // The result passed to OnFinish is ignored; the list is told its data changed once
                // the reject call finishes, so it rebuilds from the updated request data.
                Bean<FriendMan>.Instance.CommitRejectFriendRequest(friend)
                .OnFinish(r => NotifyDatasetChange());
            };
    }

    private IEnumerator
    AcceptFriendRequest(DataFriend friend)
    {
        // Decides whether to commit: Success goes straight on, FriendIsFull lets the player buy
        // more room and rechecks, and any other result shows an error and stops without
        // committing.
        switch (Bean<FriendMan>.Instance.CanAcceptFriendRequest())
        {
            case Result.Success:
                break;

            case Result.FriendIsFull:
                {
                    var prompt =
                        Bean<SceneMainMenu>.Instance.ShowPrompt(
                            Locale.L("mainmenu.social.friendrequest.friendisfull"),
                            Locale.L("mainmenu.social.friendrequest.friendisfull.ok"));
                    yield return prompt.Wait();
                    // Declining the prompt, or still lacking room after the purchase routine, ends
                    // the routine here with nothing committed.
                    if (prompt.Result)
                    {
                        yield return CmdShop.BuyFriendMaxSizeRoutine(true);
                        // break leaves the switch and reaches the commit below only when the
                        // purchase actually made room.
                        if (Bean<FriendMan>.Instance.CanAcceptFriendRequest() == Result.Success)
                            break;
                    }

                    yield break;
                }

            default:
                yield return Bean<SceneMainMenu>.Instance.ShowAlert("mainmenu.general.unknownerror");
                yield break;
        }

        yield return Bean<FriendMan>.Instance.CommitAcceptFriendRequest(friend).Wait();
    }

    private IEnumerator
    AcceptFriendReqAndReturn(DataFriend friend)
    {
        yield return AcceptFriendRequest(friend);
        // Runs after the nested routine ends, including its early exits, so the card view is
        // closed whether or not the request was accepted.
        Bean<SceneMainMenu>.Instance.NavigatorReturn();
    }

    private IEnumerator
    AcceptFriendReqAndRefresh(DataFriend friend)
    {
        yield return AcceptFriendRequest(friend);
        // The refresh likewise happens on every outcome, keeping the inline list in step with the
        // request data.
        NotifyDatasetChange();
    }

    private void
    DenyFriendRequest(DataFriend friend)
    {
        // Leaves the card view once the reject call finishes, mirroring AcceptFriendReqAndReturn.
        Bean<FriendMan>.Instance.CommitRejectFriendRequest(friend)
        .OnFinish(r => Bean<SceneMainMenu>.Instance.NavigatorReturn());
    }
}
