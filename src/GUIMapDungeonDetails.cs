/*
 * Shows the details panel for one map dungeon and handles its buttons. Show receives a Cmd holding
 * the dungeon, runs the one-time setup in Start, and then SetDungeonDetails fills each part of the
 * panel from the dungeon config and DungeonMan: possible awards, daily entry limit, name, costs,
 * stars, first-clear bonus and the wipe-out button. The battle and wipe-out buttons check CanStart
 * and then go ahead, start the stamina recovery flow, or show a failure message. Wipe-out runs a
 * coroutine that commits the request and then shows the result and level-up dialogs. The cmd and
 * firstClearAward fields are shared by the refresh code and the click handlers, so the handlers
 * rely on Show having run first.
 */
using Dravonix.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using UnityEngine;

/// 副本细节界面
public class GUIMapDungeonDetails : MonoBehaviour, IUIElem, IUITitle
{

    //{{{ [宣告欄位]

    public UILabel dungeonName;
    public GameObject itemNeed;
    public UILabel itemNeedLabel;
    public UILabel staminaLabel;
    public UILabel descLabel;
    public UILabel battlesLabel;

    public GameObject[] awardIcons;                 // 可能获得的奖励
    public UISprite[] dungeonClearStars;            // 心
    public UILabel[] starDescribeLabels;

    public GameObject clearBonusIcon;               // 副本第一次通关的奖励
    public GameObject clearBonusGotFlag;
    public UILabel  clearBonusLabel;
    public UILabel clearBonusInfoLabel;             // 副本第一次通关奖励的详细信息

    public UIStatus contentStatus;                  //加载状态

    public GameObject limit;                        //限制
    public UILabel limitLabel;
    public GameObject costCash;                     //显示消耗钻石
    public UILabel costCashDescLabel;

    public Collider battle;
    public Collider btnWipeOut;                     //扫荡
    public Collider detailsCollider;                        //详情

    /// <summary>
    /// Filled once in ExtractComponents with the bag component of each non-null award icon. Its
    /// count can be smaller than awardIcons, and it limits how many awards can be shown.
    /// </summary>
    List<GUICardItemBag> uiGainAwards = new List<GUICardItemBag>();

    /// <summary>
    /// Set by Show. Title, the refresh methods and the click handlers read it, so they need Show to
    /// have received a Cmd first.
    /// </summary>
    Cmd cmd;

    DungeonMan dungeonMan;
    /// <summary>
    /// Stays -1 until RefreshDungeonEnterLimit first reads the real maximum from DungeonMan.
    /// </summary>
    int dungeonEnterCountMax = -1;
    int dungeonEnterCountNow;

    GUICardItemNormal uiClearBonusIcon;
    GUIMapPanels uiMapPanels;

    /// <summary>
    /// Kept from the last RefreshClearBonus so the tip callbacks show the same award. It is null
    /// before any Show.
    /// </summary>
    FirstClearAward firstClearAward;

    /// <summary>
    /// Guards Start so that Show and Hide can call it directly and setup still runs only once.
    /// </summary>
    bool isStarted = false;

    //}}}

    /// 介面上的命令
    public class Cmd
    {
        /// <summary>
        /// The map entry to display. Its Dungeon config, ids and Region feed the refresh methods.
        /// </summary>
        public MapDungeon dungeon;          //副本
    }

    /// <summary>
    /// Must be called before the details area is clicked, because OnDetailColliderClick pops
    /// through these panels.
    /// </summary>
    public void Init(GUIMapPanels mapPanels)
    {
        uiMapPanels = mapPanels;
    }

    void Start()
    {
        // Show and Hide call Start themselves, which can happen before Unity does. The flag makes
        // every later call return at once.
        if (isStarted)
        {
            return;
        }
        isStarted = true;
        dungeonMan = Bean<DungeonMan>.Instance;
        // Components are extracted before events are bound, because InitEvents registers handlers
        // on uiClearBonusIcon.
        ExtractComponents();
        InitEvents();
    }

