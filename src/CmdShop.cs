/*
 * Builds the shop menus and runs their purchase flows. CmdShop lists the lottery entries and a
 * coin-buying entry, and its static coroutines handle buying stamina, friend slots and coins.
 * CmdShopCash lists monthly-card and coin products, choosing text from the block mode and the
 * purchase bits in cashStatus. Each purchase follows the same path: a confirmation prompt is
 * shown, the routine yields until the prompt is answered, and only a yes leads to a commit through
 * RoleMan or a payment through SDKMan. Flows that need a prompt are started with Co.Start, so the
 * public entry points return at once.
 */
using System;
using UnityEngine;
using System.Collections;

using Dravonix;
using Dravonix.Unity;
using static Dravonix.Locale;

/// <summary>
/// Top shop menu. It is both the enumerable source of its list items and the handler for its stack
/// and back-button events.
/// </summary>
public class CmdShop : CmdTextMenu, IEnumerable, IUIBackButton, IUIElemCmd
{
    /// <summary>
    /// Localized once, when the menu is constructed, so a language change afterwards does not reach
    /// this label.
    /// </summary>
    private string backButtonText = L("mainmenu.backbutton.back");
	public CmdShop()
	{

	}
    public override CmdTextListSelection.ListUIType ListUI
    {
        get { return CmdTextListSelection.ListUIType.ShopCash; }
    }
    #region IUIElemCmd
    public void PushToStack()
    {
    }

    public void PopFromStack()
    {
    }

    /// <summary>
    /// Subscribes the list refresh to role-status changes while the menu is active. It must stay
    /// paired with OnInactive, or the handler is added twice or stays attached after the menu
    /// leaves.
    /// </summary>
    public void OnActive()
    {
        Bean<RoleMan>.Instance.OnRoleStatusChange += NotifyDataItemChange;
    }

    public void OnInactive()
    {
        Bean<RoleMan>.Instance.OnRoleStatusChange -= NotifyDataItemChange;
    }

    public bool SaveBeforePopFromStack()
    {
        return true;
    }

    /// <summary>
    /// The back button does not pop one level. It asks the main scene to try resetting the
    /// navigator to the global map.
    /// </summary>
    public void OnBackButtonClick()
    {
        Bean<SceneMainMenu>.Instance.TryNavigatorResetGlobalMap();
    }

    public bool BackButtonVisible
    {
        get
        {
            return true;
        }
    }

    public string BackButtonText
    {
        get
        {
            return backButtonText;
        }
    }

    public bool AllowTwiceClickBackButton
    {
        get
        {
            return false;
        }
    }

    #endregion

