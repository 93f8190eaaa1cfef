/*
 * Dialog that trades cash for in-game money under a daily purchase limit. Show refreshes the
 * content and subscribes RefreshContent to role status changes; Hide removes that handler and the
 * escape registration. RefreshContent computes cashNeed and the flags okToVip and toPromptCash.
 * OnOk reads them to pick one of three coroutines: prompt toward the VIP dialog, prompt to buy
 * cash, or commit the purchase.
 */
using Dravonix;
using Dravonix.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIMainDialogBuyMoney : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    public class Cmd
    {
    }

    public class Result
    {
        public bool success;
    }

    public UILabel countLabel;
    public UILabel cashLabel;
    public UILabel moneyLabel;
    public UILabel descLabel;
    public UILabel okLabel;
    public Collider okButton;
    public Collider cancelButton;
    public Collider cancelCollider;

    bool started = false;
    Cmd cmd;
    UIStack stack;
    int cashNeed;
    bool okToVip;
    bool toPromptCash;
    GameData data;

    /// <summary>
    /// Runs once; Show and RefreshContent both call it, so data and the button handlers exist even
    /// if Unity has not run Start yet.
    /// </summary>
    void Start()
    {
        if(started)
        {
            return;
        }
        started = true;
        data = Bean<GameData>.Instance;

        InitEvents();
    }

    void InitEvents()
    {
        // Clearing the handlers before adding them stops repeated calls from stacking duplicate
        // callbacks.
        okButton.ResetOnClick();
        cancelButton.ResetOnClick();

        okButton.OnClick(OnOk);
        cancelButton.OnClick(OnCancelClick);
    }

    public bool OnEscape()
    {
        OnCancelClick();
        return true;
    }

    /// <summary>
    /// The background collider's cancel handler is registered again each time the dialog becomes
    /// active.
    /// </summary>
    protected void OnEnable()
    {
        RefreshCommonColliderClick();
    }

    protected void OnDisable()
    {
        Bean<UITipMan>.Instance.HideIconTip();
    }

    void RefreshCommonColliderClick()
    {
        cancelCollider.ResetOnClick();
        cancelCollider.OnClick(OnCancelClick);
    }

    void OnCancelClick()
    {
        if(stack != null)
        {
            stack.PopAndReturn(null);
        }
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();
        // Direct cast: a non-null command of another type throws here.
        cmd = (Cmd)command;
        this.stack = stack;

        gameObject.SetActive(true);
        RefreshContent();
		Singleton<UIEscapeMan>.Instance.Push(this);
        // Keeps the labels current when the role's status changes while the dialog is open; Hide
        // must remove this handler.
        Bean<RoleMan>.Instance.OnRoleStatusChange += RefreshContent;
    }

    public ICollection<Type> GetCommandTypes()
    {
        return new List<Type> { typeof(Cmd) };
    }

    public void Hide()
    {
        gameObject.SetActiveEx(false);
        cmd = null;
        stack = null;

        Singleton<UIEscapeMan>.Instance.Remove(this);
        Bean<RoleMan>.Instance.OnRoleStatusChange -= RefreshContent;
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    public object Command
    {
        get
        {
            return cmd;
        }
    }

    void OnOk()
    {
        if (okToVip)
        {
            Co.Start(PromptVipRoutine());
        }
        else if (toPromptCash)
        {
            Co.Start(PromptBuyCashOrNotRoutine());
        }
        else
        {
            Co.Start(CommitBuyMoneyRoutine());
        }
    }

    IEnumerator PromptVipRoutine()
    {
        WaitResult<bool> resultCheckVipOrNot = Bean<SceneMainMenu>.Instance.ShowPrompt(data.net.vip.VipLevel >= data.net.vip.VipMaxLevel ? Locale.L("mainmenu.shop.buymoney.descwarning.vipmax")
                                                                                                                               : Locale.L("mainmenu.shop.buymoney.descwarning"),
                                                                            Locale.L("mainmenu.shop.buymoney.descwarning.check.vip"));
        yield return resultCheckVipOrNot.Wait();
        // The VIP dialog opens only if the player confirms, the shop module is open and block mode
        // is off; this dialog's stack is cleared first.
        if (resultCheckVipOrNot.Result && Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP)
            && !Bean<UserMan>.Instance.IsInBlockMode)
        {
            if (stack != null)
            {
                stack.ClearImmediate(false);
            }
            Bean<SceneMainMenu>.Instance.ShowDialogVip(false);
        }
    }

    IEnumerator PromptBuyCashOrNotRoutine()
    {
        WaitResult<bool> resultBuyCashOrNot = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L("mainmenu.shop.alert.notenoughcoins"));
        yield return resultBuyCashOrNot.Wait();
        if (resultBuyCashOrNot.Result)
        {
            // Closes this dialog before opening the cash purchase.
            OnCancelClick();
            CmdShop.BuyCash();
        }
    }

    IEnumerator CommitBuyMoneyRoutine()
    {
        // Sends the cashNeed from the last RefreshContent; acceptance shows a float message, and a
        // rejection shows nothing here.
        WaitResult<CommitResult> resultBuy = Bean<RoleMan>.Instance.CommitBuyMoney(cashNeed);
        yield return resultBuy.Wait();
        if (resultBuy.Result.IsAccpeted)
        {
            Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.shop.buymoney.success"));
        }
    }

    private void RefreshContent()
    {
        Start();
        GameData data = Bean<GameData>.Instance;
        ConfVip vip = data.net.vip.CurrentVip;
        // The money gained is looked up by role level, while the cash price depends on today's
        // purchase count.
        ConfPurchaseMoney conf = Config.Get<ConfPurchaseMoney>(data.net.role.level, true);
        int buyCount = data.net.vip.today_buy_money_count;
        int dailybuyCount = vip.buy_money_count;
        int money = conf.money;
        cashNeed = Config.shopconst.GetBuyMoneyCash(buyCount);

        bool okButtonEnabled = true;
        okToVip = false;
        toPromptCash = false;

        // Daily limit reached. Example: VIP allows 5 buys and 5 were made today, so the count
        // shows 0 of 5, and OK stays enabled only if VIP can still rise and block mode is off.
        if (buyCount >= dailybuyCount)
        {
            if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP)
                && Dravonix.Bean<Dravonix.Unity.SDKMan>.Instance.IsShopCashEnabled
                && !Bean<UserMan>.Instance.IsInBlockMode)
            {
                // okToVip needs the shop module, shop cash enabled in the SDK, and block mode off;
                // it also skips the not-enough-cash prompt below.
                okToVip = true;
            }
            descLabel.SetTextEx(Bean<UserMan>.Instance.IsInBlockMode ? Locale.L("mainmenu.shop.buymoney.descnormal")
                                                                : data.net.vip.VipLevel >= data.net.vip.VipMaxLevel ? Locale.L("mainmenu.shop.buymoney.descwarning.vipmax")
                                                                                                               : Locale.L("mainmenu.shop.buymoney.descwarning"));
            // Math.Max keeps the remaining count at zero if buyCount exceeds the limit.
            countLabel.SetTextEx(Locale.L("mainmenu.shop.buymoneywarning.count", Math.Max(0, dailybuyCount - buyCount), dailybuyCount));
            okButtonEnabled = !Bean<UserMan>.Instance.IsInBlockMode && data.net.vip.VipLevel < data.net.vip.VipMaxLevel;
        }
        else
        {
            descLabel.SetTextEx(Locale.L("mainmenu.shop.buymoney.descnormal"));
            countLabel.SetTextEx(Locale.L("mainmenu.shop.buymoneynormal.count", Math.Max(0, dailybuyCount - buyCount), dailybuyCount));
        }

        // With too little cash and no VIP path, OK asks to buy cash instead of committing, and the
        // price turns red.
        if (!okToVip && data.net.role.cash < cashNeed)
        {
            toPromptCash = true;
            cashLabel.SetColorEx(Color.red);
        }
        else
        {
            cashLabel.SetColorEx(Color.white);
        }
        okButton.SetButtonEnabledEx(okButtonEnabled);

        cashLabel.SetTextEx(cashNeed.ToString());
        moneyLabel.SetTextEx(money.ToString());
    }
}