    /// 提取需要用到的元件
    void ExtractComponents()
    {
        uiClearBonusIcon = clearBonusIcon.GetComponentEx<GUICardItemNormal>(Dravonix.ErrorBehaviour.LogError);

        int count = awardIcons.Length;
        for (int i = 0; i < count; i++)
        {
            // Empty slots in awardIcons are skipped rather than added as null entries.
            if (awardIcons[i] != null)
            {
                GUICardItemBag cardItemBag = awardIcons[i].GetComponentEx<GUICardItemBag>(Dravonix.ErrorBehaviour.LogError);
                uiGainAwards.Add(cardItemBag);
            }
        }
    }

    // 顯示資料
    public string  Title
    {

        get
        {
            // Returns null until Show has received a Cmd. After that it returns the dungeon name
            // through the locale table.
            if (cmd != null)
            {
                return Locale.L(cmd.dungeon.Name);
            }
            return null;
        }
    }

    void InitEvents()
    {
        battle.ResetOnHoldHover();
        uiClearBonusIcon.ResetOnClick();
        uiClearBonusIcon.ResetOnHoldHover();
        btnWipeOut.ResetOnClick();
        detailsCollider.ResetOnClick();

        // 按下啟動按鈕      
        btnWipeOut.OnClick(OnClickWipeOut);
        battle.OnClick(OnClickBattle);

        // Holding over the bonus icon shows its tip while held and hides it on release. A click
        // shows it with the click flag set.
        uiClearBonusIcon.OnHoldHover((isHold) =>
        {
            SetTipVisible(isHold);
        });

        uiClearBonusIcon.OnClick(() =>
        {
            SetTipVisible(true, true);
        });

        detailsCollider.OnClick(OnDetailColliderClick);
    }

    #region IUIElem

    public object Command
    {
        get;
        private set;
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();
        cmd = command as Cmd;
        // Any command that is not a Cmd leaves the panel as it was.
        if (cmd == null) return;
        // The parent is activated too, because in Unity a child cannot appear while its parent is
        // inactive.
        this.transform.parent.SetActiveEx(true);
        this.SetActiveEx(true);

        SetDungeonDetails(cmd.dungeon);
    }

    private void SetDungeonDetails(MapDungeon mapDungeon)
    {
        ConfDungeon confDungeon = mapDungeon.Dungeon;

        //设置缓存
        Bean<DungeonMan>.Instance.SetActivityDungeonDetailsVisited(confDungeon.id);

        //refresh the dungeon details
        RefreshDungeonPossibleAwards(confDungeon);
        // Reads cmd rather than the argument, so cmd must already hold this dungeon, which Show
        // ensures.
        RefreshDungeonEnterLimit();
        RefreshDungeonNameAndDesc(confDungeon);
        RefreshDungeonStartNeedItem(confDungeon);
        RefreshDungeonSpeedSp(confDungeon);
        RefreshDungeonBattleInfo(confDungeon);
        RefreshClearBonus(confDungeon);
        RefreshClearStarsDesc(confDungeon);
        RefreshClearStarsVisible(confDungeon);
        // The button depends on the map entry's region as well as on the clear state.
        RefreshWipeOutButtonVisible(confDungeon, mapDungeon.Region);
    }

