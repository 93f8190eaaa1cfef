/*
 * Shows a timed popup for one ranking entry: the role icon, name, level, team cards, rank rewards
 * and an add-friend button. ShowIconTip fills the content through SetTipContent, shows the panel
 * and starts a coroutine that hides it after 10 seconds. Tapping the tip calls HideTip, which
 * stops that coroutine and hides the panel. The public entry points call Start first, so they work
 * even before Unity has run it. The add-friend button sends one friend request at a time for the
 * entry held in rankingItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;

public class GUIRankingTip : MonoBehaviour {
    public GameObject tip_panel;
    [HasComponent(typeof(GUICardItemBag))]
    public GameObject icon;
    public UILabel lvLabel;
    public UILabel nameLabel;
    public Collider tipCollider;
    public Collider btnAddFriend;
    public UIList teamList;
    [HasComponent(typeof(GUICardItemBag))]
    public GameObject[] rewards;

    private GUICardItemBag roleIcon;
    /// <summary>
    /// Handle to the running auto-hide coroutine. It is broken before a new one starts and on
    /// HideTip, so an earlier timer cannot close a tip shown later.
    /// </summary>
    private Co.Breaker tipBreaker = null;
    private GUICardItemBag[] uiRewardsIcons;
    private GameData data;
    /// <summary>
    /// Guards Start so the setup and click registration run once, even though InitHide, ShowIconTip
    /// and HideTip all call Start.
    /// </summary>
    private bool isStarted = false;
    /// <summary>
    /// Set while a friend request is in flight. OnTryToAddFriend ignores taps until
    /// AddFriendRoutine clears it.
    /// </summary>
    private bool friendAdding = false;
    private DataRankingItem rankingItem;

    /// <summary>
    /// Caches a GUICardItemBag for the role icon and for each reward slot, in the same order as the
    /// rewards array. It also registers the tip and add-friend click handlers.
    /// </summary>
    public void Start() {
        if (!isStarted) {
            isStarted = true;
            data = Bean<GameData>.Instance;
            roleIcon = icon.GetComponentEx<GUICardItemBag>(ErrorBehaviour.LogError);
            UIEventUtils.OnClick(tipCollider, OnTipColliderPress);
            UIEventUtils.OnClick(btnAddFriend, OnTryToAddFriend);

            uiRewardsIcons = new GUICardItemBag[rewards.Length];
            for (int i = 0; i < rewards.Length; ++i) {
                uiRewardsIcons[i] = rewards[i].GetComponentEx<GUICardItemBag>(ErrorBehaviour.LogError);
                Global.Assert(uiRewardsIcons[i] != null);
            }
        }
    }

    public void InitHide() {
        Start();
        tip_panel.SetActiveEx(false);
    }

    /// <summary>
    /// On a null item, SetTipContent returns false and only the panel is hidden; the previous
    /// auto-hide timer is left running. Otherwise the tip is shown and the 10-second timer
    /// restarts.
    /// </summary>
    public void ShowIconTip(DataRankingItem item) {
        Start();
        friendAdding = false;
        if (SetTipContent(item)) {
            gameObject.SetActiveEx(true);
            if (tipBreaker != null) {
                tipBreaker.Break();
            }

            tipCollider.enabled = true;
            tip_panel.SetActiveEx(true);
            // The new breaker replaces the old one in tipBreaker, so later HideTip or ShowIconTip
            // calls stop this run.
            Co.Start(ForClickShow(), out tipBreaker);
        }
        else {
            tip_panel.SetActiveEx(false);
        }
    }

    /// <summary>
    /// The button is enabled unless the entry is the player's own role or is already a friend. With
    /// no ranking item, it stays enabled.
    /// </summary>
    private void RefreshAddFriendButtonState() {
        bool enableState = true;
        if (rankingItem != null) {
            if (data.net.role.id.Equals(rankingItem.roleId)) {
                enableState = false;
            }
            else if (data.net.friend.HasFriend(rankingItem.roleId)) {
                enableState = false;
            }
        }
        
        btnAddFriend.SetButtonEnabledEx(enableState, false);
    }

    /// <summary>
    /// Stores the item first, so rankingItem becomes null when a null item is passed and the
    /// add-friend handler then does nothing. Returns true only when content was written.
    /// </summary>
    private bool SetTipContent(DataRankingItem item) {
        UIEventUtils.OnClick(btnAddFriend, OnTryToAddFriend);
        rankingItem = item;

        if (item == null) {
            return false;
        }

        RefreshAddFriendButtonState();

        roleIcon.SetIcon(item.RankingRoleIconCard().ToDisplayIconEx());
        nameLabel.SetTextEx(item.roleName);
        lvLabel.SetTextEx("Lv." + item.roleLevel.ToString());

        // Team cards keyed by id, which the card view receives alongside the tapped card. If two
        // cards share an id, the later one wins.
        var dict = new Dictionary<int, DataCard>();
        foreach(var card in item.RankingTeamIconCards()) {
            dict[card.id] = card;
        }

        // The normal and long-press handlers do the same thing: both open the card view for the
        // tapped card. The long-press handler returns true.
        teamList.SetData(new ListProvider(item.RankingTeamIconCards().ToList(),
            obj => {
                var card = obj as DataCard;
                Action onN = () => {
                    Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardViewForRankingTeam(card, dict);
                }; 
                Func<bool> onL = () => {
                    Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardViewForRankingTeam(card, dict);
                    return true;
                }; 
                return card.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, onN, onL);
            }));

        // Rewards are looked up by ranking type and rank. They fill slots in BonusToIcon order,
        // and any icons beyond the number of slots are dropped. Example: with 3 slots and a bonus
        // of cash plus an item, slot 0 shows cash, slot 1 shows the item and slot 2 is hidden.
        var bonus = data.net.ranking.GetRankingBonus(item.type, item.rank);
        var numOfIcons = uiRewardsIcons.Length;
        int iconIndex = 0;
        foreach (var uiIcon in BonusToIcon(bonus)) {
            if (iconIndex < numOfIcons) {
                uiRewardsIcons[iconIndex].SetActiveEx(true);
                uiRewardsIcons[iconIndex].SetIcon(uiIcon);
                ++iconIndex;
            }
            else {
                break;
            }
        }

        // Hides the slots that were not filled, so icons from a previously shown entry do not
        // remain.
        for (; iconIndex < numOfIcons; ++iconIndex) {
            uiRewardsIcons[iconIndex].SetActiveEx(false);
        }

        return true;
    }

    /// <summary>
    /// A lazy sequence with one icon per positive reward, in this order: cash, medal, money, friend
    /// points, item, card. Each icon is labelled "X" plus its amount, so a cash value of 500 reads
    /// "X500". The item and card icons always read "X1".
    /// </summary>
    private IEnumerable<IDisplayIcon> BonusToIcon(ConfTopListBonus bonus) {
        if (bonus.cash > 0) {
            var cash = "X" + bonus.cash.ToString();
            // Press-and-hold behaviour: on press it shows the award tip, and on release it passes
            // null to clear the tip. The click handler shows the same tip with the extra true
            // argument.
            Func<bool, bool> onGesture = (is_down) => {
                Bean<UITipMan>.Instance.ShowIconTip(is_down ? UIIconTip.CommonAwardIconTip(bonus.cash, 0, 0, 0, 0, 0) : null);
                return true;
            };
            yield return Config.systemicons[SystemIconType.ICON_LARGE_CASH].ToDisplayIconEx(
                null, cash, false, false, 0, CellType.CELL_TYPE_NULL, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL,
                DisplayIconStatus.Normal, 
                () => {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(bonus.cash, 0, 0, 0, 0, 0), true);
                },
                null,
                onGesture);
        }
        if (bonus.medal > 0) {
            var medal = "X" + bonus.medal.ToString();
            Func<bool, bool> onGesture = (is_down) => {
                Bean<UITipMan>.Instance.ShowIconTip(is_down ? UIIconTip.CommonAwardIconTip(0, 0, 0, 0, 0, bonus.medal) : null);
                return true;
            };
            yield return Config.systemicons[SystemIconType.ICON_LARGE_MEDAL].ToDisplayIconEx(
                null, medal, false, false, 0, CellType.CELL_TYPE_NULL, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL,
                DisplayIconStatus.Normal,
                () => {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(0, 0, 0, 0, 0, bonus.medal), true);
                },
                null,
                onGesture);
        }
        if (bonus.money > 0) {
            var money = "X" + bonus.money.ToString();
            Func<bool, bool> onGesture = (is_down) => {
                Bean<UITipMan>.Instance.ShowIconTip(is_down ? UIIconTip.CommonAwardIconTip(0, bonus.money, 0, 0, 0, 0) : null);
                return true;
            };
            yield return Config.systemicons[SystemIconType.ICON_LARGE_MONEY].ToDisplayIconEx(
                null, money, false, false, 0, CellType.CELL_TYPE_NULL, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL,
                DisplayIconStatus.Normal,
                () => {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(0, bonus.money, 0, 0, 0, 0), true);
                },
                null,
                onGesture);
        }
        if (bonus.friendpoint > 0) {
            var friendpoint = "X" + bonus.friendpoint.ToString();
            Func<bool, bool> onGesture = (is_down) => {
                Bean<UITipMan>.Instance.ShowIconTip(is_down ? UIIconTip.CommonAwardIconTip(0, 0, bonus.friendpoint, 0, 0, 0) : null);
                return true;
            };
            yield return Config.systemicons[SystemIconType.ICON_LARGE_FRIEND_POINT].ToDisplayIconEx(
                null, friendpoint, false, false, 0, CellType.CELL_TYPE_NULL, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL,
                DisplayIconStatus.Normal, 
                () => {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(0, 0, bonus.friendpoint, 0, 0, 0), true);
                },
                null,
                onGesture);
        }
        // Item and card rewards use their config entries, looked up by id, rather than a system
        // icon, and show a tip for a count of 1.
        if (bonus.item_id > 0) {
            var conf = Config.Get<ConfItem>(bonus.item_id);
            Func<bool, bool> onGesture = (is_down) => {
                Bean<UITipMan>.Instance.ShowIconTip(is_down ? UIIconTip.ItemIconTip(conf, 1) : null);
                return true;
            };
            yield return conf.ToDisplayIconEx(
                null, "X1", false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL,
                DisplayIconStatus.Normal,
                () => {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(conf, 1), true);
                },
                null,
                onGesture);
        }
        if (bonus.card_id > 0) {
            var conf = Config.Get<ConfCard>(bonus.card_id);
            Func<bool, bool> onGesture = (is_down) => {
                Bean<UITipMan>.Instance.ShowIconTip(is_down ? UIIconTip.CardIconTip(conf, 1) : null);
                return true;
            };
            yield return conf.ToDisplayIconEx(null,
                "X1", false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL,
                DisplayIconStatus.Normal,
                ()=> {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(conf, 1), true);
                },
                null,
                onGesture);
        }
    }

    /// <summary>
    /// Called on tap through OnTipColliderPress. The panel is deactivated only if it is currently
    /// active.
    /// </summary>
    public void HideTip() {
        Start();
        if (tipBreaker != null) {
            tipBreaker.Break();
        }

        if(tip_panel.activeSelf) {
            tip_panel.SetActiveEx(false);
        }
    }

    /// <summary>
    /// Auto-hide timer: hides the panel after 10 seconds unless it is broken first.
    /// </summary>
    private IEnumerator ForClickShow() {
        yield return new WaitForSeconds(10);
        tip_panel.SetActiveEx(false);
    }

    private void OnTipColliderPress() {
        HideTip();
    }

    /// <summary>
    /// Does nothing without a current ranking item or while a request is already pending.
    /// </summary>
    private void OnTryToAddFriend() {
        if (rankingItem != null) { 
            if (friendAdding) {
                return;
            }
            friendAdding = true;
            Co.Start(AddFriendRoutine());
        }
    }

    /// <summary>
    /// Reads rankingItem.roleId when it starts. If the request is accepted and the callback
    /// returned a friend, it shows the direct message; otherwise it shows the request-sent message.
    /// </summary>
    public IEnumerator AddFriendRoutine() {
        DataFriend resultFriend = null;
        var resultCommit = Bean<FriendMan>.Instance.CommitFriendRequest(
            rankingItem.roleId,
            f => { resultFriend = f; });
        yield return resultCommit.Wait();
        // On success, it waits a further second before clearing friendAdding, so repeated taps
        // during the message are ignored. On rejection, the flag is cleared at once.
        if (resultCommit.Result.IsAccpeted) {
            Bean<UITipMan>.Instance.ShowFloatMessage(resultFriend != null ? Locale.L("mainmenu.social.findfriend.request.direct") : Locale.L("mainmenu.social.findfriend.request.complete"));
            yield return new WaitForSeconds(1.0f);
        }
        friendAdding = false;
    }
}