    /// <summary>
    /// Equality is by runtime type only, so any two CmdShop instances compare equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        return (obj != null && this.GetType() == obj.GetType());
    }

    /// <summary>
    /// Hashes the type so the hash agrees with Equals. Calling GetHashCode on an int returns the
    /// same int, so the second call changes nothing.
    /// </summary>
    public override int GetHashCode()
    {
        return GetType().GetHashCode().GetHashCode();
    }

	/// <summary>
	/// Items are built each time the list is enumerated, so titles, visibility and the CountOfNew
	/// roll counts reflect the state at that moment.
	/// </summary>
	public IEnumerator GetEnumerator()
	{
		// The VIP lottery entry appears only outside block mode and when the VIP level is at least
		// the configured limit. For example, with a limit of 3 and a level of 2, only the three
		// remaining items are yielded.
		if(!Bean<UserMan>.Instance.IsInBlockMode && Config.shopconst.lottery_vip_open_limit <= Bean<GameData>.Instance.net.vip.VipLevel)
        {
            yield return new ShopCashListItem()
            {
                Title = L("mainmenu.lottery.title.vip"),
                onClick  = () =>
                {
                    AudioTrackPlayer.Instance.Play(Config.sound.generalOk);
                    var cmd = new GUILottery.Cmd
                    {
                        lotteryType = LotteryType.LotteryType_VIP
                    };
                    Bean<SceneMainMenu>.Instance.NavigatorAdvance(cmd);
                },
                Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_VIP_LOTTERY]),
                CountOfNew = Bean<LotteryMan>.Instance.GetMaxRollByVIPCash()
            };
        }
        // An entry with no lotteryType set opens GUILottery.Cmd with that field at its default
        // value.
        yield return new ShopCashListItem()
        {
            Title = L("mainmenu.lottery.title.cash"),
            onClick = () =>
            {
                AudioTrackPlayer.Instance.Play(Config.sound.generalOk);

                var cmd = new GUILottery.Cmd();
                Bean<SceneMainMenu>.Instance.NavigatorAdvance(cmd);
            },
            Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_CASH_LOTTERY]),
            CountOfNew = Bean<LotteryMan>.Instance.GetMaxRollByCash()
        };
		yield return new ShopCashListItem()
		{
			Title = L("mainmenu.lottery.title.friendship"),
			onClick = () =>
			{
				AudioTrackPlayer.Instance.Play(Config.sound.generalOk);

				var cmd = new GUILottery.Cmd
				{
                    lotteryType = LotteryType.LotteryType_FriendShip
				};
				Bean<SceneMainMenu>.Instance.NavigatorAdvance(cmd);
			},
			Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_FRIEND_POINT_LOTTERY]),
			CountOfNew = Bean<LotteryMan>.Instance.GetMaxRollByFriend()
		};
		// Unlike the lottery entries, this one sets no CountOfNew and does not navigate directly.
		// It goes through BuyCash, which may show an unavailable message instead.
		yield return new ShopCashListItem()
		{
			Title = L("mainmenu.shop.buycoins"),
			onClick = () =>
			{
				AudioTrackPlayer.Instance.Play(Config.sound.generalOk);
				BuyCash();
			},
            Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_CHARGE3]),
		};
	}

	public override string ToString()
	{
		return Dravonix.Locale.L("mainmenu.shop.title");
	}

    /// <summary>
    /// Starts the flow and returns at once. The result appears only through prompts and messages.
    /// </summary>
    public static void BuyRecoveryStamina()
    {
        Co.Start(BuyRecoveryStaminaRoutine());
    }

    /// <summary>
    /// Checks today's remaining stamina purchases against the current VIP tier, then prompts,
    /// checks the cash and commits.
    /// </summary>
    private static IEnumerator BuyRecoveryStaminaRoutine()
    {
        var data = Bean<GameData>.Instance;
        var confNowVip = data.net.vip.CurrentVip;
        var todayBuySpiritCount = data.net.vip.today_buy_spirit_count;
        var todayBuySpiritMaxCount = confNowVip.buy_spirit_count;
        // Equal counts already block the purchase. For example, with 5 allowed and 5 bought today,
        // the warning branches run and the routine ends.
        if (todayBuySpiritCount >= todayBuySpiritMaxCount)
        {
            // The branches go from most to least specific: VIP at max level, then a prompt to view
            // the next VIP tier when the shop module is open and not in block mode, then a plain
            // warning outside block mode, and finally the max-level text in block mode.
            if(Bean<VipMan>.Instance.HasReachedVipMaxLevel())
            {
                //已经达到VIP满级并且没有了购买次数
                Bean<UITipMan>.Instance.ShowFloatMessage(L("mainmenu.shop.buystamina.descwarning.vipmax"));
            }
            else if(Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP)
                &&!Bean<UserMan>.Instance.IsInBlockMode)
            {
                //可以查看下一VIP
                var resultYesOrNo = Bean<SceneMainMenu>.Instance.ShowPrompt(L("mainmenu.shop.buystamina.descwarning"), L("mainmenu.shop.buystamina.descwarning.check.vip"));
                // Waits for the yes/no answer before reading Result. Reading it earlier would not
                // reflect the player's choice.
                yield return resultYesOrNo.Wait();
                if(resultYesOrNo.Result)
                {
                    Bean<SceneMainMenu>.Instance.ShowDialogVip(false);
                }
            }
            else if(!Bean<UserMan>.Instance.IsInBlockMode)
            {
                Bean<UITipMan>.Instance.ShowFloatMessage(L("mainmenu.shop.buystamina.descwarning"));
            }
            else
            {
                Bean<UITipMan>.Instance.ShowFloatMessage(L("mainmenu.shop.buystamina.descwarning.vipmax"));
            }
            yield break;
        }
        // Today's purchase count is the index for both the amount and the cost. The first purchase
        // of the day uses index 0, and each later one the next index.
        var spirit = Config.shopconst.GetBuySpiritCount(todayBuySpiritCount);
        var cash = Config.shopconst.GetBuySpiritCash(todayBuySpiritCount);
        var resultToBySp = Bean<SceneMainMenu>.Instance.ShowPrompt(L("mainmenu.shop.buystamina.prompt", cash.ToString(), spirit.ToString()));
        yield return resultToBySp.Wait();
        if (resultToBySp.Result)
        {
            // Affordability is checked only after the player confirms. A cash shortage leads to
            // the buy-coins prompt, and any other failure ends the routine with no message.
            var resultCanBuySP = Bean<RoleMan>.Instance.CanBuySp(cash);
            if (resultCanBuySP != Result.Success)
            {
                if (resultCanBuySP == Result.NotEnoughCash)
                {
                    yield return PromptBuyCashOrNotRoutine();
                }
            }
            else
            {
               // Yields until the commit request completes, so the coroutine does not finish
               // before the server answers.
               yield return Bean<RoleMan>.Instance.CommitBuySp(cash).Wait();
            }
        }
    }

    /// <summary>
    /// Shorthand for buying with the confirmation prompt shown.
    /// </summary>
    public static void BuyFriendMaxSize()
    {
		BuyFriendMaxSize (true);
    }

	public static void BuyFriendMaxSize(bool showPrompt)
	{
        Co.Start(BuyFriendMaxSizeRoutine(showPrompt));
	}

    /// <summary>
    /// Public so callers can yield on it directly. Passing showPrompt as false skips the
    /// confirmation and commits immediately once the pre-check passes.
    /// </summary>
    public static IEnumerator BuyFriendMaxSizeRoutine(bool showPrompt = true)
    {
        // 检查是否可以购买好友数量
        var resultCanBuyFriendSize = Bean<RoleMan>.Instance.CanBuyFriendSize();
        // Each failure shows its own alert, or the buy-coins prompt, and then stops before any
        // prompt or commit.
        if (resultCanBuyFriendSize != Result.Success)
        {
            switch (resultCanBuyFriendSize)
            {
                case Result.FriendSizeReachedMaxSize:
                    yield return Bean<SceneMainMenu>.Instance.ShowAlert(L("mainmenu.shop.buyfriendsize.ismaxsize")).Wait();
                    yield break;
                case Result.NotEnoughCash:
                    yield return PromptBuyCashOrNotRoutine();
                    yield break;
                default:
                    yield return Bean<SceneMainMenu>.Instance.ShowAlert(L("mainmenu.general.unknownerror")).Wait();
                    yield break;
            }
        }


		if (showPrompt) 
		{
			// 弹出提示
			var friendSlotSizeAfterExtend = Bean<FriendMan>.Instance.FriendSize + Config.shopconst.extend_friend_slot_size_number;
			// Shows the cost of the next extension and the slot count that would result, meaning
			// the current FriendSize plus the configured extension size.
			var resultBuyFriendSizeOrNot = Bean<SceneMainMenu>.Instance.ShowPrompt(L("mainmenu.shop.buyfriendsize.prompt", 
				Bean<RoleMan>.Instance.NextExtendFriendSizeCash().ToString(),
				friendSlotSizeAfterExtend.ToString()));
			yield return resultBuyFriendSizeOrNot.Wait();
			if (!resultBuyFriendSizeOrNot.Result)
				yield break;
		}

        //  确认购买
        var resultBuyFriendSize = Bean<RoleMan>.Instance.CommitBuyFriendMaxSize();
        yield return resultBuyFriendSize.Wait();

        // FriendMax is read after the commit has been awaited, so the alert shows the value held
        // once the request has completed.
        if (resultBuyFriendSize.Result.IsAccpeted)
        {
            yield return Bean<SceneMainMenu>.Instance.ShowAlert(L("mainmenu.shop.buyfriendsize.success", Bean<GameData>.Instance.net.role.FriendMax)).Wait();
        }
    }

    /// <summary>
    /// Shared by the stamina and friend-slot flows. A yes only opens the coin shop or its
    /// unavailable message; it does not resume the purchase that lacked cash.
    /// </summary>
    private static IEnumerator PromptBuyCashOrNotRoutine()
    {
        var resultBuyCashOrNot = Bean<SceneMainMenu>.Instance.ShowPrompt(L("mainmenu.shop.alert.notenoughcoins"));
        yield return resultBuyCashOrNot.Wait();

        if (resultBuyCashOrNot.Result)
        {
            BuyCash();
        }
    }
    /// <summary>
    /// Runs synchronously. It pushes the coin menu only when the SDK reports the cash shop as
    /// enabled.
    /// </summary>
    public static void BuyCash()
    {
        if(Bean<SDKMan>.Instance.IsShopCashEnabled)
        {
            Bean<SceneMainMenu>.Instance.NavigatorAdvance(new CmdShopCash());
        }
        else
        {
            Bean<UiDialogMan>.Instance.ShowMessage(L("mainmenu.shop.unavailable"));
        }
    }

    static IEnumerator BuyMoneyRoutine()
    {
        // 弹出提示框
        var resultBuyOrNot = Bean<SceneMainMenu>.Instance.ShowDialogBuyMoney();
        yield return resultBuyOrNot.Wait();
        if (resultBuyOrNot.Result == false)
            yield break;
    }

    public static void BuyMoney()
    {
        Co.Start(BuyMoneyRoutine());
    }
}

