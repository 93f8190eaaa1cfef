/*
 * Drives the card-draw screen. It shows the balance and draw cost for the current lottery type,
 * commits single or ten-card draws to LotteryMan, plays the scene and card-reveal animations, and
 * offers a repeat draw. Show sets the command and starts a coroutine that loads the lottery scene.
 * A roll click starts RollRoutine, which commits the draw, animates the result, then waits on a
 * WaitResult that the repeat and OK buttons finish. A repeat choice sets needRollAgain, and Update
 * turns that flag into a new draw on the next frame, while the rolling flag, rollBreaker and
 * lastRollIsTen are shared by the click handlers, coroutines and refresh methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

/// <summary>
/// 抽卡界面
/// </summary>
public class GUILottery : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    #region 界面参数
    /// <summary>
    /// Must carry a GUILotteryScene; Start reads it, and OnEnable and OnDisable turn this object on
    /// and off with the screen.
    /// </summary>
    [HasComponent(typeof(GUILotteryScene))]
    public GameObject sceneViewRoot;

    /// <summary>
    /// Must carry a GUILotteryCardList, which Start fetches and which plays the card-reveal
    /// animations and is reset between draws.
    /// </summary>
    [HasComponent(typeof(GUILotteryCardList))]
    public GameObject lotteryCardList;

    /// <summary>
    /// Area with the single and ten-draw buttons; it is hidden while a draw animates and shown
    /// again by RollOverPlayStandAnimation unless a repeat draw follows.
    /// </summary>
    public GameObject bottomArea;
    public Collider btnRollOnce;
    public UILabel txtRollOnceCost;
    public UISprite iconRollOnceCost;
    public UILabel txtFreeRollOnceTime;
    public UILabel txtVipCashRollTip;

    public Collider btnRollTen;
    public UILabel txtRollTenCost;
    public UISprite iconRollTenCost;
    public UILabel extraCashTipLabel;

    /// <summary>
    /// Area shown after a draw's cards are revealed; it holds the repeat button and the OK button,
    /// and both finish waitForRollAgain.
    /// </summary>
    public GameObject upArea;
    public Collider btnRollAgain;
    public UILabel txtRollAgain;
    public UILabel txtRollAgainCost;  
    public UISprite iconRollAgainCost;
    public Collider btnOk;

    public Collider btnReturn;

    /// <summary>
    /// Balance panels filled by RefreshRoleStatusInfoLabel; which of the two is shown depends on
    /// the lottery type and the VIP level.
    /// </summary>
    public GameObject infoArea1;
    public UILabel txtInfo1;
    public UISprite iconInfo1;
    public GameObject infoArea2;
    public UILabel txtInfo2;
    public UISprite iconInfo2;

    /// <summary>
    /// Panel for lottery weight activities; activityStatus picks a layout from the activity count,
    /// and each entry of iconActivities shows one activity's icon.
    /// </summary>
    public GameObject activity;
    public UIStatus activityStatus;
    public GameObject[] iconActivities;
    /// <summary>
    /// Hover and click targets for the activity icons; entry i shows the tip for activities[i].
    /// </summary>
    public Collider[] buttonIcons;
    #endregion

    /// <summary>
    /// Stack command that opens this screen; lotteryType selects the pool, the costs and the
    /// balances shown by every refresh method below.
    /// </summary>
    public class Cmd : IUIElemCmd
    {
        public LotteryType lotteryType;

        public void PushToStack()
        {}

        public void PopFromStack()
        {}

        public void OnActive()
        {
            // The main menu top and bottom bars are hidden while this screen is the active element
            // and are restored in OnInactive.
            Bean<SceneMainMenu>.Instance.HideTopAndBottom();
        }

        public void OnInactive()
        {
            Bean<SceneMainMenu>.Instance.ShowTopAndBottom();
        }

		public bool SaveBeforePopFromStack()
		{
            ///用于界面互切入栈
            return true;
		}
    }

    #region 成员变量
    private GUILotteryScene lotteryScene;
    private GUILotteryCardList uiCardList;

    /// <summary>
    /// Set by Show; most methods read cmd.lotteryType, so they only work after Show has run.
    /// </summary>
    private Cmd cmd = null;

    private GameData data;
    private LotteryMan lotteryMan;
    private ActivityMan activityMan;

    /// <summary>
    /// Breaker of the coroutine last started by Show or by a roll click; it is broken before a new
    /// draw starts and in Hide.
    /// </summary>
    private Co.Breaker rollBreaker = null;
    /// <summary>
    /// Filled by the CommitLottery callback; if it is still null after the wait, no result arrived.
    /// </summary>
    private TaskCardLottery.Result resultCommitLottery;
    /// <summary>
    /// Created after each reveal and finished by OnClickRollAgain with true for a repeat draw or
    /// false for OK.
    /// </summary>
    private WaitResult<bool> waitForRollAgain = null;

    /// <summary>
    /// Lottery weight activities for the current type, fetched in RefreshBottomBtnCostLabel and
    /// read by the tip handlers and by the enter animation.
    /// </summary>
    private List<ConfActivityLotteryWeight> activities;
    private GUICardIcon[] uiIconActivities;

    private bool started = false;
    /// <summary>
    /// True from the start of a draw until the player declines a repeat or no result arrives; it
    /// blocks new roll clicks and is what OnEscape reports.
    /// </summary>
    private bool rolling = false;
    /// <summary>
    /// Set when the player asks for a repeat; Update consumes it on the next frame.
    /// </summary>
    private bool needRollAgain = false;
    /// <summary>
    /// Kind of the last started draw; it decides which draw a repeat starts and which repeat cost
    /// is shown.
    /// </summary>
    private bool lastRollIsTen = false;
    /// <summary>
    /// Set by RefreshFreeLotteryTimeLabel while a free cash draw is available; it lets a single
    /// draw start, and keeps its button clickable, even when CanRoll fails.
    /// </summary>
    private bool freeRoll = false;
    #endregion

    #region 成员函数
    /// <summary>
    /// Events are registered for the object's whole lifetime rather than per Show, and they are
    /// removed in OnDestroy.
    /// </summary>
    private void Awake()
    {
        RegisterEvents();
    }

    private void OnDestroy()
    {
        UnregisterEvents();
    }

    private void RegisterEvents()
    {
        // Role status and item pack changes both go to OnRoleStatusChange, which refreshes the
        // balances and the bottom button states.
        Bean<RoleMan>.Instance.OnRoleStatusChange += OnRoleStatusChange;
        Bean<ItemMan>.Instance.OnItemPackChanged += OnRoleStatusChange;
    }

    private void UnregisterEvents()
    {
        Bean<RoleMan>.Instance.OnRoleStatusChange -= OnRoleStatusChange;
        Bean<ItemMan>.Instance.OnItemPackChanged -= OnRoleStatusChange;
    }

    /// <summary>
    /// While the screen is enabled, the main menu background is hidden and the 3D lottery scene is
    /// shown; OnDisable reverses both.
    /// </summary>
    protected void OnEnable()
    {
        Bean<SceneMainMenu>.Instance.SetBackgroundVisible(false);
        if (sceneViewRoot != null)
        {
            sceneViewRoot.SetActive(true);
        }
    }

    protected void OnDisable()
    {
        Bean<SceneMainMenu>.Instance.SetBackgroundVisible(true);
        if (sceneViewRoot != null)
        {
            sceneViewRoot.SetActive(false);
        }
    }

    private void Start()
    {
        // Show calls Start directly because it can run before Unity does; the flag keeps the
        // second call from repeating setup.
        if (started) { return; }
        started = true;

        data = Bean<GameData>.Instance;
        lotteryMan = Bean<LotteryMan>.Instance;
        activityMan = Bean<ActivityMan>.Instance;

        lotteryScene = sceneViewRoot.GetComponentEx<GUILotteryScene>();
        uiCardList = lotteryCardList.GetComponentEx<GUILotteryCardList>();
        // Fetches one GUICardIcon per object in iconActivities, keeping the same order.
        uiIconActivities = iconActivities.GetComponentEx<GUICardIcon>();

        InitEvents();
    }

    /// <summary>
    /// 用于初始化所有需要手动添加代码设置委托的事件
    /// </summary>
    private void InitEvents()
    {
        // Click handlers on these colliders are reset before the new ones are attached below.
        btnReturn.ResetOnClick();
        btnRollOnce.ResetOnClick();
        btnRollTen.ResetOnClick();
        btnRollAgain.ResetOnClick();
        btnOk.ResetOnClick();

        foreach (Collider go in buttonIcons)
        {
            go.ResetOnHoldHover();
        }

        btnReturn.OnClick(() =>
        {
            // Tells the tutorial that the back step was reached, then navigates back.
            Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.LotteryBack);
            Bean<SceneMainMenu>.Instance.NavigatorReturn(null);
        });

        btnRollOnce.OnClick(() =>
        {
            OnClickRollOnce();
        });
        btnRollTen.OnClick(() =>
        {
            OnClickRollTen();
        });
        btnRollAgain.OnClick(() =>
        {
            // Repeat and OK both finish the wait in RollRoutine, with true and false respectively.
            OnClickRollAgain(true);
        });
        btnOk.OnClick(() =>
        {
            OnClickRollAgain(false);
        });

        for (int index = 0; index < buttonIcons.Length; ++index)
        {
            // Copies the loop index so each lambda keeps its own value; capturing index directly
            // would give every lambda the final value, buttonIcons.Length.
            int ri = index;
            if (buttonIcons[index] != null)
            {
                // The hold callback's flag is passed through as the visibility, and a click shows
                // the same tip in click mode.
                buttonIcons[index].gameObject.OnHoldTip((o) => SetTipVisible(o, ri));
                buttonIcons[index].gameObject.OnClick(() => SetTipVisible(true, ri, true));
            }
        }
    }

    /// <summary>
    /// Show this instance.
    /// 
    /// 拆解UGUIMainMenu 代码
    /// </summary>
    public void Show(object command, UIStack stack, object lastResult)
    {
        // Runs setup first in case Unity has not called Start yet.
        Start();

        cmd = command as Cmd;
        
        // Clears draw state left over from an earlier visit, since Hide can break a draw midway.
        rolling = false;
        needRollAgain = false;
        freeRoll = false;

        uiCardList.Init();
        uiCardList.Reset();
        SetUpRollButtonShow(false);

        gameObject.SetActive(true);

        // Fills the cost labels and also the activities list that LoadSceneAndPlayEnterAnimation
        // reads, so it must run before that coroutine starts.
        RefreshBottomBtnCostLabel();
        // Fills the balances and sets rolling to false, enabling the bottom buttons as CanRoll
        // allows.
        OnRoleStatusChange();

        // The enter coroutine takes rollBreaker, so a roll click breaks it before starting its own
        // draw.
        Co.Start(LoadSceneAndPlayEnterAnimation(), out rollBreaker);

        // Registers with the escape manager, which will ask OnEscape.
        Singleton<UIEscapeMan>.Instance.Push(this);
    }

    /// <summary>
    /// Loads the scene and play enter animation.
    /// </summary>
    private IEnumerator LoadSceneAndPlayEnterAnimation()
    {
        SetBottomRollButtonShow(true);
        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.LotteryReady);

        yield return lotteryScene.LoadLotteryScene(cmd.lotteryType);
        yield return PlayEnterAnimation();

        // Only the first activity is passed to the VIP card scene, and only when at least one
        // exists.
        if (activities != null && activities.Count > 0)
        {
            yield return lotteryScene.ShowVip3DCardScene(cmd.lotteryType, activities[0]);
        }
    }

    /// <summary>
    /// Hide this instance.
    /// 
    /// 拆解UGUIMainMenu 代码
    /// </summary>
    public void Hide()
    {
        // Stops whichever of the enter or draw coroutines is running; the scene roll animations
        // started with a null breaker are not tied to it.
        if (rollBreaker != null)
        {
            rollBreaker.Break();
        }
        Bean<CardMan>.Instance.BroadCastChangeEvent();//返回的时候需要刷新卡牌状态
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Play animaton of the specified anim.
    /// 
    /// 拆解UGUIMainMenu 代码
    /// </summary>
    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        // No animation is played here; the routine ignores anim and only yields one frame.
        yield return null;
    }

    /// <summary>
    /// Gets the command types.
    /// </summary>
    /// <returns>The command types.</returns>
	public ICollection<System.Type> GetCommandTypes()
	{
		// Cmd is the only accepted command type.
		return new Type[]{ typeof(Cmd) };
	}

    public object Command
    {
        get { return cmd; }
    }

    /// <summary>
    /// Each frame, this starts a requested repeat draw and, for the cash pool, updates the free
    /// draw countdown and freeRoll.
    /// </summary>
    private void Update()
    {
        CheckAndSimulateRollAgain();
        TryRefreshFreeCashLotteryTimeLabel();
    }

    private void CheckAndSimulateRollAgain()
    {
        if (needRollAgain)
        {
            needRollAgain = false;
            // Repeats the same kind of draw as the last one, passing true so that the rolling
            // flag, still set from the previous draw, does not block it.
            if (lastRollIsTen)
            {
                OnClickRollTen(true);
            }
            else
            {
                OnClickRollOnce(true);
            }
        }
    }

    private void TryRefreshFreeCashLotteryTimeLabel()
    {
        if (cmd != null && cmd.lotteryType == LotteryType.LotteryType_Cash)
        {
            RefreshFreeLotteryTimeLabel();
        }
    }

    /// <summary>
    /// Raises the escape event.
    /// </summary>
	public bool OnEscape()
	{
        // Reports the rolling flag: true during a draw, false otherwise.
        return rolling ? true : false;
	}

    private void OnRoleStatusChange()
    {
        RefreshRoleStatusInfoLabel();
        SetBottomRollingAndRefreshBtnEnabled(rolling);
    }

    /// <summary>
    /// Starts a single draw when no draw is running or when called for a repeat; it needs CanRoll
    /// success or a free draw, and it returns whether a draw started.
    /// </summary>
    public bool OnClickRollOnce(bool rollingAagin = false)
    {
        if (rollingAagin || !rolling)
        {
            if (IsRollOnceEnabled || freeRoll)
            {
                // Breaks the enter coroutine or the previous draw routine, which during a repeat
                // may still be running its stand animation.
                if (rollBreaker != null)
                {
                    rollBreaker.Break();
                }

                lastRollIsTen = false;
                Co.Start(RollRoutine(false), out rollBreaker);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same as OnClickRollOnce for ten draws, but without the free draw path.
    /// </summary>
    public bool OnClickRollTen(bool rollingAagin = false)
    {
        if (rollingAagin || !rolling)
        {
            if (IsRollTenEnabled)
            {
                if (rollBreaker != null)
                {
                    rollBreaker.Break();
                }

                lastRollIsTen = true;
                Co.Start(RollRoutine(true), out rollBreaker);

                return true;
            }
        }

        return false;
    }

    private bool IsRollOnceEnabled
    {
        // Only Result.Success counts; any other result disables the draw.
        get { return lotteryMan.CanRoll(cmd.lotteryType, false) == Result.Success; }
    }

    private bool IsRollTenEnabled
    {
        get { return lotteryMan.CanRoll(cmd.lotteryType, true) == Result.Success; }
    }

    public void OnClickRollAgain(bool rollAgain)
    {
        // Before the first reveal finishes, the field is null and clicks do nothing.
        if (waitForRollAgain != null)
        {
            waitForRollAgain.SetFinish(rollAgain);
        }
    }

    /// <summary>
    /// Rolls the routine.
    /// </summary>
    /// <returns>The routine.</returns>
    /// <param name="isTenRoll">If set to <c>true</c> is ten roll.</param>
    private IEnumerator RollRoutine(bool isTenRoll)
    {
        // Sets rolling and disables both bottom buttons for the whole draw.
        SetBottomRollingAndRefreshBtnEnabled(true);

        bool isFriendLottery = (cmd.lotteryType == LotteryType.LotteryType_FriendShip);
        // Only the friendship pool shows the scene background during a draw.
        lotteryScene.SetSceneBgShow(isFriendLottery);

        resultCommitLottery = null;
        // The callback stores the result, and wait.Wait() resumes this routine once the commit
        // completes.
        WaitResult<CommitResult> wait = lotteryMan.CommitLottery(cmd.lotteryType, isTenRoll, (r) =>
        {
            resultCommitLottery = r;
        });
                
        yield return wait.Wait();

        // When no result arrives, the routine ends with `rolling` reset and the bottom area
        // shown again, since a repeat draw starts with it hidden.
        if (resultCommitLottery == null)
        {
            SetBottomRollButtonShow(true);
            SetBottomRollingAndRefreshBtnEnabled(false);
            yield break;
        }

        // Balances change after a draw; only a single draw also refreshes the bottom cost labels,
        // the free draw text and the activity panel.
        RefreshRoleStatusInfoLabel();
        if (!isTenRoll)
        {
            RefreshBottomBtnCostLabel();
        }
        Bean<CardMan>.Instance.BroadCastChangeEvent();//Vip卡池抽用道具情况下的结算卡片状态刷新问题

        lotteryScene.SetVip3DCardSceneShow(false);

        SetBottomRollButtonShow(false);

        if (isTenRoll)
        {
            // The scene animation runs on its own with no breaker while this routine waits a fixed
            // time before the reveal: 2.8 s for the friendship pool, 1.4 s otherwise.
            Co.Start(lotteryScene.PlayRollTenAnimation(), (Co.Breaker)null);
            //抽卡动画播放前半段

            yield return new WaitForSeconds(isFriendLottery ? 2.8f : 1.4f);

            // The ten-card reveal also receives the lottery type; the single reveal does not.
            yield return uiCardList.PlayTenRollShowAnimation(resultCommitLottery.cards, resultCommitLottery.items, cmd.lotteryType);
        }
        else
        {
            Co.Start(lotteryScene.PlayRollOneAnimation(), (Co.Breaker)null);
            //抽卡动画播放前半段

            yield return new WaitForSeconds(isFriendLottery ? 2.8f : 1.4f);

            yield return uiCardList.PlayOneRollShowAnimation(resultCommitLottery.cards, resultCommitLottery.items);
        }

        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.LotteryFinished);

        // A fresh wait is created before the up area appears, so its buttons finish this draw's
        // wait.
        waitForRollAgain = new WaitResult<bool>();

        // Shows the repeat cost for the kind of draw just made and enables the repeat button only
        // if that draw can be made again.
        RefreshUpBtnCostLabel();
        RefreshUpBtnEnabled();
        SetUpRollButtonShow(true);
        yield return waitForRollAgain.Wait();

        lotteryScene.SetSceneBgShow(false);

        uiCardList.Reset();

        SetUpRollButtonShow(false);

        // On a repeat, rolling stays true and the bottom area stays hidden; Update starts the next
        // draw on the following frame.
        if (waitForRollAgain.Result)
        {
            needRollAgain = true;
        }
        else
        {
            needRollAgain = false;
            SetBottomRollingAndRefreshBtnEnabled(false);
            // The VIP 3D card scene, hidden at the start of the draw, comes back only for the VIP
            // pool.
            lotteryScene.SetVip3DCardSceneShow(cmd.lotteryType == LotteryType.LotteryType_VIP);
        }
        
        yield return RollOverPlayStandAnimation(waitForRollAgain.Result);
    }

    private IEnumerator PlayEnterAnimation()
    {
        yield return lotteryScene.PlayEnterAnimation();
    }

    private IEnumerator RollOverPlayStandAnimation(bool rollingAagin = false)
    {
        // The bottom buttons return only when no repeat follows.
        SetBottomRollButtonShow(!rollingAagin);

        yield return lotteryScene.PlayStandAnimation();
    }

    private void SetTipVisible(bool isVisible, int index, bool forClick = false)   
    {
        // Out-of-range indices and a release hide the tip by passing null.
        if (isVisible && index >= 0 && index < activities.Count)
        {
            Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.LotteryWeightTip(activities[index]), forClick, false, UIFollowTouchPosition.Direction.Right);
        }
        else
        {
            Bean<UITipMan>.Instance.ShowIconTip(null, false, false, UIFollowTouchPosition.Direction.All);
        }
    }

    private void SetUpRollButtonShow(bool needShow)
    {
        upArea.SetActiveEx(needShow);
    }

    private void SetBottomRollButtonShow(bool needShow)
    {
        bottomArea.SetActiveEx(needShow);
        btnReturn.SetActiveEx(needShow);
        // Hiding the bottom area also sends the LotteryBack tutorial checkpoint.
        if (!needShow)
        {
            Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.LotteryBack);
        }
    }

    private void SetBottomRollingAndRefreshBtnEnabled(bool isRolling)
    {
        // Button states follow the rolling flag. Example: if isRolling is false and CanRoll
        // succeeds only for a single draw, the once button is enabled while the ten button is
        // disabled and darkened.
        rolling = isRolling;
        RefreshBottomBtnRollOnceEnabled(!isRolling && IsRollOnceEnabled);
        RefreshBottomSetBtnRollTenEnabled(!isRolling && IsRollTenEnabled);
    }

    private void RefreshUpBtnEnabled()
    {
        // The repeat button uses the same CanRoll check as the kind of the last draw.
        RefreshUpBtnRollAgainEnabled(lastRollIsTen ? IsRollTenEnabled : IsRollOnceEnabled);
    }

    private void RefreshBottomBtnRollOnceEnabled(bool enabled)
    {
        // With a free draw, the single button stays clickable whatever enabled says, though its
        // cost text and icon still darken when enabled is false.
        if (!freeRoll)
        {
            btnRollOnce.SetButtonEnabledEx(enabled);
        }
        else
        {
            btnRollOnce.SetButtonEnabledEx(true, false);
        }
        txtRollOnceCost.SetDarkenEx(!enabled);
        iconRollOnceCost.SetDarkenEx(!enabled);
    }

    private void RefreshBottomSetBtnRollTenEnabled(bool enabled)
    {
        btnRollTen.SetButtonEnabledEx(enabled);
        txtRollTenCost.SetDarkenEx(!enabled);
        iconRollTenCost.SetDarkenEx(!enabled);
    }

    private void RefreshUpBtnRollAgainEnabled(bool enabled)
    {
        btnRollAgain.SetButtonEnabledEx(enabled);
        txtRollAgainCost.SetDarkenEx(!enabled);
        iconRollAgainCost.SetDarkenEx(!enabled);
    }

    private void RefreshRoleStatusInfoLabel()
    {
        // Both areas are hidden first, so with no role nothing is shown.
        infoArea1.SetActiveEx(false);
        infoArea2.SetActiveEx(false);

        if (Bean<UserMan>.Instance.HasRole())
        {
            if (cmd.lotteryType == LotteryType.LotteryType_Cash)
            {
                // Always true in this branch; the extra cash tip is turned off in the friendship
                // branch and left unchanged for VIP.
                extraCashTipLabel.SetActiveEx(cmd.lotteryType == LotteryType.LotteryType_Cash);
                infoArea2.SetActiveEx(true);
                txtInfo2.SetTextEx(data.net.role.cash);
                iconInfo2.SetSpriteNameEx(Config.systemicons[SystemIconType.ICON_CASH].GetSprite());
            }
            else if (cmd.lotteryType == LotteryType.LotteryType_VIP)
            {
                // At or above the VIP cash limit, the dice item count and the cash both show;
                // below it, only the item count shows, in the second area.
                if (data.net.vip.VipLevel >= Config.shopconst.lottery_vip_cash_open_limit)
                {
                    infoArea1.SetActiveEx(true);
                    txtInfo1.SetTextEx(data.net.items.Count(Config.shopconst.lottery_vip_item_id));
                    iconInfo1.SetSpriteNameEx(Config.systemicons[SystemIconType.ICON_VIP_DICE].GetSprite());
                    infoArea2.SetActiveEx(true);
                    txtInfo2.SetTextEx(data.net.role.cash);
                    iconInfo2.SetSpriteNameEx(Config.systemicons[SystemIconType.ICON_CASH].GetSprite());
                }
                else
                {
                    infoArea2.SetActiveEx(true);
                    txtInfo2.SetTextEx(data.net.items.Count(Config.shopconst.lottery_vip_item_id));
                    iconInfo2.SetSpriteNameEx(Config.systemicons[SystemIconType.ICON_VIP_DICE].GetSprite());
                }
            }
            else if (cmd.lotteryType == LotteryType.LotteryType_FriendShip)
            {
                extraCashTipLabel.SetActiveEx(false);
                infoArea2.SetActiveEx(true);
                txtInfo2.SetTextEx(data.net.role.friendpoint);
                iconInfo2.SetSpriteNameEx(Config.systemicons[SystemIconType.ICON_FRIEND_POINT].GetSprite());
            }
        }
    }

    private void RefreshBottomBtnCostLabel()
    {
        if (cmd.lotteryType == LotteryType.LotteryType_Cash)
        {
            txtVipCashRollTip.SetActiveEx(false);

            // Both flags are fixed to false, so the cash pool always shows cash costs and the cash
            // icon here.
            bool useItem = false;
            bool useItemTen = false;

            //设置Item显示

            txtRollOnceCost.SetTextEx(Locale.L("mainmenu.lottery.cost", (useItem ? Config.shopconst.lottery_item_count : Config.shopconst.lottery_cash_cost).ToString()));
            iconRollOnceCost.SetSpriteNameEx(Config.systemicons[useItem ? SystemIconType.ICON_DICE : SystemIconType.ICON_CASH].GetSprite());

            // Sets the free draw text, which can replace the single cost set just above.
            RefreshFreeLotteryTimeLabel();
            txtRollTenCost.SetTextEx(Locale.L("mainmenu.lottery.cost", (useItemTen ? 10 * Config.shopconst.lottery_item_count : Config.shopconst.lottery_cash_max_cost).ToString()));
            iconRollTenCost.SetSpriteNameEx(Config.systemicons[useItemTen ? SystemIconType.ICON_DICE : SystemIconType.ICON_CASH].GetSprite());
        }
        else if (cmd.lotteryType == LotteryType.LotteryType_VIP)
        {
            // Below the VIP cash limit, the labels show 1 or 10 with the VIP dice icon and the tip
            // is shown. At or above it, costs come from the VIP cash settings unless items can
            // pay. Example: limit reached and no items means the single cost shows
            // lottery_vip_cost with the cash icon.
            bool vipDeblocking = data.net.vip.VipLevel >= Config.shopconst.lottery_vip_cash_open_limit;
            txtVipCashRollTip.SetActiveEx(!vipDeblocking);

            bool useItem = (lotteryMan.CanRollVipLotteryByItem(false) == Result.Success);
            bool useItemTen = (lotteryMan.CanRollVipLotteryByItem(true) == Result.Success);
            txtFreeRollOnceTime.SetTextEx(string.Empty);
            txtRollOnceCost.SetTextEx(Locale.L("mainmenu.lottery.cost", (useItem ? 1 : (vipDeblocking ? Config.shopconst.lottery_vip_cost : 1)).ToString()));
            iconRollOnceCost.SetSpriteNameEx(Config.systemicons[(useItem || !vipDeblocking) ? SystemIconType.ICON_VIP_DICE : SystemIconType.ICON_CASH].GetSprite());
            txtRollTenCost.SetTextEx(Locale.L("mainmenu.lottery.cost", (useItemTen ? 10 : vipDeblocking ? Config.shopconst.lottery_vip_max_cost : 10).ToString()));
            iconRollTenCost.SetSpriteNameEx(Config.systemicons[(useItemTen || !vipDeblocking) ? SystemIconType.ICON_VIP_DICE : SystemIconType.ICON_CASH].GetSprite());
        }
        else if (cmd.lotteryType == LotteryType.LotteryType_FriendShip)
        {            
            txtVipCashRollTip.SetActiveEx(false);

            txtFreeRollOnceTime.SetTextEx(string.Empty);
            txtRollOnceCost.SetTextEx(Locale.L("mainmenu.lottery.cost", Config.shopconst.lottery_friendpoint_cost.ToString()));
            iconRollOnceCost.SetSpriteNameEx(Config.systemicons[SystemIconType.ICON_FRIEND_POINT].GetSprite());
            txtRollTenCost.SetTextEx(Locale.L("mainmenu.lottery.cost", Config.shopconst.lottery_friendpoint_max_cost.ToString()));
            iconRollTenCost.SetSpriteNameEx(Config.systemicons[SystemIconType.ICON_FRIEND_POINT].GetSprite());
        }


        // Activities are refreshed here, so each bottom cost refresh also updates the activity
        // panel.
        activities = activityMan.GetLotteryWeightActivities(cmd.lotteryType);

        // The layout index is the count minus one, capped at 2: one activity gives 0, five give 2,
        // and none gives -1 with the panel hidden.
        activityStatus.CurrentStatus = activities.Count >= 3 ? 2 : activities.Count - 1;
        activity.SetActiveEx(activities.Count > 0);
        // Fills icons up to the shorter of the two lists; icons beyond the activity count keep
        // their previous sprite.
        for (int index = 0; index < uiIconActivities.Length && index < activities.Count; ++index)
        {
            if (uiIconActivities[index] != null)
            {
                uiIconActivities[index].SetAtlasAndSprite(activities[index].icon);
            }
        }
    }


    private void RefreshFreeLotteryTimeLabel()
    {
        //如果是没激活的vip，后端是要统计1次免费；这里的表现必须跟着后端走
        if (data.net.vip.ExistFreeChance && !Bean<UserMan>.Instance.IsInBlockMode)
        {
            // For the cash pool this runs every frame, so the countdown ticks and freeRoll turns
            // true when the remaining time reaches zero.
            long time = Bean<TimeMan>.Instance.CurTime();
            TimeSpan leftFreeTime = data.net.vip.FreeLotteryTime(time);
            if ( leftFreeTime == TimeSpan.Zero )
            {
                this.freeRoll = true;
                int LeftFreeLotteryCount = data.net.vip.LeftFreeLotteryCount;

                txtFreeRollOnceTime.SetTextEx(Locale.L("mainmenu.lottery.cashfreelotterytime.free"));
                txtRollOnceCost.SetTextEx(Locale.L("mainmenu.lottery.cashlottery.free", LeftFreeLotteryCount.ToString()));
                // For a single draw, also overwrites the repeat cost with the free text, so this
                // must run after the cash cost is set in `RefreshUpBtnCostLabel`.
                if (!lastRollIsTen)
                {
                    txtRollAgainCost.SetTextEx(Locale.L("mainmenu.lottery.cashlottery.free", LeftFreeLotteryCount.ToString()));
                    iconRollAgainCost.SetSpriteNameEx(Config.systemicons[SystemIconType.ICON_CASH].GetSprite());
                }
            }
            else
            {
                this.freeRoll = false;
                txtFreeRollOnceTime.SetTextEx(Locale.L("mainmenu.lottery.cashfreelotterytime.countdown", TimeUtil.FormatTimeSpanDetailByHMS(leftFreeTime)));                
            }
        }
        else
        {
            this.freeRoll = false;
            txtFreeRollOnceTime.SetTextEx(string.Empty);
        }
    }


    private void RefreshUpBtnCostLabel()
    {
        // The cash branch here asks LotteryMan whether items can pay, so the repeat cost may show
        // the dice icon, while the bottom cash labels never do.
        txtRollAgain.SetTextEx(Locale.L(lastRollIsTen ? "mainmenu.lottery.again.ten" : "mainmenu.lottery.again.once"));
        if (cmd.lotteryType == LotteryType.LotteryType_Cash)
        {
            bool useItem = (lotteryMan.CanRollByItem(false) == Result.Success);
            bool useItemTen = (lotteryMan.CanRollByItem(true) == Result.Success);
            // A ten-draw repeat paid by item costs ten times lottery_item_count; for example, an
            // item count of 1 shows 10.
            if (lastRollIsTen)
            {
                txtRollAgainCost.SetTextEx(Locale.L("mainmenu.lottery.cost", (useItemTen ? 10 * Config.shopconst.lottery_item_count : Config.shopconst.lottery_cash_max_cost).ToString()));
                iconRollAgainCost.SetSpriteNameEx(Config.systemicons[useItemTen ? SystemIconType.ICON_DICE : SystemIconType.ICON_CASH].GetSprite());
            }
            else
            {                
                txtRollAgainCost.SetTextEx(Locale.L("mainmenu.lottery.cost", (useItem ? Config.shopconst.lottery_item_count : Config.shopconst.lottery_cash_cost).ToString()));
                iconRollAgainCost.SetSpriteNameEx(Config.systemicons[useItem ? SystemIconType.ICON_DICE : SystemIconType.ICON_CASH].GetSprite());
                RefreshFreeLotteryTimeLabel();
            }

        }
        else if (cmd.lotteryType == LotteryType.LotteryType_VIP)
        {
            bool vipDeblocking = (data.net.vip.VipLevel >= Config.shopconst.lottery_vip_cash_open_limit);
            bool useItem = (lotteryMan.CanRollVipLotteryByItem(false) == Result.Success);
            bool useItemTen = (lotteryMan.CanRollVipLotteryByItem(true) == Result.Success);
            if (lastRollIsTen)
            {

                txtRollAgainCost.SetTextEx(Locale.L("mainmenu.lottery.cost", (useItemTen ? 10 : vipDeblocking ? Config.shopconst.lottery_vip_max_cost : 10).ToString()));
                iconRollAgainCost.SetSpriteNameEx(Config.systemicons[(useItemTen || !vipDeblocking) ? SystemIconType.ICON_VIP_DICE : SystemIconType.ICON_CASH].GetSprite());
            }
            else
            {
                txtRollAgainCost.SetTextEx(Locale.L("mainmenu.lottery.cost", (useItem ? 1 : (vipDeblocking ? Config.shopconst.lottery_vip_cost : 1)).ToString()));
                iconRollAgainCost.SetSpriteNameEx(Config.systemicons[(useItem || !vipDeblocking) ? SystemIconType.ICON_VIP_DICE : SystemIconType.ICON_CASH].GetSprite());
            }
        }
        else if (cmd.lotteryType == LotteryType.LotteryType_FriendShip)
        {
            // Friendship costs depend only on the kind of the last draw.
            txtRollAgainCost.SetTextEx(Locale.L("mainmenu.lottery.cost", lastRollIsTen ? Config.shopconst.lottery_friendpoint_max_cost.ToString() : Config.shopconst.lottery_friendpoint_cost.ToString()));
            iconRollAgainCost.SetSpriteNameEx(Config.systemicons[SystemIconType.ICON_FRIEND_POINT].GetSprite());
        }
    }
    #endregion
}
