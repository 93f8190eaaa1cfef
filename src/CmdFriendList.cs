/*
 * Lists the player's friends as card-icon rows, most recent login first, each showing the friend's
 * main card, level and time since last login. The sort orders offered to the base sortable menu
 * map to text and comparers through the FriendOrder tables, and the current Order also picks which
 * stat is printed on each icon corner. Tapping a row opens the friend's card view with actions to
 * send mail or to delete the friend after a confirmation prompt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using UnityEngine;
using Dravonix.Unity;

public class CmdFriendList : CmdSortableMenu
{
    #region ICmdTextList implementation

    public override CmdTextListSelection.ListUIType ListUI
    {
        get
        {
            return CmdTextListSelection.ListUIType.CardIcon;
        }
    }

    public override IEnumerator GetEnumerator()
    {
        return FriendList().GetEnumerator();
    }
    #endregion

    public override string ToString()
    {
        return Locale.L("mainmenu.social.friendlist");
    }

    public override string NoDataTipText()
    {
        return Locale.L("mainmenu.no.data.tip.friend");
    }

    public override IEnumerable<object> GetOrders()
    {
        yield return FriendOrderType.Color;
        yield return FriendOrderType.FightPower;
        yield return FriendOrderType.Attack;
        yield return FriendOrderType.Hp;
        yield return FriendOrderType.Recovery;
        yield return FriendOrderType.RecentLogin;
    }

    public override string GetOrderText(object order)
    {
        return FriendOrder.FriendOrderText[order];
    }

    public override IComparer<ITextListItem> GetOrderComparer(object order)
    {
        return FriendOrder.OrderComparer[order];
    }

    public void
    OnActive()
    {
        // Signals the base menu that the order function changed, so the current Order is applied
        // again when this menu becomes active.
        NotifyOrderFuncChange();
    }

    private IEnumerable
    FriendList()
    {
        // Reads the shared GameData friend list on every enumeration, so each pass rebuilds rows
        // from its current contents.
        DataFriendList fd = Bean<GameData>.Instance.net.friend;

        if ( fd.Friends.Any() )
        {
            // Rows are produced newest login first.
            foreach ( DataFriend friend in fd.Friends.OrderByDescending( f => f.last_login_time ) )
            {
                yield return new TextListMenuItem
                    {
                        Title = StringUtil.SensitiveFilter(friend.Rolename),
                        onClick = OnSelectFriendListener( friend ),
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
                        NewInfo = friend.IsNew ? Locale.L("mainmenu.social.friend.new") : null,
                        Item = friend,
                        tips = new string[] {friend.level.ToString()},
                        AdditionInfo = TimeUtil.FormatTimeSpanBrief(Bean<TimeMan>.Instance.CurTimeDate() - friend.last_login_time),
                        layout = TextListMenuItem.Layout.LAYOUT_FRIEND
                    };
                // Runs only when the consumer asks for the next row, so the new marker appears on
                // this pass and is cleared for later ones; the last friend's flag clears only once
                // enumeration moves past the end.
                friend.IsNew = false;
            }
        }
    }

    private System.Action
    OnSelectFriendListener(DataFriend friend)
    {
        // The friend is captured by the closure, so each row's actions target its own friend.
        return () =>
            {
                Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(
                    friend.main_card,
                    null,
                    StringUtil.SensitiveFilter(friend.Rolename),
                    new MenuItem[]
                    {
                        new MenuItem(
                            () =>
                            {
                                Bean<SceneMainMenu>.Instance.NavigatorAdvance(
                                            new GUISendMail.Cmd(friend),
                                            null);
                            },
                            Locale.L("mainmenu.social.sendmail")),
                        new MenuItem(
                            () => Co.Start(DeleteFriend(friend)),
                            Locale.L("mainmenu.social.friend.delete")),
                    });
            };
    }

    private IEnumerator
    DeleteFriend(DataFriend friend)
    {
        // Nothing happens unless the player confirms; after the delete request completes,
        // NavigatorReturn leaves the card view that offered the action.
        var result =
            Bean<SceneMainMenu>.Instance.ShowPrompt(
                Locale.L("mainmenu.social.friend.delete.prompt", friend.Rolename));
        yield return result.Wait();
        if (result.Result)
        {
            yield return Bean<FriendMan>.Instance.CommitDeleteFriend(friend).Wait();
            Bean<SceneMainMenu>.Instance.NavigatorReturn();
        }
    }

    protected string CornerInfo(DataCard card)
    {
        // Attack, Hp and Recovery orders show that stat on the corner; every other order,
        // including Color and RecentLogin, falls back to fight power.
        if ((FriendOrderType)Order == FriendOrderType.Attack)
            return card.Atk.ToString();
        else if ((FriendOrderType)Order == FriendOrderType.Hp)
            return card.Hp.ToString();
        else if ((FriendOrderType)Order == FriendOrderType.Recovery)
            return card.Heal.ToString();
        else
            return card.FightPower.ToString();
    }
}