/// <summary>
/// Menu of purchasable products. It keeps the GameData instance taken at construction for reading
/// the purchase bits and the VIP data.
/// </summary>
public class CmdShopCash : CmdTextMenu, IEnumerable
{
    GameData data;
    public CmdShopCash() : base()
    {
        data = Bean<GameData>.Instance;
    }
    public override CmdTextListSelection.ListUIType ListUI
    {
        get { return CmdTextListSelection.ListUIType.ShopCash; }
    }
    public IEnumerator GetEnumerator()
    {
        // Bit 0 of cashStatus clear means the first-monthly-card price and texts apply.
        bool firstMonthlyCard = (data.net.role.cashStatus & 0x01) == 0;

        // Block mode lists two fixed gift items in place of the single monthly card.
        if (Bean<UserMan>.Instance.IsInBlockMode)
        {
            yield return new ShopCashListItem()
            {
                Title = L("mainmenu.shop.monthly.smallgift.title"),
                Price = Config.shopconst.monthly_card_first_price,
                Desc = L("mainmenu.shop.monthly.smallgift.desc", Config.shopconst.monthly_card_first_price_cash.ToString()),
                Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_CHARGE1]),
                onClick = BuyMonthlyCard(true),
            };
			yield return new ShopCashListItem()
			{
				Title = L("mainmenu.shop.monthly.gift.title"),
				Price = Config.shopconst.monthly_card_price,
				Desc = L("mainmenu.shop.monthly.gift.desc", Config.shopconst.monthly_card_give_cash_first.ToString()),
	            Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_CHARGE1]),
                onClick = BuyMonthlyCard(),
            };

        }
        else
        {
            // Outside block mode, one card item switches its price, top text and description on
            // firstMonthlyCard. The countdown text is shown only when the VIP data asks for it.
            yield return new ShopCashListItem()
            {
                Title = L("mainmenu.shop.monthly.card.title"),
                Price = firstMonthlyCard ? Config.shopconst.monthly_card_first_price : Config.shopconst.monthly_card_price,
                TopDesc = firstMonthlyCard ? L("mainmenu.shop.monthly.card.desc", Config.shopconst.monthly_card_give_cash_first.ToString(), Config.shopconst.monthly_card_give_cash_everyday.ToString()) : string.Empty,
                CountDown = data.net.vip.ShowMonthlyCardExpiredTimeLeft() ?  L("mainmenu.shop.monthly.count.down",data.net.vip.monthly_card_left_day.ToString()) : string.Empty,
                Desc = firstMonthlyCard ? L("mainmenu.shop.buy.monthly.first",Config.shopconst.monthly_card_first_price) : L("mainmenu.shop.monthly.card.desc", Config.shopconst.monthly_card_give_cash_first.ToString(), Config.shopconst.monthly_card_give_cash_everyday.ToString()),
                Icon = IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_MONTHLY_CARD]),
                onClick = BuyMonthlyCard(firstMonthlyCard),
            };
        }
  
        // Yields one item per configured cash product, in the order of the dictionary's Values.
        foreach(var confAddCash in Config.addcashs.Values)
        {
            // Each product has its own bit, at position id, in cashStatus. For example, id 3 tests
            // mask 8, and a set bit selects the return text for a repeat purchase.
            var hasCharged = (data.net.role.cashStatus & (1 << confAddCash.id)) > 0;
            yield return new ShopCashListItem()
            {
                Title = L("mainmenu.shop.buycoins.product", confAddCash.cash),
                Discount = confAddCash.discount,
                Price = confAddCash.sale,
                Desc = Bean<UserMan>.Instance.IsInBlockMode ? 
						string.Empty :
                    hasCharged ? 
						L("mainmenu.shop.coin.return.second", confAddCash.normal_return) : 
						L("mainmenu.shop.coin.return.first"),
                Icon = IconUtils.ToDisplayIconEx(confAddCash.icon),
                onClick = BuyCash(confAddCash.cash, confAddCash.sale),
            };
        }
    }

    public override string ToString()
    {
        return Dravonix.Locale.L("mainmenu.shop.buycoins");
    }

    /// <summary>
    /// Returns a closure, so the prompt and the payment run only when the item is clicked, not
    /// while the list is built.
    /// </summary>
    private Action BuyCash(int n, float price)
    {
        return () => Co.Start(BuyCashRoutine(n, price));
    }
    private IEnumerator BuyCashRoutine(int n, float price)
    {
        var r = Bean<SceneMainMenu>.Instance.ShowPrompt(
            L("mainmenu.shop.buycoins.prompt", n, price));
        yield return r.Wait();

        if (r.Result)
        {
            // The payment request is fired without being awaited. Once it is issued, this routine
            // has nothing more to do.
            Bean<SDKMan>.Instance.Pay(price, n, 
                L("mainmenu.shop.buycoins.product", n), 
                L("mainmenu.shop.buycoins.productdesc", n, price));
        };
    }

    /// <summary>
    /// With no argument, the standard price and texts are used.
    /// </summary>
    private Action BuyMonthlyCard(bool firstTime = false)
    {
        return () => Co.Start(BuyMonthlyCardRoutine(firstTime));
    }
    private IEnumerator BuyMonthlyCardRoutine(bool firstTime)
    {

        // The price is chosen only by firstTime, but in block mode the prompt and product texts
        // also depend on it.
        int price = firstTime ? Config.shopconst.monthly_card_first_price : Config.shopconst.monthly_card_price;
        string prompt;
        string product;
        string productdesc;

        if (Bean<UserMan>.Instance.IsInBlockMode)
        {
            if (firstTime)
            {
                prompt = L("mainmenu.shop.buy.monthly.gift.prompt", price);
                product = L("mainmenu.shop.buy.monthly.gift.product");
                productdesc = L("mainmenu.shop.buy.monthly.gift.productdesc", price);
            }
            else
            {
                prompt = L("mainmenu.shop.buy.monthly.smallgift.prompt", price);
                product = L("mainmenu.shop.buy.monthly.smallgift.product");
                productdesc = L("mainmenu.shop.buy.monthly.smallgift.productdesc", price);
            }
        }
        else
        {
            prompt = L("mainmenu.shop.buy.monthly.card.prompt", price);
            product = L("mainmenu.shop.buy.monthly.product");
            productdesc = L("mainmenu.shop.buy.monthly.productdesc", price);
        }

        // The texts for all branches are set before the single prompt, so each path shares the
        // same confirmation and payment steps.
        var r = Bean<SceneMainMenu>.Instance.ShowPrompt(prompt);
        yield return r.Wait();

        if (r.Result)
        {
            Bean<SDKMan>.Instance.PayMonthCard(price, product, productdesc);
        }
    }

}