    private void RefreshDungeonEnterLimit()
    {
        dungeonEnterCountMax = dungeonMan.GetDungeonMaxEnterCount(cmd.dungeon.dungeonid);
        dungeonEnterCountNow = dungeonMan.GetDungeonTodayEnterCount(cmd.dungeon.dungeonid);
        int dungeonFightCountMax = dungeonMan.GetDungeonMaxFightCount(cmd.dungeon.dungeonid);

        // A maximum of zero or less means there is no daily limit, so both the limit row and the
        // cash cost are hidden.
        limit.SetActiveEx(dungeonEnterCountMax > 0);
        costCash.SetActiveEx(dungeonEnterCountMax > 0);

        // The cash branch runs when no entries remain but today's count is still below the fight
        // maximum. For example, with max 3, entered 3 and fight max 5, the remaining count is 0
        // and 3 < 5, so the cash cost is shown and the warning gets 0 and 3.
        if (dungeonEnterCountMax - dungeonEnterCountNow <= 0 && dungeonEnterCountNow < dungeonFightCountMax)
        {
            //已经到达最大进入次数但副本还没通关
            costCashDescLabel.SetTextEx("X " + Bean<DungeonMan>.Instance.GetDungeonEnterCostCash(cmd.dungeon.dungeonid));
            limitLabel.SetTextEx(Locale.L("mainmenu.shop.dungeon.detail.limitwarning", new object[] { dungeonEnterCountMax - dungeonEnterCountNow, dungeonEnterCountMax }));
        }
        else
        {
            //还未达到最大进入次数
            costCash.SetActiveEx(false);
            // In every other case the cash cost stays hidden, even when the limit row is shown.
            limitLabel.SetTextEx(Locale.L("mainmenu.shop.dungeon.detail.limitnormal", new object[] { dungeonEnterCountMax - dungeonEnterCountNow, dungeonEnterCountMax }));
        }
    }

    private void RefreshDungeonNameAndDesc(ConfDungeon confDungeon)
    {
        //名稱
        dungeonName.SetTextEx(Locale.L(confDungeon.name));

        //简介
        if (Bean<UserMan>.Instance.IsInBlockMode)
        {
            //如果在黑屏期间
            descLabel.SetTextEx(string.Empty);
        }
        else
        {
            descLabel.SetTextEx(Locale.L(confDungeon.description));
        }
    }

    private void RefreshDungeonStartNeedItem(ConfDungeon confDungeon)
    {
        //進入條件
        itemNeed.SetActiveEx(confDungeon.cost_item_id > 0); //要顯示提示才顯示這個小圖示
        // A cost item id of zero or less means no item is needed, so the count shows a dash.
        itemNeedLabel.SetTextEx(confDungeon.cost_item_id > 0 ? confDungeon.cost_item_count.ToString() : "-");
    }

    private void RefreshDungeonSpeedSp(ConfDungeon confDungeon)
    {
        //進入體力消耗
        staminaLabel.SetTextEx((string.Format(Locale.L("mainmenu.map.staminacost"), dungeonMan.CalculateFinalSpCost(confDungeon))));
    }

    private void RefreshDungeonBattleInfo(ConfDungeon confDungeon)
    {
        //戰鬥情況
        battlesLabel.SetTextEx(confDungeon.battles.Length.ToString());
    }

