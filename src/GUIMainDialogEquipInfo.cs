/*
 * Shows one item in one of five modes and lets the player sell it, equip it, or jump to forge,
 * link or detail dialogs. Show accepts either a Cmd or one of five request objects;
 * HandleSpecialCommand turns a request into a Cmd through UIDialogEquipInfoCmd. HandleCommand then
 * stores the Cmd, switches equipInfoStatus to the mode and fills the labels from config. Each
 * button handler first checks the stored Cmd's permission methods before opening another dialog or
 * committing a change. Selling and equipping run as coroutines that commit, broadcast change
 * events and then pop the UI stack. IconShowGoing is set while those coroutines run; during that
 * time escape is swallowed and further sell clicks are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIMainDialogEquipInfo : MonoBehaviour, Dravonix.Unity.IUIEscapeReceivor, Dravonix.Unity.IUIElem
{
  /// <summary>
  /// Closes the dialog like btnCancel. Unlike the other colliders it is rewired on every OnEnable
  /// instead of once in InitEvents.
  /// </summary>
  public UnityEngine.Collider cancelCollider;
  
  public GameObject item;
  public UILabel nameLabel;
  public UILabel infoLabel;

  public UILabel equipPropertyLabel;
  public UILabel equipDescLabel;
  public UILabel equipLevelLabel;
  public UnityEngine.Collider btnForge;
  public UnityEngine.Collider btnEquip;

  public Collider btnOk;
  
  public UILabel stonePriceLabel;
  
  public Collider btnCancel;
  public Collider btnSell;
  public Collider btnLink;
  public Collider btnLinkLow;
  public Collider btnDetail;
  public Collider btnEquipStoneForge;
  
  public Collider btnConfirm;
  public UILabel priceAllLabel;
  public Collider btnSub;
  public Collider btnAdd;
  public Collider btnMax;
  public UILabel numLabel;
  
  public UIStatus equipInfoStatus;
  
  /// <summary>
  /// Taken from the item object's components in ExtractComponents, so it is null until Start has
  /// run.
  /// </summary>
  private GUICardItemNormal icon;
  private WaitResult<bool> wait;
  private bool isStarted = false;
  /// <summary>
  /// Set by HandleCommand and cleared by Hide. Click handlers read it directly, so they expect a
  /// Show before the click and no Hide after it.
  /// </summary>
  private Cmd cmd;
  /// <summary>
  /// Also set in Show and cleared in Hide; while it is null, OnCancelClick does nothing.
  /// </summary>
  private UIStack stack;
  /// <summary>
  /// Unit price in sale-confirm mode; 0 means the item can't be sold or has no price, and the
  /// labels then read "No Data".
  /// </summary>
  private int onePrice = 0;
  
  /// <summary>
  /// Written by RefreshEquipFormulaShow and read by OnBtnEquip to refuse equipping when the card's
  /// level is below the requirement.
  /// </summary>
  private bool formulaEquipLevelSatisfied = true;
  
  /// <summary>
  /// True while a sell or equip coroutine is running; OnEscape and OnSellConfirm check it to avoid
  /// closing or resubmitting mid-commit.
  /// </summary>
  public bool IconShowGoing
  {
    get;
    set;
  }

  /// <summary>
  /// Show also calls this directly, because Show may run before Unity's own Start; the isStarted
  /// guard makes the setup happen once.
  /// </summary>
  protected void Start()
  {
    if (isStarted) { return; }
    isStarted = true;
    
    ExtractComponents();
    InitEvents();
    
    // Seeds the equip throttle, so an equip click less than one CurTime unit after setup is
    // ignored.
    lastBtnClickTime = Bean<TimeMan>.Instance.CurTime();
  }
  
  private void ExtractComponents()
  {
    icon = item.GetComponentEx<GUICardItemNormal>();
  }
  
  private void InitEvents()
  {
    // Clears any earlier handlers first, so a repeated setup never leaves two handlers on one
    // button.
    UIEventUtils.ResetOnClick(btnCancel);
    UIEventUtils.ResetOnClick(btnSell);
    UIEventUtils.ResetOnClick(btnDetail);
    UIEventUtils.ResetOnClick(btnEquipStoneForge);
    UIEventUtils.ResetOnClick(btnLink);
    UIEventUtils.ResetOnClick(btnLinkLow);
    UIEventUtils.ResetOnClick(btnConfirm);
    UIEventUtils.ResetOnClick(btnAdd);
    UIEventUtils.ResetOnClick(btnSub);
    UIEventUtils.ResetOnClick(btnMax);
    UIEventUtils.ResetOnClick(btnForge);
    UIEventUtils.ResetOnClick(btnOk);
    UIEventUtils.ResetOnClick(btnEquip);
    
    UIEventUtils.OnClick(btnCancel, OnCancelClick);
    UIEventUtils.OnClick(btnSell, OnUIGotoSellConfirm);
    UIEventUtils.OnClick(btnDetail, OnUIGotoDetail);
    UIEventUtils.OnClick(btnEquipStoneForge, OnUIGotoEquipForge);
    // Both link buttons share one handler; which one shows is decided per mode.
    UIEventUtils.OnClick(btnLinkLow, OnUIGotoLink);
    UIEventUtils.OnClick(btnLink, OnUIGotoLink);
    UIEventUtils.OnClick(btnConfirm, OnSellConfirm);
    UIEventUtils.OnClick(btnAdd, OnCountAdd);
    UIEventUtils.OnClick(btnSub, OnCountSub);
    UIEventUtils.OnClick(btnMax, OnCountMax);
    UIEventUtils.OnClick(btnForge, OnBtnForge);
    UIEventUtils.OnClick(btnOk, OnNormalOk);
    UIEventUtils.OnClick(btnEquip, OnBtnEquip);
  }

  /// <summary>
  /// Always returns true, so escape is consumed here; while a commit runs it does nothing and the
  /// dialog stays open.
  /// </summary>
  public bool OnEscape()
  {
    if (IconShowGoing)
    {
      return true;
    }

    OnCancelClick();
    return true;
  }
  
  protected void OnEnable()
  {
    // Reset-then-add in RefreshCommonColliderClick keeps repeated enables from stacking duplicate
    // cancel handlers.
    RefreshCommonColliderClick();
  }
  
  protected void OnDisable()
  {
    Bean<UITipMan>.Instance.HideIconTip();
  }
  
   private void RefreshCommonColliderClick()
   {
     UIEventUtils.ResetOnClick(cancelCollider);
     UIEventUtils.OnClick(cancelCollider, OnCancelClick);
   }
   
   private void OnCancelClick()
   {
     if (stack != null)
     {
       // Pops back to the previous stack element with a null result.
       stack.PopAndReturn(null, false, null);
     }
   }
   
   /// <summary>
   /// Start runs first so icon and button events exist before HandleCommand fills them. The escape
   /// Push here is paired with the Remove in Hide. A command that matches none of the accepted
   /// types is logged, and the navigator returns.
   /// </summary>
   public void Show(object command, UIStack stack, object lastResult)
   {
     Start();
     
     this.stack = stack;
     gameObject.SetActiveEx(true);
     Singleton<UIEscapeMan>.Instance.Push(this);
     IconShowGoing = false;
     
     if (command is Cmd)
     {
       HandleCommand(command as Cmd);
     }
     else if (HandleSpecialCommand(command) == false)
     {
       LogMan.Warning("GUIMainDialogEquipInfo cannot handle cmd " + command + " (" + command.GetType() + ")");
       Bean<SceneMainMenu>.Instance.NavigatorReturn(null);
     }
   }
   
   /// <summary>
   /// Cmd plus the five request types that HandleSpecialCommand converts; GetCommandTypes returns
   /// this array.
   /// </summary>
   private static readonly Type[] COMMAND_TYPES = new Type[] {
     typeof(Cmd),
     typeof(GUIDialogEquipInfoShowEquipFormula),
     typeof(GUIDialogEquipInfoShowEquipStoneSale),
     typeof(GUIDialogEquipInfoShowSoulStoneSale),
     typeof(GUIDialogEquipInfoShowSaleConfirm),
     typeof(GUIDialogEquipInfoShowEquipSale),
   };
   
   private void HandleCommand(Cmd cmd)
   {
     this.cmd = cmd;
     // Clears the permission flags so a reused Cmd carries none over from an earlier show. Only
     // RefreshEquipFormulaShow sets them again, so the other modes leave them false.
     cmd.letEquip = false;
     cmd.letForgeFormula = false;
     cmd.letLink = false;
     // The status index is the enum's ordinal, so STATUS_STATE's declaration order decides which
     // status layout is shown.
     equipInfoStatus.CurrentStatus = (int)cmd.state;
     switch (cmd.state)
     {
     case STATUS_STATE.STATE_EQUIP_FORMULA:
       RefreshEquipFormulaShow();
       break;
     case STATUS_STATE.STATE_SOUL_STONE_SALE:
       RefreshSoulStoneSaleShow();
       break;
     case STATUS_STATE.STATE_EQUIP_STONE_SALE:
       RefreshEquipStoneSaleShow();
       break;
     case STATUS_STATE.STATE_SALE_CONFIRM:
       RefreshSaleConfirmShow();
       break;
     case STATUS_STATE.STATE_EQUIP_SALE:
       RefreshEquipSaleShow();
       break;
   }
}
   
   /// <summary>
   /// Checks the request types in turn and hands the first match, once converted, to HandleCommand.
   /// Returns false when nothing matches.
   /// </summary>
   private bool HandleSpecialCommand(object special)
   {
     GUIDialogEquipInfoShowEquipFormula eqp;
     if ((eqp = special as GUIDialogEquipInfoShowEquipFormula) != null)
     {
       HandleCommand(UIDialogEquipInfoCmd.FormatShowEquipFormula(eqp));
       return true;
     }
     
     GUIDialogEquipInfoShowSoulStoneSale ssp;
     if ((ssp = special as GUIDialogEquipInfoShowSoulStoneSale) != null)
     {
       HandleCommand(UIDialogEquipInfoCmd.FormatShowSoulStoneSale(ssp));
       return true;
     }
     
     GUIDialogEquipInfoShowEquipStoneSale ssq;
     if ((ssq = special as GUIDialogEquipInfoShowEquipStoneSale) != null)
     {
       HandleCommand(UIDialogEquipInfoCmd.FormatShowEquipStoneSale(ssq));
       return true;
     }
     
     GUIDialogEquipInfoShowSaleConfirm ssl;
     if ((ssl = special as GUIDialogEquipInfoShowSaleConfirm) != null)
     {
       HandleCommand(UIDialogEquipInfoCmd.FormatShowSaleConfirm(ssl));
       return true;
     }
     
     GUIDialogEquipInfoShowEquipSale sso;
     if ((sso = special as GUIDialogEquipInfoShowEquipSale) != null)
     {
       HandleCommand(UIDialogEquipInfoCmd.FormatShowEquipSale(sso));
       return true;
     }

     return false;
   }
   
   /// <summary>
   /// Pushing flies the dialog in from the right and popping flies it in from the left, with hides
   /// mirrored. ResetHide snaps it back without animating, and any other value yields nothing.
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
   }
   
   public ICollection<Type> GetCommandTypes()
   {
     return COMMAND_TYPES;
   }
   
   /// <summary>
   /// Dropping stack and cmd makes later cancel calls no-ops.
   /// </summary>
   public void Hide()
   {
     gameObject.SetActiveEx(false);
     stack = null;
     cmd = null;
     Singleton<UIEscapeMan>.Instance.Remove(this);
   }
   
   public System.Object Command
   {
     get
     {
       return cmd;
     }
   }
   
   /// <summary>
   /// Picks exactly one action button. An equipped item gets Ok. An owned, unequipped item gets
   /// Equip. An unowned item with no forge materials gets the low link button, and an unowned item
   /// with materials gets Forge. Example: not equipped and 3 owned gives cnt=3 and lforge=true, and
   /// infoLabel uses key "...hasgot.1" with "3". If the config entry is missing, the labels are
   /// blanked and a warning is logged.
   /// </summary>
   private void RefreshEquipFormulaShow()
   {
     ConfEquipItem item = Config.Get<ConfEquipItem>(cmd.itemId);
     if (item != null)
     {
       nameLabel.SetTextEx(item.Name);
       icon.SetIcon(item.ToDisplayIconEx());
       
       equipDescLabel.SetTextEx(item.Tips);
        
       int cnt = cmd.hasEquiped ? 0 : Bean<ItemMan>.Instance.CountItem(cmd.itemId);
        
       bool lequip = cmd.hasEquiped;
       bool lforge = cmd.hasEquiped ? false : (cnt > 0);
       bool llink = false;
       bool lstu = false;
        
       if (cmd.hasEquiped == false && cnt == 0)
       {
         llink = item.forge_materials_needed == null || item.forge_materials_needed.Length == 0;
         lstu = !llink;
       }
       
       infoLabel.SetTextEx(lequip ? string.Empty : Locale.L("mainmenu.equip.info.hasgot." + (cnt > 0 ? "1" : "0"), cnt.ToString()));
       btnOk.SetActiveEx(lequip);
       btnForge.SetActiveEx(lstu);
       btnEquip.SetActiveEx(lforge);
       btnLinkLow.SetActiveEx(llink);
       
       // Mirrors the visible buttons into the Cmd, so the click handlers enforce the same decision
       // as the layout.
       cmd.letEquip = lforge;
       cmd.letForgeFormula = lstu;
       cmd.letLink = llink;
        
       equipPropertyLabel.SetTextEx(item.FormatPropertyDesc());
        
       // The card must exist, because its level is compared below.
       DataCard dcard = Bean<GameData>.Instance.net.card.FindCard(cmd.relatedCardSerial);
       Global.Assert(dcard != null);
        
       formulaEquipLevelSatisfied = true;
       // Example: with card_level_need 20 and dcard.lv 15, the third branch runs. The flag turns
       // false, and a later Equip click only shows a float message.
       if (lforge && item.card_level_need <= dcard.lv)
       {
         equipLevelLabel.SetTextEx(Locale.L("mainmenu.equip.info.tip.equip"));
       }
       else if (item.card_level_need <= dcard.lv)
       {
         equipLevelLabel.SetTextEx(Locale.L("mainmenu.equip.info.tip.level.satisfy", item.card_level_need.ToString()));
       }
       else
       {
         formulaEquipLevelSatisfied = false;
         equipLevelLabel.SetTextEx(Locale.L("mainmenu.equip.info.tip.level.unsatisfy", item.card_level_need.ToString()));
       }
     }
     else
     {
       nameLabel.SetTextEx("Error");
       infoLabel.SetTextEx(string.Empty);
       icon.SetEmpty();
       equipPropertyLabel.SetTextEx(string.Empty);
       equipDescLabel.SetTextEx(string.Empty);
       equipLevelLabel.SetTextEx(string.Empty);
       LogMan.Warning("RefreshEquipFormulaShow, Cannot find ConfEquipItem conf of id:" + cmd.itemId);
     }
   }
   
   /// <summary>
   /// Sell button visibility and the price text both follow can_sell; an unsellable item shows the
   /// localized no-sell text instead of a price.
   /// </summary>
   private void RefreshSoulStoneSaleShow()
   {
     ConfSpecialItem item = Config.Get<ConfSpecialItem>(cmd.itemId);
     if (item != null)
     {
       nameLabel.SetTextEx(item.Name);
       infoLabel.SetTextEx(string.Empty);
       icon.SetIcon(item.ToDisplayIconEx());
       equipDescLabel.SetTextEx(item.Tips);
       btnSell.SetActiveEx(item.can_sell);
       stonePriceLabel.SetTextEx(item.can_sell ? item.sell_money.ToString() : Locale.L("mainmenu.equip.no.sell"));
     }
     else
     {
       nameLabel.SetTextEx("Error");
       infoLabel.SetTextEx(string.Empty);
       icon.SetEmpty();
       equipDescLabel.SetTextEx(string.Empty);
       stonePriceLabel.SetTextEx(string.Empty);
       LogMan.Warning("RefreshEquipStoneSaleShow, Cannot find ConfEquipMaterialItem conf of id:" + cmd.itemId);
     }
   }
   
   private void RefreshEquipStoneSaleShow()
   {
     ConfEquipMaterialItem item = Config.Get<ConfEquipMaterialItem>(cmd.itemId);
     if (item != null)
     {
       nameLabel.SetTextEx(item.Name);
       infoLabel.SetTextEx(string.Empty);
       icon.SetIcon(item.ToDisplayIconEx());
       equipDescLabel.SetTextEx(item.Tips);
       btnSell.SetActiveEx(item.can_sell);
       
       // Stone materials offer the forge-jump button in place of the detail button.
       bool _stoneMaterial = item.material_type == ConfEquipMaterialItem.Type.MATERIAL_TYPE_STONE;
       btnDetail.SetActiveEx(!_stoneMaterial);
       btnEquipStoneForge.SetActiveEx(_stoneMaterial);
       
       stonePriceLabel.SetTextEx(item.can_sell ? item.sell_money.ToString() : Locale.L("mainmenu.equip.no.sell"));
     }
     else
     {
       nameLabel.SetTextEx("Error");
       infoLabel.SetTextEx(string.Empty);
       icon.SetEmpty();
       equipDescLabel.SetTextEx(string.Empty);
       stonePriceLabel.SetTextEx(string.Empty);
       LogMan.Warning("RefreshEquipStoneSaleShow, Cannot find ConfEquipMaterialItem conf of id:" + cmd.itemId);
     }
   }
   
   /// <summary>
   /// Sale quantity state for the +/-/max buttons; it is reset to 1 each time the sale-confirm mode
   /// is shown.
   /// </summary>
   int nowCount = 1;
   int maxCount = 1;
   private void RefreshSaleConfirmShow()
   {
     nowCount = 1;
     maxCount = 1;
     
     ConfItem item = Config.Get<ConfItem>(cmd.itemId);
     if (item != null)
     {
       // The upper bound is the owned count, and RefreshSellCount clamps nowCount against it right
       // away.
       maxCount = Bean<ItemMan>.Instance.CountItem(cmd.itemId);
       RefreshSellCount();
       
       nameLabel.SetTextEx(item.Name);
       infoLabel.SetTextEx(string.Empty);
       icon.SetIcon(item.ToDisplayIconEx());
       
       // Reset before reading the new item, so an earlier item's price is never reused.
       onePrice = 0;
       
       if (item.can_sell)
       {
         onePrice = item.sell_money;
       }
       
       if (onePrice > 0)
       {
         stonePriceLabel.SetTextEx(onePrice.ToString());
         priceAllLabel.SetTextEx((nowCount * onePrice).ToString());
       }
       else
       {
         stonePriceLabel.SetTextEx("No Data");
         priceAllLabel.SetTextEx("No Data");
       }
     }
     else
     {
       nameLabel.SetTextEx("Error");
       infoLabel.SetTextEx(string.Empty);
       icon.SetEmpty();
       stonePriceLabel.SetTextEx(string.Empty);
       priceAllLabel.SetTextEx(string.Empty);
       LogMan.Warning("RefreshSaleConfirmShow, Cannot find ConfItem conf of id:" + cmd.itemId);
     }
   }
   
   /// <summary>
   /// Total is count times unit price; for example, 3 items at 50 shows 150.
   /// </summary>
   private void RefreshAllPriceLabel()
   {
     if (onePrice > 0)
     {
       priceAllLabel.SetTextEx((nowCount * onePrice).ToString());
     }
     else
     {
       priceAllLabel.SetTextEx("No Data");
     }
   }
   
   /// <summary>
   /// Keeps nowCount within 1..maxCount. With maxCount 5, Add at 5 goes to 6 and is clamped back to
   /// 5, and Sub at 1 goes to 0 and is clamped back to 1.
   /// </summary>
   private void RefreshSellCount()
   {
     nowCount = Mathf.Clamp(nowCount, 1, maxCount);
     numLabel.SetTextEx(string.Format("{0}/{1}", nowCount.ToString(), maxCount.ToString()));
   }
   
   private void RefreshEquipSaleShow()
   {
     ConfEquipItem item = Config.Get<ConfEquipItem>(cmd.itemId);
     if (item != null)
     {
       nameLabel.SetTextEx(item.Name);
       infoLabel.SetTextEx(string.Empty);
       icon.SetIcon(item.ToDisplayIconEx());
       
       equipPropertyLabel.SetTextEx(item.FormatPropertyDesc());
       equipDescLabel.SetTextEx(item.Tips);
       btnSell.SetActiveEx(item.can_sell);
       stonePriceLabel.SetTextEx(item.can_sell ? item.sell_money.ToString() : Locale.L("mainmenu.equip.no.sell"));
     }
     else
     {
       nameLabel.SetTextEx("Error");
       infoLabel.SetTextEx(string.Empty);
       icon.SetEmpty();
       equipPropertyLabel.SetTextEx(string.Empty);
       equipDescLabel.SetTextEx(string.Empty);
       stonePriceLabel.SetTextEx(string.Empty);
       LogMan.Warning("RefreshEquipSaleShow, Cannot find ConfEquipItem conf of id:" + cmd.itemId);
     }
   }
   
   /// <summary>
   /// Each navigation handler checks the Cmd's Allow method for the current mode, so a click
   /// outside the allowed modes does nothing.
   /// </summary>
   private void OnUIGotoSellConfirm()
   {
     if (cmd.AllowUIGotoSellConfirm())
     {
       Bean<SceneMainMenu>.Instance.ShowDialogStoneSaleConfirm(cmd.itemId);
     }
   }
   
   private void OnUIGotoDetail()
   {
     if (cmd.AllowUIGotoDetail())
     {
       Bean<SceneMainMenu>.Instance.ShowDialogEquipDetail(cmd.itemId);
     }
   }
   
   /// <summary>
   /// Looks for the first equip item of the same color whose forge materials include this material.
   /// If none is found, it searches equip material items the same way. The first match in
   /// enumeration order opens the forge dialog, and no match opens nothing.
   /// </summary>
   private void OnUIGotoEquipForge()
   {
     ConfEquipMaterialItem stuItem = Config.Get<ConfEquipMaterialItem>(cmd.itemId, false);
     if (stuItem == null)
     {
       return;
     }
     
     int targetEquipItemId = 0;
     bool got = false;
     
     foreach (ConfEquipItem conf in Config.equipitems.Values)
     {
       if (conf.color != stuItem.color)
       {
         continue;
       }
       
       if (conf.forge_materials_needed == null || conf.forge_materials_needed.Length == 0)
       {
         continue;
       }
       
       foreach (ConfEquipItem.ForgeMaterial m in conf.forge_materials_needed)
       {
         if (m.material_id == stuItem.itemid)
         {
           targetEquipItemId = conf.itemid;
           got = true;
           break;
         }
       }
       
       if (got)
       {
         break;
       }
     }
     
     if (got == false)
     {
       foreach (ConfEquipMaterialItem conf in Config.equipmaterialitems.Values)
       {
         if (conf.color != stuItem.color)
         {
           continue;
         }
         
         if (conf.forge_materials_needed == null || conf.forge_materials_needed.Length == 0)
         {
           continue;
         }
         
         foreach (ConfEquipMaterialItem.ForgeMaterial m in conf.forge_materials_needed)
         {
           if (m.material_id == stuItem.itemid)
           {
             targetEquipItemId = conf.itemid;
             got = true;
             break;
           }
         }
         
         if (got)
         {
           break;
         }
       }
     }
     
     if (got)
     {
       Bean<SceneMainMenu>.Instance.ShowDialogEquipForge(targetEquipItemId);
     }
   }
   
   private void OnUIGotoLink()
   {
     if (cmd.AllowUIGotoLink())
     {
       // Soul stones open the card-stone link dialog; every other allowed mode opens the
       // equipment-stone link dialog.
       if (cmd.state == STATUS_STATE.STATE_SOUL_STONE_SALE)
         Bean<SceneMainMenu>.Instance.ShowCardStoneLinkDialog(cmd.itemId);
       else
         Bean<SceneMainMenu>.Instance.ShowEquipStoneLinkDialog(cmd.itemId, 0, 0);
     }
   }
   
   private void OnSellConfirm()
   {
     if (IconShowGoing)
     {
       return;
     }
     // Set before starting the coroutine, so a second click made before the coroutine runs is
     // already ignored.
     IconShowGoing = true;
     Co.Start(SubmitSellItem());
   }
   
   private IEnumerator SubmitSellItem()
   {
     IconShowGoing = true;
     // Created before the commit so it can afterwards show any award the sale produced.
     AwardTracker at = new AwardTracker();
     // Re-clamps the quantity so the committed count is within 1..maxCount.
     RefreshSellCount();
     yield return Bean<ItemMan>.Instance.CommitCardEquipSell(cmd.itemId, nowCount).Wait();
     yield return at.ShowIfAnyAwardGot(string.Empty, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
     // Broadcasts so other views refresh their role and item data after the sale.
     Bean<RoleMan>.Instance.BroadCastChangeEvent();
     Bean<ItemMan>.Instance.BroadCastChangeEvent();
     IconShowGoing = false;
     
     // The stack is cleared immediately, and then the dialog pops itself through OnCancelClick.
     if (stack != null)
     {
       stack.ClearImmediate();
     }
     
     OnCancelClick();
   }
   
   /// <summary>
   /// Declaration order matters, because HandleCommand casts the value straight to
   /// equipInfoStatus's index.
   /// </summary>
   public enum STATUS_STATE
   {
     STATE_EQUIP_FORMULA, // 装备图纸
     STATE_SOUL_STONE_SALE, // 灵石出售
     STATE_EQUIP_STONE_SALE, // 装备强化石出售
     STATE_SALE_CONFIRM,// 出售物品确认
     STATE_EQUIP_SALE// 出售装备确认
   }
   
   /// <summary>
   /// The request the dialog works on. The let fields are not inputs: HandleCommand clears them and
   /// RefreshEquipFormulaShow fills them.
   /// </summary>
   public class Cmd
   {
     public STATUS_STATE state = STATUS_STATE.STATE_EQUIP_FORMULA;
     public int itemId;
     public long relatedCardSerial;
     public bool hasEquiped;
     public int equipIndex;
     
     public bool letEquip;
     public bool letForgeFormula;
     public bool letLink;
     
     public bool AllowUIGotoSellConfirm()
     {
       return this.state == STATUS_STATE.STATE_EQUIP_SALE ||
         this.state == STATUS_STATE.STATE_EQUIP_STONE_SALE ||
         this.state == STATUS_STATE.STATE_SOUL_STONE_SALE;
     }
     
     public bool AllowUIGotoDetail()
     {
       return this.state == STATUS_STATE.STATE_EQUIP_SALE ||
         this.state == STATUS_STATE.STATE_EQUIP_STONE_SALE;
     }
     
     /// <summary>
     /// Formula mode allows linking only when RefreshEquipFormulaShow found an unowned item that
     /// has no forge materials.
     /// </summary>
     public bool AllowUIGotoLink()
     {
       return this.state == STATUS_STATE.STATE_EQUIP_SALE ||
         this.state == STATUS_STATE.STATE_EQUIP_STONE_SALE ||
         this.state == STATUS_STATE.STATE_SOUL_STONE_SALE ||
         (this.state == STATUS_STATE.STATE_EQUIP_FORMULA && this.letLink);
     }
     
     public bool AllowEquipEquip()
     {
       return this.letEquip;
     }
     
     public bool AllowEquipShowForgeFormula()
     {
       return this.letForgeFormula;
     }
   }
   
   private void OnBtnForge()
   {
     if (cmd.AllowEquipShowForgeFormula())
     {
       Bean<SceneMainMenu>.Instance.ShowDialogEquipForge(cmd.itemId);
     }
   }
   
   private void OnNormalOk()
   {
     OnCancelClick();
   }
   
   /// <summary>
   /// Time of the last accepted equip click, in TimeMan's CurTime units.
   /// </summary>
   private long lastBtnClickTime = 0;
   
   private void OnBtnEquip()
   {
     // Throttle: a click less than one unit after the last accepted one is dropped, and the
     // timestamp moves only when a click is accepted.
     if (Bean<TimeMan>.Instance.CurTime() - lastBtnClickTime < 1L)
     {
       return;
     }
    
     lastBtnClickTime = Bean<TimeMan>.Instance.CurTime();
    
     if (cmd.AllowEquipEquip())
     {
       if (formulaEquipLevelSatisfied)
       {
         Co.Start(SubmitEquipItem());
       }
       else
       {
         Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.equip.info.equip.level.unsatisfy"));
       }
     }
   }

   /// <summary>
   /// The task result arrives through the callback. If the commit is not accepted or no result came
   /// back, the flag is cleared and the dialog stays open. On success, it shows a message,
   /// broadcasts the change and closes.
   /// </summary>
   private IEnumerator SubmitEquipItem()
   {
     IconShowGoing = true;
     TaskCardEquipEquip.Result result = null;
     WaitResult<CommitResult> commitResult = Bean<CardMan>.Instance.CommitCardEquipEquip(cmd.relatedCardSerial, cmd.itemId, cmd.equipIndex, x => result = x);
     yield return commitResult.Wait();
     if (commitResult.Result.IsAccpeted == false || result == null)
     {
       IconShowGoing = false;
       yield break;
     }

     Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.equip.taskequipequip.ok"));
     Bean<RoleMan>.Instance.BroadCastChangeEvent();
     Bean<ItemMan>.Instance.BroadCastChangeEvent();
     IconShowGoing = false;
     OnCancelClick();
   }
   
   /// <summary>
   /// All three count buttons follow the same pattern: change the count, clamp it and redisplay it,
   /// then recompute the total.
   /// </summary>
   private void OnCountAdd()
   {
     nowCount++;
     RefreshSellCount();  
     RefreshAllPriceLabel();   
   }
   
   private void OnCountSub()
   {
     nowCount--;
     RefreshSellCount();
     RefreshAllPriceLabel();
   }
   
   private void OnCountMax()
   {
     nowCount = maxCount;
     RefreshSellCount();
     RefreshAllPriceLabel();
   }
}
