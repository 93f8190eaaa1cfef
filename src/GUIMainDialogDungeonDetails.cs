/*
 * Drives a dungeon detail panel shown through a UI stack: Show stores the Cmd and the stack,
 * registers for escape handling and fills every widget from the command's MapDungeon, while Hide
 * undoes that registration and drops both references. Start runs once, from Unity or from Show, to
 * cache the award icon components and wire the battle, wipe-out and first-clear handlers. The
 * refresh methods read DungeonMan, ActivityMan and the config tables to show enter limits, costs,
 * possible awards, stars and the first-clear bonus. Battle and wipe-out clicks share one CanStart
 * check, and both fall back to a stamina recovery flow that can lead on to buying stamina or cash.
 */
using Dravonix;
using Dravonix.Unity;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using System;

/// <summary>
/// Dungeon detail pannel.
/// </summary>
public class GUIMainDialogDungeonDetails : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    [SerializeField]
    //点击这里关闭界面
    public Collider cancelCollider;
    [SerializeField]
    //副本名称
    public UILabel dungeonName;
    [SerializeField]
    //需要物品
    public GameObject itemNeed;
    [SerializeField]
    public UILabel itemNeedLabel;
    [SerializeField]
    //副本消耗体力
    public UILabel staminaLabel;
    [SerializeField]
    //副本描述
    public UILabel descLabel;
    [SerializeField]
    //战斗场数
    public UILabel battlesLabel;
    [SerializeField]
    //额外奖励
    public GameObject extraBonus;
    [SerializeField]
    //额外奖励描述
    public UILabel extraBonusLabel;
    [SerializeField]
    //奖励的图标
    public GameObject[] awardIcons;
    [SerializeField]
    //三个星星
    public UISprite[] dungeonClearStars;
    [SerializeField]
    //一个星星的描述
    public UILabel[] starDescribeLabels;
    [SerializeField]
    // 首通奖励图标.
    public GameObject clearBonusIcon;
    [SerializeField]
    // 首通奖励已获得标识.
    public GameObject clearBonusGotFlag;

    [SerializeField]
    // 首通奖励名称.
    public UILabel clearBonusLabel;
    [SerializeField]
    //额外信息(数量)
    public UILabel clearBonusInfoLabel;
    [SerializeField]
    // 奖励是显示带光的卡片还是普通的卡片.
    public UIStatus contentStatus;
    [SerializeField]
    //限制次数
    public GameObject limit;
    [SerializeField]
    public UILabel limitLabel;
    [SerializeField]
    //成本
    public GameObject costCash;
    [SerializeField]
    public UILabel costCashDescLabel;
    [SerializeField]
    //战斗
    public Collider battle;
    //扫荡按钮
    [SerializeField]
    public Collider btnWipeOut;
    [SerializeField]
    //详情界面的本身
    public Collider detailsCollider;

    /// <summary>
    /// Set to null here and not read anywhere in this class.
    /// </summary>
    private WaitResult<bool> wait = null;
    /// <summary>
    /// Guards the one-time setup in Start, and SubmitDungeonWipeOut only does its work once this is
    /// true.
    /// </summary>
    private bool isStarted = false;
    private Cmd cmd = null;
    private UIStack stack = null;
    private DungeonMan dungeonMan;
    /// <summary>
    /// Cached from clearBonusIcon in ExtractComponents. InitEvents and RefreshClearBonus use it, so
    /// Start must have run before either of them.
    /// </summary>
    private GUICardItemNormal uiClearBonusIcon;
    /// <summary>
    /// Holds one entry per non-null slot of awardIcons, in array order. A null slot is skipped, so
    /// an index here can differ from the index in awardIcons.
    /// </summary>
    private List<GUICardItemBag> uiGainAwards = new List<GUICardItemBag>();
    /// <summary>
    /// Set by the latest RefreshClearBonus. SetTipVisible reads it, so until the first refresh a
    /// hover or click on the bonus icon shows no tip.
    /// </summary>
    private FirstClearAward firstClearAward;
    /// <summary>
    /// Starts at -1 and is replaced on each RefreshDungeonEnterLimit. Any value of 0 or less hides
    /// the limit and cost widgets.
    /// </summary>
    private int dungeonEnterCountMax = -1;
    private int dungeonEnterCountNow = 0;

    /// <summary>
    /// The only command type this element reports through GetCommandTypes.
    /// </summary>
    private readonly static Type[] COMMAND_TYPES = new Type[] {
        typeof(Cmd),
    };

    /// <summary>
    /// Also called directly from Show, because Show can run before Unity calls Start. The isStarted
    /// flag makes the second call return at once, so components are never extracted twice.
    /// </summary>
    void Start()
    {
        if (isStarted)
            return;
        isStarted = true;
        dungeonMan = Bean<DungeonMan>.Instance;

        ExtractComponents();
        InitEvents();
    }


    /// <summary>
    /// Throws a NullReferenceException if clearBonusIcon is unassigned, because GetComponentEx is
    /// called on it directly. A missing component is only logged, and the list then holds whatever
    /// value GetComponentEx returned.
    /// </summary>
    void ExtractComponents()
    {
        uiClearBonusIcon = clearBonusIcon.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError);
        for(int i = 0,count = awardIcons.Length;i < count;++i)
        {
            if (awardIcons[i] != null)
            {
                GUICardItemBag uiIcon = awardIcons[i].GetComponentEx<GUICardItemBag>(ErrorBehaviour.LogError);
                uiGainAwards.Add(uiIcon);
            }
        }
    }

    /// <summary>
    /// Each control is reset before it gets its handler, so running this again rebinds the control
    /// instead of stacking a second handler. A hover on the bonus icon shows the tip while held and
    /// hides it on release, and a click shows it in click mode.
    /// </summary>
    void InitEvents()
    {
        UIEventUtils.ResetOnHoldHover(battle);
        UIEventUtils.ResetOnClick(uiClearBonusIcon);
        UIEventUtils.ResetOnHoldHover(uiClearBonusIcon);
        UIEventUtils.ResetOnClick(btnWipeOut);
        UIEventUtils.OnClick(btnWipeOut, OnClickWipeOut);
        UIEventUtils.OnClick(battle, OnClickBattle);
        UIEventUtils.OnHoldHover(uiClearBonusIcon, (flag) => { SetTipVisible(flag); });
        UIEventUtils.OnClick(uiClearBonusIcon, () => { SetTipVisible(true, true); });
    }

    /// <summary>
    /// Returns true in every case, so the escape key is treated as handled even when no stack is
    /// set and nothing closes.
    /// </summary>
    public bool OnEscape()
    {
        OnCancelClick();
        return true;
    }

    /// <summary>
    /// The cancel collider is rebound on every enable, not only once in InitEvents.
    /// </summary>
    protected void OnEnable()
    {
        RefreshCommonColliderClick();
    }

    protected void OnDisable()
    {
        // Hides any icon tip that is still showing so that it cannot outlive the panel.
        Bean<UITipMan>.Instance.HideIconTip();
    }

    private void RefreshCommonColliderClick()
    {
        UIEventUtils.ResetOnClick(cancelCollider);
        UIEventUtils.OnClick(cancelCollider, OnCancelClick);
    }

    /// <summary>
    /// Does nothing once Hide has cleared the stack. This covers late callbacks that run after the
    /// panel is gone.
    /// </summary>
    private void OnCancelClick()
    {
        if (stack != null)
            stack.PopAndReturn();
    }

    /// <summary>
    /// Steps run in this order: initialisation, then storing cmd and stack, then activation and
    /// escape registration, then the refresh. The refresh must come last because it reads
    /// cmd.dungeon and the components cached by Start. If command is not a Cmd, cmd becomes null
    /// and the refresh throws.
    /// </summary>
    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();
        cmd = command as Cmd;
        this.stack = stack;
        gameObject.SetActiveEx(true);
        Singleton<UIEscapeMan>.Instance.Push(this);
        RefreshContent();
    }

    /// <summary>
    /// Every animated case, and any enum value not listed here, reaches the tutorial checkpoint
    /// below once its fly animation has finished. ResetHide snaps the object back with no animation
    /// and exits early, so it never notifies.
    /// </summary>
    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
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

            case UIElemAnimation.ResetHide:
                GUIAnimationComponent.Reset(gameObject);
                yield break;
        }
        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.DungeonDetailReady);
    }

    public ICollection<Type> GetCommandTypes()
    {
        return COMMAND_TYPES;
    }

    /// <summary>
    /// Reverses Show. It deactivates the panel, drops stack and cmd, and leaves escape handling.
    /// Coroutines still running afterwards see null stack or cmd, and the null checks on those
    /// fields are there to handle this.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActiveEx(false);
        stack = null;
        cmd = null;
        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public object Command
    {
        get { return cmd; }
    }

    #region Main Functions
    private void RefreshContent()
    {
        SetDungeonDetails(cmd.dungeon);
    }

    //刷新数据
    private void SetDungeonDetails(MapDungeon mapDungeon)
    {
        ConfDungeon confDungeon = mapDungeon.Dungeon;
        Bean<DungeonMan>.Instance.SetActivityDungeonDetailsVisited(confDungeon.id);
        RefreshDungeonPossibleAwards(confDungeon);
        RefreshDungeonEnterLimit();
        RefreshDungeonNameAndDesc(confDungeon);
        RefreshDungeonStartNeedItem(confDungeon);
        RefreshDungeonSpeedSp(confDungeon);
        RefreshDungeonBattleInfo(confDungeon);
        RefreshExtraBonus(confDungeon);
        RefreshClearBonus(confDungeon);
        RefreshClearStarsDesc(confDungeon);
        RefreshClearStarsVisible(confDungeon);
        RefreshWipeOutButtonVisible(confDungeon, mapDungeon.Region);
    }
    #endregion

    #region Refresh Functions
    /// <summary>
    /// Worked case: with max 3, today 3 and fight max 5, the remaining count is 0 and 3 is less
    /// than 5. The cash cost and the warning text "0 of 3" are shown. With today 2, the normal text
    /// shows 1 of 3 and the cost is hidden. A max of 0 or less hides both widgets, although the
    /// labels are still filled.
    /// </summary>
    private void RefreshDungeonEnterLimit()
    {
        dungeonEnterCountMax = dungeonMan.GetDungeonMaxEnterCount(cmd.dungeon.dungeonid);
        dungeonEnterCountNow = dungeonMan.GetDungeonTodayEnterCount(cmd.dungeon.dungeonid);
        int dungeonFightCountMax = dungeonMan.GetDungeonMaxFightCount(cmd.dungeon.dungeonid);

        limit.SetActiveEx(dungeonEnterCountMax > 0);
        costCash.SetActiveEx(dungeonEnterCountMax > 0);

        // The paid-entry state needs both conditions: no free entries left, and today's count
        // still below the fight maximum. Otherwise the cost widget is hidden whatever the first
        // two lines set.
        if (dungeonEnterCountMax - dungeonEnterCountNow <= 0 && dungeonEnterCountNow < dungeonFightCountMax)
        {
            costCashDescLabel.SetTextEx("X " + Bean<DungeonMan>.Instance.GetDungeonEnterCostCash(cmd.dungeon.dungeonid));
            limitLabel.SetTextEx(Locale.L("mainmenu.shop.dungeon.detail.limitwarning", dungeonEnterCountMax - dungeonEnterCountNow, dungeonEnterCountMax));
        }
        else
        {
            costCash.SetActiveEx(false);
            limitLabel.SetTextEx(Locale.L("mainmenu.shop.dungeon.detail.limitnormal", dungeonEnterCountMax - dungeonEnterCountNow, dungeonEnterCountMax));
        }
    }

    private void RefreshDungeonNameAndDesc(ConfDungeon confDungeon)
    {
        dungeonName.SetTextEx(Locale.L(confDungeon.name));
        // In block mode the name still shows, but the description is blanked.
        if (Bean<UserMan>.Instance.IsInBlockMode)
        {
            descLabel.SetTextEx(string.Empty);
            return;
        }
        descLabel.SetTextEx(Locale.L(confDungeon.description));
    }

    private void RefreshDungeonStartNeedItem(ConfDungeon confDungeon)
    {
        // A cost_item_id of 0 or less hides the item widget and writes a dash into its label.
        itemNeed.SetActiveEx(confDungeon.cost_item_id > 0);
        itemNeedLabel.SetTextEx(confDungeon.cost_item_id > 0 ? confDungeon.cost_item_count.ToString() : "-");
    }

    private void RefreshDungeonSpeedSp(ConfDungeon confDungeon)
    {
        // The stamina figure comes from DungeonMan.CalculateFinalSpCost, not straight from the
        // config, and is placed into the localized format string.
        staminaLabel.SetTextEx(string.Format(Locale.L("mainmenu.map.staminacost"), dungeonMan.CalculateFinalSpCost(confDungeon)));
    }

    private void RefreshDungeonBattleInfo(ConfDungeon confDungeon)
    {
        // Shows how many battle entries the dungeon config lists.
        battlesLabel.SetTextEx(confDungeon.battles.Length.ToString());
    }

    /// <summary>
    /// Sorts item ids into three groups. The special stone item ranks 2, equipment and equipment
    /// material rank 1, and everything else ranks 0. Higher ranks come first because the rank
    /// difference is negated. Within the stone group and the 0 group, items go by ascending id.
    /// Within the equipment group, higher color comes first and ties go by ascending id. Example: a
    /// stone with id 50 sorts ahead of equipment with id 10, and equipment of color 3 sorts ahead
    /// of equipment of color 2.
    /// </summary>
    private static int CompareFunc(int a, int b)
    {
        ConfItem itemA = Config.Get<ConfItem>(a, false);
        ConfItem itemB = Config.Get<ConfItem>(b, false);
        // If either id has no config entry, the comparison falls through and returns 0, so unknown
        // items count as equal to anything.
        if (itemA != null && itemB != null)
        {
            int seqA = 0;
            int seqB = 0;
            if (itemA.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP || itemA.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
            {
                seqA = 1;
            }
            else if (itemA.item_type == ConfItem.ItemType.ITEM_TYPE_SPECIAL && (itemA as ConfSpecialItem).special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_STONE)
            {
                seqA = 2;
            }
            else
            {
                seqA = 0;
            }

            if (itemB.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP || itemB.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
            {
                seqB = 1;
            }
            else if (itemB.item_type == ConfItem.ItemType.ITEM_TYPE_SPECIAL && (itemB as ConfSpecialItem).special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_STONE)
            {
                seqB = 2;
            }
            else
            {
                seqB = 0;
            }

            if (seqA != seqB)
            {
                return -(seqA - seqB);
            }
            else
            {
                // The ranks are equal when this point is reached, so seqB == 0 means that both
                // items are in the plain group.
                if (seqA == 2 || seqB == 0)
                {
                    return itemA.itemid - itemB.itemid;
                }
                else if (seqA == 1)
                {
                    // Equipment and equipment material store color on different config subclasses,
                    // so each item is cast according to its own item_type.
                    int colorA = (int)(itemA.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP ?
                                       ((ConfEquipItem)itemA).color : ((ConfEquipMaterialItem)itemA).color);
                    int colorB = (int)(itemB.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP ?
                                       ((ConfEquipItem)itemB).color : ((ConfEquipMaterialItem)itemB).color);

                    return colorA == colorB ?
                           itemA.itemid - itemB.itemid : colorB - colorA;
                }

            }
        }
        // Also reached when either config lookup returned null.
        return 0;
    }

    /// <summary>
    /// Fills the award slots in order: cards first, sorted by id, then items, sorted by
    /// CompareFunc, and then every remaining slot is emptied. Example: with 6 slots, 2 cards and 3
    /// items, slots 0 and 1 get cards, slots 2 to 4 get items and slot 5 is set empty. Awards
    /// beyond the slot count are not shown.
    /// </summary>
    private void RefreshDungeonPossibleAwards(ConfDungeon confDungeon)
    {
        List<int> cards = new List<int>();
        List<int> items = new List<int>();
        dungeonMan.CollectDungeonPossibleGainAward(confDungeon, ref cards, ref items);

        int uiCount = uiGainAwards.Count;
        int cardCount = cards.Count;
        int itemCount = items.Count;

        cards.Sort();
        items.Sort(CompareFunc);

        int i = 0;
        int j = 0;
        // Once this loop ends, i holds the first slot not given a card. The item loop continues
        // from that slot.
        for (; i < uiCount; ++i)
        {
            if (j < cardCount)
            {
                // Card is declared inside the loop, so each click and hover closure keeps its own
                // card and not the last one the loop reaches.
                ConfCard card = Config.Get<ConfCard>(cards[j], true);
                uiGainAwards[i].SetIcon(IconUtils.ToDisplayIconEx(card));
                UIEventUtils.ResetOnClick(uiGainAwards[i]);
                UIEventUtils.OnClick(uiGainAwards[i], () => { Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(card, 1), true, false, UIFollowTouchPosition.Direction.All); });

                UIEventUtils.ResetOnHoldHover(uiGainAwards[i]);
                // On release the hover handler passes null, which clears the tip.
                UIEventUtils.OnHoldHover(uiGainAwards[i], (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.CardIconTip(card, 1) : null, false, false, UIFollowTouchPosition.Direction.All); });
            }
            else
            {
                break;
            }
            ++j;
        }

        // Continues from the slot after the last card. k indexes the sorted item list on its own.
        int k = 0;
        for (; i < uiCount; ++i)
        {
            if (k < itemCount)
            {
                ConfItem item = Config.Get<ConfItem>(items[k], true);
                // An item id with no config entry gives a null icon, yet the tip handlers are
                // still attached to that slot.
                uiGainAwards[i].SetIcon(item != null ? IconUtils.ToDisplayIconEx(item, status: item.needShowOldFrame() ? DisplayIconStatus.ShowOldFrame : DisplayIconStatus.Normal) : null);
                UIEventUtils.ResetOnClick(uiGainAwards[i]);
                UIEventUtils.OnClick(uiGainAwards[i], () => { Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(item, 1), true, false, UIFollowTouchPosition.Direction.All); });

                UIEventUtils.ResetOnHoldHover(uiGainAwards[i]);
                UIEventUtils.OnHoldHover(uiGainAwards[i], (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.ItemIconTip(item, 1) : null, false, false, UIFollowTouchPosition.Direction.All); });
            }
            else
            {
                break;
            }
            ++k;
        }

        for (; i < uiCount; ++i)
        {
            uiGainAwards[i].SetEmpty();
        }
        // Status 0 means no awards, 1 means up to five and 2 means more than five. Example: 3
        // cards and 4 items make 7, which gives status 2. The count covers all awards, not only
        // the ones that fit in the slots.
        contentStatus.CurrentStatus = cardCount + itemCount <= 0 ? 0 : (cardCount + itemCount <= 5 ? 1 : 2);
    }

    private void RefreshExtraBonus(ConfDungeon confDungeon)
    {
        // The bonus shows only when the activity flag for this dungeon is
        // MAP_REGION_FLAG_ACTIVITY_SHOW.
        extraBonus.SetActiveEx(Bean<ActivityMan>.Instance.GetDungeonUIFlag(confDungeon.id) == MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW);
        // Reads activeSelf just after setting it, so the description is fetched only when the
        // section is visible.
        extraBonusLabel.SetTextEx(extraBonus.activeSelf ? Bean<ActivityMan>.Instance.GetDungeonActivityAwardDesc(confDungeon.id) : string.Empty);

    }

    /// <summary>
    /// The icon source is chosen by priority: a card first, then an item, and otherwise the plain
    /// icon. Name and count are always written from the award, so FormatFirstClearAward must return
    /// an award with a non-null name.
    /// </summary>
    private void RefreshClearBonus(ConfDungeon confDungeon)
    {
        firstClearAward = dungeonMan.FormatFirstClearAward(confDungeon);
        if (firstClearAward.card != null)
        {
            uiClearBonusIcon.SetIcon(IconUtils.ToDisplayIconEx(firstClearAward.card));
        }
        else if (firstClearAward.item != null)
        {
            uiClearBonusIcon.SetIcon(IconUtils.ToDisplayIconEx(firstClearAward.item, status: firstClearAward.item.NeedShowOldFrame ? DisplayIconStatus.ShowOldFrame : DisplayIconStatus.Normal));
        }
        else
        {
            uiClearBonusIcon.SetIcon(IconUtils.ToDisplayIconEx(firstClearAward.icon));
        }

        clearBonusLabel.SetTextEx(firstClearAward.name.ToString());
        clearBonusInfoLabel.SetTextEx(firstClearAward.num.ToString());
    }

    private void RefreshClearStarsVisible(ConfDungeon confDungeon)
    {
        // A locked dungeon hides every star and the bonus-got flag, whatever star progress is
        // recorded.
        if (IsDungeonLocked(confDungeon.id))
        {
            clearBonusGotFlag.SetActiveEx(false);
            foreach (UISprite dungeonClearStar in dungeonClearStars)
            {
                dungeonClearStar.SetActiveEx(false);
            }
        }
        else
        {
            // Star indices 0 to 2 are read directly, so dungeonClearStars must hold at least three
            // sprites. The bonus-got flag shows only when all three stars are earned.
            bool gotStarOne = dungeonMan.HasGotStar(confDungeon.id, 0);
            bool gotStarTwo = dungeonMan.HasGotStar(confDungeon.id, 1);
            bool gotStarThree = dungeonMan.HasGotStar(confDungeon.id, 2);
            dungeonClearStars[0].SetActiveEx(gotStarOne);
            dungeonClearStars[1].SetActiveEx(gotStarTwo);
            dungeonClearStars[2].SetActiveEx(gotStarThree);
            clearBonusGotFlag.SetActiveEx(gotStarOne && gotStarTwo && gotStarThree);
        }
    }

    //0为我战斗了，1为一等级的描述，2为二等级的描述
    private void RefreshClearStarsDesc(ConfDungeon confDungeon)
    {
        starDescribeLabels[0].SetTextEx(Locale.L("mainmenu.map.star.describe.one"));
        starDescribeLabels[1].SetTextEx(string.Empty);
        starDescribeLabels[2].SetTextEx(string.Empty);
        if (confDungeon.stars.Length == 2)
        {
            for (int i = 0; i < confDungeon.stars.Length; i++)
            {
                ConfDungeonStarRequirement starRequirement = Config.Get<ConfDungeonStarRequirement>(confDungeon.stars[i], true);
                if (starRequirement != null)
                    starDescribeLabels[i + 1].SetTextEx(Locale.L(starRequirement.tip));
            }
        }
    }

    /// <summary>
    /// The wipe-out button shows only for a world region whose dungeon is fully cleared. A null
    /// region hides it.
    /// </summary>
    private void RefreshWipeOutButtonVisible(ConfDungeon confDungeon, MapRegion region)
    {
        bool isWorld = region != null && region.IsWorld;
        bool visible = isWorld && dungeonMan.IsFullCleared(confDungeon.id);
        btnWipeOut.SetActiveEx(visible);
    }

    /// <summary>
    /// Locked here simply means that DungeonMan reports the dungeon as not accessible.
    /// </summary>
    private bool IsDungeonLocked(int dungeonId)
    {
        return !dungeonMan.IsAccessible(dungeonId);
    }
    #endregion


    #region 扫荡
    /// <summary>
    /// Follows the same CanStart branching as OnClickBattle. On success, a positive daily entry
    /// cost first asks for confirmation, and the wipe-out is submitted only if the player answers
    /// yes. The level failure passes the required enter level into the message.
    /// </summary>
    private void OnClickWipeOut()
    {
        Bean<UITipMan>.Instance.HideIconTip();
        if (cmd.dungeon == null)
        {
            return;
        }
        Result canStart = Bean<DungeonMan>.Instance.CanStart(cmd.dungeon.Dungeon);
        if (canStart == Result.Success)
        {
            int cost = dungeonMan.GetDungeonEnterCostCash(cmd.dungeon.dungeonid);
            if (cost > 0)
            {
                Bean<UiDialogMan>.Instance.
                    ShowDialogYesNo(Locale.L("mainmenu.shop.dungeon.daily.count", cost)).OnFinish((o) =>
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
        else if (canStart == Result.NotEnoughSp)
        {
            Co.Start(TryRecoveryStaminaRoutine());
        }
        else if (canStart == Result.DungeonNeedHigherLevel)
        {
            Bean<GameMan>.Instance.ShowMessageFail(canStart, cmd.dungeon.Dungeon.enter_level.ToString());
        }
        else
        {
            Bean<GameMan>.Instance.ShowMessageFail(canStart);
        }
    }

    /// <summary>
    /// Sends the wipe-out request and waits for it. The routine stops if the request was not
    /// accepted or no dungeon data came back. It refreshes the limits only if the panel still holds
    /// a command, because Hide may have run during the wait. After that it shows the result dialog,
    /// and then the level-up dialog if one happened. The role and card change broadcasts come last.
    /// </summary>
    private IEnumerator SubmitDungeonWipeOut()
    {
        if (isStarted)
        {
            DataDungeon dataDungeon = null;
            // The tracker is created before the request and stopped after the result dialog, so
            // any level gained from the wipe-out falls between those two points.
            LevelUpTracker lvlUp = new LevelUpTracker();
            WaitResult<CommitResult> commitResult = dungeonMan.CommitDungeonWipeOut(cmd.dungeon.dungeonid, cmd.dungeon.regionid, x => dataDungeon = x);
            yield return commitResult.Wait();

            if (!commitResult.Result.IsAccpeted || dataDungeon == null)
                yield break;

            if (cmd != null)
                RefreshDungeonEnterLimit();
            yield return Bean<SceneMainMenu>.Instance.ShowDialogWipeOutResult(dataDungeon).Wait();

            //结算. 
            lvlUp.StopTrack();
            if (lvlUp.IsLevelUp)
            {
                yield return Bean<SceneMainMenu>.Instance.ShowDialogLevelUp(lvlUp).Wait();
            }
            Bean<RoleMan>.Instance.BroadCastChangeEvent();
            Bean<CardMan>.Instance.BroadCastChangeEvent();
        }
        else
        {
            yield return null;
        }
    }

    #endregion


    #region 战斗
    /// <summary>
    /// On success the route depends on config. A team replacement that fills any slot other than
    /// the partner leader starts the dungeon directly. If friends are disabled, or recommendation
    /// data is already present, the team screen opens. Otherwise recommendations are fetched first,
    /// and the team screen opens only if that fetch succeeds. Each route clears the stack and then
    /// closes this panel.
    /// </summary>
    public void OnClickBattle()
    {
        Bean<UITipMan>.Instance.HideIconTip();
        if (cmd.dungeon == null)
        {
            return;
        }
        Result canStart = Bean<DungeonMan>.Instance.CanStart(cmd.dungeon.Dungeon);
        if (canStart == Result.Success)
        {
            ConfTeamMemberReplace confTeamMemberReplace = null;
            if ((confTeamMemberReplace = Config.Get<ConfTeamMemberReplace>(cmd.dungeon.Dungeon.team_member_replace, false)) != null &&
                confTeamMemberReplace.replace.Any(member => member.team_index != DataFightTeam.PartnerLeaderIndex)) //检查其他位置不是助战列表（因为助战的数据有可能已经过期了）
            {
                Bean<SceneMainMenu>.Instance.BeginDungeon(cmd.dungeon);
                if (stack != null) stack.ClearImmediate(false);
                OnCancelClick();
            }
            else if (cmd.dungeon.Dungeon.disable_friend || Bean<FriendMan>.Instance.HasFightRecommandData())
            {
                Bean<SceneMainMenu>.Instance.NavigatorAdvanceBattleTeam(cmd.dungeon);
                if (stack != null) stack.ClearImmediate(false);
                OnCancelClick();
            }
            else
            {
                // The stack is cleared and the panel closed inside the callback even when the
                // fetch fails, so a failed fetch still closes the panel without opening the team
                // screen.
                Co.Start(Bean<FriendMan>.Instance.CommitGetFriendRecommend(success =>
                {
                    if (success) Bean<SceneMainMenu>.Instance.NavigatorAdvanceBattleTeam(cmd.dungeon);
                    if (stack != null) stack.ClearImmediate(false);
                    OnCancelClick();
                }));
            }
        }
        else if (canStart == Result.NotEnoughSp)
        {
            Co.Start(TryRecoveryStaminaRoutine());
        }
        else if (canStart == Result.DungeonNeedHigherLevel)
        {
            Bean<GameMan>.Instance.ShowMessageFail(canStart, cmd.dungeon.Dungeon.enter_level.ToString());
        }
        else
        {
            Bean<GameMan>.Instance.ShowMessageFail(canStart);
        }
    }

    /// <summary>
    /// If the player holds any spirit items, they are offered a trip to the bag. Otherwise the
    /// routine checks today's purchases against the VIP daily limit. Price and amount both depend
    /// on how many purchases have been made today. A confirmed purchase is committed only if
    /// CanBuySp succeeds. Of the failures, only NotEnoughCash gets a follow-up prompt, and the
    /// others end the routine silently.
    /// </summary>
    private IEnumerator TryRecoveryStaminaRoutine()
    {
        GameData data = Bean<GameData>.Instance;
        ConfVip confNowVip = data.net.vip.CurrentVip;

        if (data.net.items.Count(ConfSpecialItem.Type.SPECIAL_ITEM_SPIRIT) > 0)
        {
            WaitResult<bool> waitGotoBag = Bean<UiDialogMan>.Instance.ShowDialogYesNo(Locale.L("mainmenu.map.spnotenough.gotobag"));
            yield return waitGotoBag.Wait();
            if (waitGotoBag.Result)
            {
                if (stack != null) stack.ClearImmediate(false);
                Bean<SceneMainMenu>.Instance.TryNavigatorResetItemBag();
            }
        }
        else
        {
            int todayBuySpiritCount = data.net.vip.today_buy_spirit_count;
            int todayBuySpiritMaxCount = confNowVip.buy_spirit_count;

            // Once the daily count reaches the VIP limit, a float message is shown and nothing is
            // offered.
            if (todayBuySpiritCount >= todayBuySpiritMaxCount)
            {
                Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.shop.buystamina.descwarning"));
                yield break;
            }

            int spirit = Config.shopconst.GetBuySpiritCount(todayBuySpiritCount);
            int cash = Config.shopconst.GetBuySpiritCash(todayBuySpiritCount);

            WaitResult<bool> resultToBySp = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L("mainmenu.shop.buystamina.prompt", cash.ToString(), spirit.ToString()));
            yield return resultToBySp.Wait();
            if (resultToBySp.Result)
            {
                Result resultCanBuySP = Bean<RoleMan>.Instance.CanBuySp(cash);
                if (resultCanBuySP != Result.Success)
                {
                    switch (resultCanBuySP)
                    {
                        case Result.NotEnoughCash:
                            yield return PromptBuyCashOrNotRoutine();
                            break;
                    }
                }
                else
                {
                    yield return Bean<RoleMan>.Instance.CommitBuySp(cash).Wait();
                }
            }
        }
    }

    /// <summary>
    /// Asks whether to get more cash, and goes to the cash shop if the player answers yes.
    /// </summary>
    private static IEnumerator PromptBuyCashOrNotRoutine()
    {
        WaitResult<bool> resultBuyCashOrNot = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L("mainmenu.shop.alert.notenoughcoins"));
        yield return resultBuyCashOrNot.Wait();
        if (resultBuyCashOrNot.Result)
        {
            BuyCash();
        }
    }

    /// <summary>
    /// Opens the cash shop only when the SDK reports it as enabled. Otherwise a shop-unavailable
    /// message is shown.
    /// </summary>
    public static void BuyCash()
    {
        if (Dravonix.Bean<SDKMan>.Instance.IsShopCashEnabled)
        {
            Bean<SceneMainMenu>.Instance.NavigatorAdvance(new CmdShopCash());
        }
        else
        {
            Bean<UiDialogMan>.Instance.ShowMessage(Locale.L("mainmenu.shop.unavailable"));
        }
    }
    #endregion

    /// <summary>
    /// The tip source follows the same priority as RefreshClearBonus: card, then item, then a plain
    /// count when num is positive. With no award, or when none of these apply, nothing is shown.
    /// ForClick separates a click from a hover when the tip is shown.
    /// </summary>
    private void SetTipVisible(bool isVisible, bool forClick = false)
    {
        if (isVisible)
        {
            if (firstClearAward != null)
            {
                if (firstClearAward.card != null)
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(firstClearAward.card), forClick, false, UIFollowTouchPosition.Direction.All);
                }
                else if (firstClearAward.item != null)
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(firstClearAward.item), forClick, false, UIFollowTouchPosition.Direction.All);
                }
                else if (firstClearAward.num > 0)
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(firstClearAward.num), forClick, false, UIFollowTouchPosition.Direction.All);
                }
            }
        }
        else
        {
            Bean<UITipMan>.Instance.HideIconTip();
        }
    }

    /// <summary>
    /// The command passed to Show. Cmd.dungeon is read by every refresh method and by both click
    /// handlers.
    /// </summary>
    public class Cmd
    {
        //要显示详情的副本
        public MapDungeon dungeon;

        /// <summary>
        /// The constructor stores the dungeon as given, and nothing here checks it for null.
        /// </summary>
        public Cmd(MapDungeon dungeon)
        {
            this.dungeon = dungeon;
        }
    }

}