    /// <summary>
    /// Orders item ids for the award row. Stone special items come first, then equipment and
    /// equipment materials, then all others. Within stones and within others, the lower item id
    /// comes first. Equipment is ordered by color, highest first, and then by id. An item missing
    /// from config compares as equal to anything.
    /// </summary>
    static int CompareFunc(int a, int b)
    {
        ConfItem item_a = Config.Get<ConfItem>(a, false);
        ConfItem item_b = Config.Get<ConfItem>(b, false);
        if (item_a != null && item_b != null)
        {
            int a_rank = 0, b_rank = 0;
            if (item_a.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP || item_a.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
            {
                a_rank = 1;
            }
            else if (item_a.item_type == ConfItem.ItemType.ITEM_TYPE_SPECIAL && (item_a as ConfSpecialItem).special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_STONE)
            {
                a_rank = 2;
            }
            else
            {
                a_rank = 0;
            }
            if (item_b.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP || item_b.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
            {
                b_rank = 1;
            }
            else if (item_b.item_type == ConfItem.ItemType.ITEM_TYPE_SPECIAL && (item_b as ConfSpecialItem).special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_STONE)
            {
                b_rank = 2;
            }
            else
            {
                b_rank = 0;
            }
            if (a_rank != b_rank)
            {
                // The higher rank sorts first. For example, a stone (2) against an equipment piece
                // (1) gives -(2 - 1) = -1, so the stone comes first.
                return -(a_rank - b_rank);
            }
            // The ranks are equal here, so this case covers two stones or two unranked items,
            // which keep ascending id order.
            if (a_rank == 2 || b_rank == 0)
            {
                return item_a.itemid - item_b.itemid;
            }
            if (a_rank == 1)
            {
                // Equipment reads its color from the equip config and equipment material reads it
                // from the material config. Both are cast to int for the comparison.
                int a_color = (int)(item_a.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP ? (item_a as ConfEquipItem).color : (item_a as ConfEquipMaterialItem).color);
                int b_color = (int)(item_b.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP ? (item_b as ConfEquipItem).color : (item_b as ConfEquipMaterialItem).color);
                if (a_color == b_color)
                {
                    return item_a.itemid - item_b.itemid;
                }
                // The reversed subtraction puts higher colors first. For example, colors 3 and 1
                // give 1 - 3 = -2, so the color 3 item leads.
                return b_color - a_color; 
            }
            return 0;
        }
        return 0;
    }

    private void RefreshDungeonPossibleAwards(ConfDungeon confDungeon)
    {
        List<int> gainCards = new List<int>();
        List<int> gainItems = new List<int>();
        // Cards and items are collected separately. Cards are then sorted by ascending id and
        // items by CompareFunc.
        dungeonMan.CollectDungeonPossibleGainAward(confDungeon, ref gainCards, ref gainItems);
        int icons = uiGainAwards.Count;
        int gainCardCount = gainCards.Count;
        int gainItemCount = gainItems.Count;
        gainCards.Sort();
        gainItems.Sort(CompareFunc);
        int j = 0;
        int index = 0;
        // Cards take the first slots. j carries over into the next loops, so items continue where
        // the cards stopped and the leftover slots are cleared.
        for (; j < icons; j++)
        {
            if (index < gainCardCount)
            {
                // gainCard is declared inside the loop body, so each slot's click and hover
                // lambdas capture their own card.
                ConfCard gainCard = Config.Get<ConfCard>(gainCards[index]);
                uiGainAwards[j].SetIcon(gainCard.ToDisplayIconEx());
                // Handlers are reset before new ones are registered, because the same icons are
                // reused on each Show.
                uiGainAwards[j].ResetOnClick();
                uiGainAwards[j].OnClick(() =>
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(gainCard, 1), true);
                });
                uiGainAwards[j].ResetOnHoldHover();
                uiGainAwards[j].OnHoldHover((b) =>
                {
                    Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.CardIconTip(gainCard, 1) : null, false);
                });
            }
            else
                break;
            index++;
        }
        // index2 restarts at zero for items while j keeps the slot position.
        int index2 = 0;
        for (; j < icons; j++)
        {
            if (index2 < gainItemCount)
            {
                ConfItem gainItem = Config.Get<ConfItem>(gainItems[index2]);
                // An item not found in config gets a null icon.
                uiGainAwards[j].SetIcon(gainItem != null ? gainItem.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, gainItem.needShowOldFrame() ? DisplayIconStatus.ShowOldFrame : DisplayIconStatus.Normal) : null);
                uiGainAwards[j].ResetOnClick();
                uiGainAwards[j].OnClick(() =>
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(gainItem, 1), true);
                });
                uiGainAwards[j].ResetOnHoldHover();
                uiGainAwards[j].OnHoldHover((b) =>
                {
                    Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.ItemIconTip(gainItem, 1) : null, false);
                });
            }
            else
                break;
            index2++;
        }
        // Slots beyond all cards and items are emptied so that awards from an earlier dungeon do
        // not remain.
        for (; j < icons; j++)
        {
            uiGainAwards[j].SetEmpty();
        }
        // Status 0 means no awards, 1 means one to five, and 2 means more than five. For example,
        // 3 cards and 4 items total 7, which gives 2. The total counts every collected award, not
        // only those that fit in the slots.
        contentStatus.CurrentStatus = gainCardCount + gainItemCount > 0 ? (gainCardCount + gainItemCount > 5 ? 2 : 1) : 0;
    }

    /// 設定一次性獲得的複製任務獎勵;
    private void RefreshClearBonus(ConfDungeon confDungeon)
    {
        firstClearAward = dungeonMan.FormatFirstClearAward(confDungeon);

        //refresh the clear bonus icon
        if (firstClearAward.card != null)
        {
            uiClearBonusIcon.SetIcon(firstClearAward.card.ToDisplayIconEx());
        }
        else if (firstClearAward.item != null)
        {
            uiClearBonusIcon.SetIcon(firstClearAward.item.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, firstClearAward.item.NeedShowOldFrame ? DisplayIconStatus.ShowOldFrame : DisplayIconStatus.Normal));
        }
        else
        {
            uiClearBonusIcon.SetIcon(firstClearAward.icon.ToDisplayIconEx());
        }

        clearBonusLabel.SetTextEx(firstClearAward.name.ToString());
        clearBonusInfoLabel.SetTextEx(firstClearAward.num.ToString());
    }

    /// 更新状态;
    private void RefreshClearStarsVisible(ConfDungeon confDungeon)
    {
        // A locked dungeon shows no hearts and no all-cleared flag.
        if (IsDungeonLocked(confDungeon.id))
        {
            clearBonusGotFlag.SetActiveEx(false);

            //clean the dungeon progress info
            foreach (UISprite heart in dungeonClearStars)
            {
                heart.SetActiveEx(false);
            }
        }
        else
        {
            // Star indices 0 to 2 map to the first three hearts, so dungeonClearStars needs at
            // least three entries.
            bool stage_a = dungeonMan.HasGotStar(confDungeon.id, 0);
            bool stage_b = dungeonMan.HasGotStar(confDungeon.id, 1);
            bool stage_c = dungeonMan.HasGotStar(confDungeon.id, 2);

            //show the got stars
            dungeonClearStars[0].SetActiveEx(stage_a);
            dungeonClearStars[1].SetActiveEx(stage_b);
            dungeonClearStars[2].SetActiveEx(stage_c);

            //show the all got flag
            clearBonusGotFlag.SetActiveEx(stage_a && stage_b && stage_c);
        }
    }

    //refresh the stars describle
    private void RefreshClearStarsDesc(ConfDungeon confDungeon)
    {
        //refresh the stars describle
        starDescribeLabels[0].SetTextEx(Locale.L("mainmenu.map.star.describe.one"));
        // The other two labels are cleared first so that text from an earlier dungeon never
        // remains.
        starDescribeLabels[1].SetTextEx(string.Empty);
        starDescribeLabels[2].SetTextEx(string.Empty);

        // The extra descriptions appear only when exactly two star requirements are configured.
        // They fill labels 1 and 2, and a requirement missing from config leaves its label blank.
        if (confDungeon.stars.Length == 2)
        {
            for (int starIdx = 0; starIdx < 2; starIdx++)
            {
                ConfDungeonStarRequirement confDungeonStarRequirement = Config.Get<ConfDungeonStarRequirement>(confDungeon.stars[starIdx]);
                if (confDungeonStarRequirement != null)
                    starDescribeLabels[starIdx + 1].SetTextEx(Locale.L(confDungeonStarRequirement.tip));
            }
        }
    }

    private void RefreshWipeOutButtonVisible(ConfDungeon confDungeon, MapRegion region)
    {
        // Wipe-out is offered only for a world region and a fully cleared dungeon. A null region
        // hides the button.
        bool visible = (region != null && region.IsWorld && dungeonMan.IsFullCleared(confDungeon.id));
        btnWipeOut.SetActiveEx(visible);
    }

    /// <summary>
    /// A dungeon counts as locked exactly when DungeonMan reports it as not accessible.
    /// </summary>
    private bool IsDungeonLocked(int dungeonId)
    {
        //1.如果不能接近;
        if (!dungeonMan.IsAccessible(dungeonId))
        {
            return true;
        }

        return false;
    }

    public void Hide()
    {
        // Start runs here as well, so hiding before Unity's Start still performs the one-time
        // setup.
        Start();
        this.SetActiveEx(false);
    }

    public ICollection<Type> GetCommandTypes()
    {
        // Only Cmd is listed as a command type, which matches the cast in Show.
        return new[] { typeof(Cmd) };
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        // Push-shows enter from the right and pop-shows from the left. Hides leave the opposite
        // way.
        switch (anim)
        {
            case UIElemAnimation.ShowPushStack:
                yield return AnimationController.Fly.FlyInFromRight(gameObject);
                break;
            case UIElemAnimation.ShowPopStack:
                yield return AnimationController.Fly.FlyInFromLeft(gameObject);
                break;
            case UIElemAnimation.HidePushStack:
                yield return AnimationController.Fly.FlyOutToLeft(gameObject);
                break;
            case UIElemAnimation.HidePopStack:
                yield return AnimationController.Fly.FlyOutToRight(gameObject);
                break;
            default:
                break;
        }

        // This runs after every case, including unknown values, so the tutorial checkpoint is
        // raised once the animation ends.
        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.DungeonDetailReady);
    }
    #endregion IUIElem

    #region UI callback

    void OnDetailColliderClick()
    {
        // Uses the panels given to Init to pop this view.
        Co.Start(uiMapPanels.PopAndReturn());
    }

    /// btnWipeOut 檔位的按鈕點下時;
    void OnClickWipeOut()
    {
        // Any open icon tip is closed before the click is handled.
        Bean<UITipMan>.Instance.HideIconTip();
        if (cmd.dungeon == null)
        {
            return;
        }
        Result res = Bean<DungeonMan>.Instance.CanStart(cmd.dungeon.Dungeon);
        if(res == Result.Success)
        {
            int costCash = dungeonMan.GetDungeonEnterCostCash(cmd.dungeon.dungeonid);
            // A positive cash cost needs a yes/no confirmation, and the wipe-out starts only on
            // yes. With no cash cost it starts at once.
            if (costCash > 0)
            {            	
                Bean<UiDialogMan>.Instance.ShowDialogYesNo(Locale.L("mainmenu.shop.dungeon.daily.count", new object[] { costCash })).OnFinish((o) =>
                {
                    if (o)
                    {
                        Co.Start(SubmitDungeonWipeOut());
                    }
                });
            }
            else
            {
                Co.Start(SubmitDungeonWipeOut());
            }
        }
        else if (res == Result.NotEnoughSp)
        {
            // Missing stamina leads into the recovery flow instead of a failure message.
            Co.Start(TryRecoveryStaminaRoutine());
        }
        else if (res == Result.DungeonNeedHigherLevel)
        {
            // The level failure receives the required enter level as its message argument.
            Bean<GameMan>.Instance.ShowMessageFail(res, cmd.dungeon.Dungeon.enter_level.ToString());
        }
        else
        {
            Bean<GameMan>.Instance.ShowMessageFail(res);
        }
    }

    /// 提交請求啟動副本;
    IEnumerator SubmitDungeonWipeOut()
    {
        // The wipe-out only proceeds once setup in Start has run.
        if (isStarted)
        {
            DataDungeon data = null;
            // The tracker is created before the commit and stopped after the result dialog, so any
            // level-up in between is captured.
            LevelUpTracker lvlUp = new LevelUpTracker();
            WaitResult<CommitResult> commitResult = dungeonMan.CommitDungeonWipeOut(cmd.dungeon.dungeonid, cmd.dungeon.regionid, (x) => data = x);

            yield return commitResult.Wait();

            // A rejected commit or missing result data ends the routine with no refresh and no
            // dialogs.
            if (!commitResult.Result.IsAccpeted || data == null)
                yield break;

            // Entry counts are refreshed before the result dialog so the panel reflects the entry
            // just used.
            RefreshDungeonEnterLimit();

            yield return Bean<SceneMainMenu>.Instance.ShowDialogWipeOutResult(data).Wait();

            lvlUp.StopTrack();
            if (lvlUp.IsLevelUp)
            {
                yield return Bean<SceneMainMenu>.Instance.ShowDialogLevelUp(lvlUp).Wait();
            }
            //体力增长广播;
            Bean<RoleMan>.Instance.BroadCastChangeEvent();
            Bean<CardMan>.Instance.BroadCastChangeEvent();
        }
        else
            yield return null;
    }

    /// btnBattle 檔位的按鈕點下時;
    public void OnClickBattle()
    {
        Bean<UITipMan>.Instance.HideIconTip();
        if (cmd.dungeon == null)
        {
            return;
        }

        Result res = Bean<DungeonMan>.Instance.CanStart(cmd.dungeon.Dungeon);
        if (res == Result.Success)
        {
            // 所有人都固定，不需要先签友方，直接进入
            var configMemberReplace = Config.Get<ConfTeamMemberReplace>(cmd.dungeon.Dungeon.team_member_replace, false);
            // If any replacement slot is other than the partner leader index, the team is fixed
            // and the dungeon begins without the team screen.
            if (configMemberReplace != null && configMemberReplace.replace.Any(member => (member.team_index != DataFightTeam.PartnerLeaderIndex)))
            {
                Bean<SceneMainMenu>.Instance.BeginDungeon(cmd.dungeon);
            }
            else
            {
                // Otherwise the team screen opens directly when friends are disabled or
                // recommendations are already loaded. If not, recommendations are fetched first
                // and the screen opens only on success.
                if (cmd.dungeon.Dungeon.disable_friend || Bean<FriendMan>.Instance.HasFightRecommandData())
                    Bean<SceneMainMenu>.Instance.NavigatorAdvanceBattleTeam(cmd.dungeon);
                else
                    Co.Start(Bean<FriendMan>.Instance.CommitGetFriendRecommend(success =>
                    {
                        if (success)
                        {
                            Bean<SceneMainMenu>.Instance.NavigatorAdvanceBattleTeam(cmd.dungeon);
                        }
                    }));
            }
        }
        else if (res == Result.NotEnoughSp)
        {
            Co.Start(TryRecoveryStaminaRoutine());
        }
        else if (res == Result.DungeonNeedHigherLevel)
        {
            Bean<GameMan>.Instance.ShowMessageFail(res, cmd.dungeon.Dungeon.enter_level.ToString());
        }
        else
        {
            Bean<GameMan>.Instance.ShowMessageFail(res);
        }
    }

    /// 尝试恢复體力;
    /// step 0. 检测是否有精力碎片;
    /// step 2. 如果精力不足，检测购买的次数是否达到上限;
    /// step 3. 显示购买相关信息;
    /// step 4. 购买提交;
    /// step 5. 处理购买返回;
    IEnumerator TryRecoveryStaminaRoutine()
    {
        GameData data = Bean<GameData>.Instance;
        ConfVip confNowVip = data.net.vip.CurrentVip;

        //如果玩家的道具里面，有精力碎片的话，那么就直接使用道具回复體力;
        if (data.net.items.Count(ConfSpecialItem.Type.SPECIAL_ITEM_SPIRIT) > 0)
        {
            // Owning any spirit item only offers to open the bag, and no purchase is attempted in
            // that case.
            WaitResult<bool> waitGotoBag = Bean<UiDialogMan>.Instance.ShowDialogYesNo(Locale.L("mainmenu.map.spnotenough.gotobag"));
            yield return waitGotoBag.Wait();
            if (waitGotoBag.Result == true)
            {
                Bean<SceneMainMenu>.Instance.TryNavigatorResetItemBag();
            }
        }
        else
        {
            int todayBuySpiritCount = data.net.vip.today_buy_spirit_count;
            int todayBuySpiritMaxCount = confNowVip.buy_spirit_count;

            //如果买体力的次数达到上线;
            if (todayBuySpiritCount >= todayBuySpiritMaxCount)
            {
                // Reaching the VIP tier's daily purchase count shows a float message and ends the
                // routine.
                Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.shop.buystamina.descwarning"));
                yield break;
            }

            //购买的次数和消耗的水晶次数都是可以预计出来的;
            int spirit = Config.shopconst.GetBuySpiritCount(todayBuySpiritCount);
            int cash = Config.shopconst.GetBuySpiritCash(todayBuySpiritCount);
            WaitResult<bool> resultToBySp = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L("mainmenu.shop.buystamina.prompt", new object[] { cash.ToString(), spirit.ToString()}));
            yield return resultToBySp.Wait();
            if (resultToBySp.Result == true)
            {
                //检测钻石是否满足购买的要求;
                Result resultCanBuySP = Bean<RoleMan>.Instance.CanBuySp(cash);
                // Only success and not-enough-cash are handled. Any other result ends the routine
                // silently.
                if (resultCanBuySP == Result.Success)
                {
                    //开始买体力;购买的提示的时机由买不了之前的提示策略决定;
                    yield return Bean<RoleMan>.Instance.CommitBuySp(cash).Wait();
                }
                else if(resultCanBuySP == Result.NotEnoughCash)
                {
                    //钻石不足;
                    yield return PromptBuyCashOrNotRoutine();
                }
            }
        }
    }

    /// <summary>
    /// Asks whether to buy cash after a failed purchase check and calls BuyCash only on yes.
    /// </summary>
    static IEnumerator PromptBuyCashOrNotRoutine()
    {
        WaitResult<bool> resultBuyCashOrNot = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L("mainmenu.shop.alert.notenoughcoins"));
        yield return resultBuyCashOrNot.Wait();
        if (resultBuyCashOrNot.Result == true)
        {
            BuyCash();
        }
    }

    public static void BuyCash()
    {
        // The cash shop opens only when the SDK reports it as enabled. Otherwise an unavailable
        // message is shown.
        if (Bean<SDKMan>.Instance.IsShopCashEnabled)
        {
            Bean<SceneMainMenu>.Instance.NavigatorAdvance(new CmdShopCash());
        }
        else
        {
            Bean<UiDialogMan>.Instance.ShowMessage(Locale.L("mainmenu.shop.unavailable"));
        }
    }

    /// 设置 UI 上的 Tip 是否可见;
    private void SetTipVisible(bool isVisible, bool forClick = false)
    {
        // When showing, the tip follows the icon order: card, then item, then a common award tip
        // when num is positive. With none of these, nothing is shown. Before any Show,
        // firstClearAward is null and showing does nothing. forClick is passed through to the tip
        // manager.
        if (isVisible)
        {
            if (firstClearAward != null)
            {
                if (firstClearAward.card != null)
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(firstClearAward.card), forClick);
                }
                else if (firstClearAward.item != null)
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(firstClearAward.item), forClick);
                }
                else if (firstClearAward.num > 0)
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(
                        firstClearAward.num, 0, 0, 0, 0, 0), forClick);
                }
            }
        }
        else
        {
            Bean<UITipMan>.Instance.HideIconTip();
        }
    }

    #endregion
}
