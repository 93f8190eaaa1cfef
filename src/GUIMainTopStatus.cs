/*
 * Keeps the main screen's top-left status bar in step with game data. It shows the name, currency,
 * stamina, level, VIP level and leader card. Update polls every frame, and UpdateView redraws a
 * part only when its cached old value differs or force is set. Start is guarded by started so Show
 * can run it early; it wires clicks that open shop purchase flows while the shop module is open.
 * Role status events also call UpdateView, and VIP data events add or remove a VIP level-up
 * effect. Show slides the bar 220 units and records the request in wantShow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;

// 主城左上角的状态条(头像, 经验, 体力, 钻石, 金券等)
public class GUIMainTopStatus : MonoBehaviour {
    /// <summary>
    /// Foreground sprite names for the stamina bar; the second one is used while stamina is full.
    /// </summary>
    private const string SPBG_NORMAL = "common_progress_a01_foreground";
    private const string SPBG_OVER = "common_progress_a02_foreground";

    // 经验进度标记
    public GameObject expFlag;

    // 经验条显示
    public UISlider barExp;

    // 体力条显示
    public UISlider barSp;

    // 钻石数量显示
    public UILabel txtCoin;

    // 金钱数量显示
    public UILabel txtMoney;

    // 玩家昵称显示
    public UILabel txtName;

    // 体力显示
    public UILabel txtSp;

    // 玩家等级显示
    public UILabel txtLv;

    // 玩家VIP等级显示
    public UILabel txtVipLv;

    // 精力前景图片
    public UISprite spFGSprite;

    // 经验按钮
    public Collider buttonExp;

    // 体力按钮, 跳转到购买界面
    public Collider buttonSp;

    // 钻石按钮, 跳转到购买界面
    public Collider buttonCoin;

    // 金币按钮, 跳转到购买界面
    public Collider buttonMoney;

    // 玩家图标按钮, 显示角色提示
    public Collider buttonIcon;

    // 玩家头像按钮, 跳转到设置界面
    public Collider buttonSettings;

    // 主卡Icon容器
    public GameObject mainCard;

    // vip按钮
    public Collider vip;
    //VIP升级动效预设
    public GameObject vipEffect=null;
    //动效挂载的父节点
    public GameObject rootEffect = null;
    //动效比例修正
    public float gfxSignFlagScaleX=0f;
    public float gfxSignFlagScaleY=0f;
    private GUIMainContent uiMainContent;
    private GameObject mGo;
    private GUICardIcon iconMainCard;
 

    private bool started;

    /// <summary>
    /// Colours for the money text, indexed in ColorOfMoney by the money's digit count minus one,
    /// capped at the last entry.
    /// </summary>
    private readonly string[] moneyColors = new string[] {
        "FFFFFF", 
        "CCCCCC",
        "B0FFFF",
        "00BFFF",
        "1E90FF",
        "66CD00",
        "FFFF00",
        "EEC900",
        "FF7F00",
        "FF0000",
    };

    // 存储显示更新后的数值, 用于判断是否更改
    private int oldLv;
    private int oldVipLv;
    private int oldCoin;
    private int oldMoney;
    private int oldSp;
    private int oldSpMax;
    private int oldExp;
    private DataCard oldLeader;
    private int oldSpNextRecoverSeconds;
    private GameObject awardEffect;
    /// <summary>
    /// Stays null until the first Show call; until then Show compares against the object's
    /// activeSelf.
    /// </summary>
    private bool? wantShow;

    /// <summary>
    /// The started guard makes this safe to call twice, since Show may run it before Unity does.
    /// </summary>
    public void Start() {
        if (!started) {
            started = true;
            mGo = gameObject;
            iconMainCard = mainCard.GetComponent<GUICardIcon>();

            buttonSettings.OnClick(OnClickSettings);
            buttonSp.OnClick(OnClickSp);
            buttonCoin.OnClick(OnClickCoin);
            buttonMoney.OnClick(OnClickMoney);
            vip.OnClick(OnClickVip);

            // Holding the player icon shows the role tip while held and hides it on release; a
            // click shows it with forClick set.
            buttonIcon.gameObject.OnHoldTip((b) => SetTipVisible(b, false));
            buttonIcon.OnClick(() => SetTipVisible(true, true));
        }
    }

    // 显示状态条
    public void Show(bool show, bool immediate = false) {
        // Show can arrive before Unity calls Start, and mGo is assigned only in Start.
        if (!started) {
            Start();
        }

        // Nothing happens unless the request differs from the last one. For example, with wantShow
        // null and the object active, Show(true) does nothing.
        if ((wantShow ?? mGo.activeSelf) != show) {
            wantShow = show;
            if (immediate) {
                gameObject.SetActive(show);
            } else {
                Co.Start(ShowAnim(show));
            }

            if (show) {
                // Forced so every part is redrawn even when the cached values already match.
                UpdateView(true);
            }

            //根据VIP信息去决定显示还是关闭升级显示动效
            OnVipDataChanged();            
        }
    }

    // 初始化父节点对各节点的控制进行初始化
    public void Init(GUIMainContent uiMainContent) {
        this.uiMainContent = uiMainContent;
    }

    //显隐动画
    private IEnumerator ShowAnim(bool show) {
        if (show) {
            gameObject.SetActive(true);
            yield return AnimationController.Move.MoveOffsetReverse(gameObject, new Vector3(0, 220, 0), 0.3f);
        } else {
            yield return AnimationController.Move.MoveOffset(gameObject, new Vector3(0, 220, 0), 0.3f);
            // If Show(true) arrives while this hide slide is running, wantShow is true again and
            // the object stays active.
            if (wantShow == false) gameObject.SetActive(false);
        }
    }

    protected void Awake() { RegisterEvents(); }

    protected void OnDestroy() { UnregisterEvents(); }

    private void RegisterEvents () {
        // 监听Role状态改变
        Bean<RoleMan>.Instance.OnRoleStatusChange += OnRoleStatusChange;

        // vip等级变化
        Bean<VipMan>.Instance.OnVipDataChange += OnVipDataChanged;
    }

    private void UnregisterEvents() {
        // 停止监听Role状态改变
        Bean<RoleMan>.Instance.OnRoleStatusChange -= OnRoleStatusChange;

        // vip等级变化
        Bean<VipMan>.Instance.OnVipDataChange -= OnVipDataChanged;
    }

    private void OnRoleStatusChange() {
        if (started) {
            UpdateView();
        }
    }

    private void OnVipDataChanged()
    {
        if (started)
        {
            var gameData = Bean<GameData>.Instance;
            gameData.net.vip.RefreshVipExp(gameData.net.vip.vip_exp);            
            // VIP experience is refreshed from its own stored value first. The effect is shown
            // when VipLevel is above vip_gain_level and removed otherwise.
            ShowAwardEffect(gameData.net.vip.vip_gain_level < gameData.net.vip.VipLevel);
        }
    }

    protected void Update() {
        UpdateView();
        // Runs every frame, so the cached old values keep this from relabelling unchanged parts;
        // TaskMan is also ticked from here.
        Bean<TaskMan>.Instance.Update();
    }

    // 刷新显示
    private void UpdateView(bool force = false) {
        // Nothing is drawn until a role exists, so the bar keeps its previous content.
        if (Bean<UserMan>.Instance.HasRole()) {
            var gameData = Bean<GameData>.Instance;
            // 昵称显示
            txtName.SetTextEx(gameData.net.role.name);

            // 钻石显示
            if (force || oldCoin != gameData.net.role.cash) {
                oldCoin = gameData.net.role.cash;
                txtCoin.SetTextEx(gameData.net.role.cash);
            }

            // 金钱显示
            if (force || oldMoney != gameData.net.role.money) {
                oldMoney = gameData.net.role.money;
                txtMoney.SetTextEx(gameData.net.role.money, ColorOfMoney(gameData.net.role.money));
            }

            // 精力显示
            var newSpNextRecoverSeconds = (int)gameData.net.role.SpNextRecoverSpan.TotalSeconds;
            if (force || oldSp != gameData.net.role.sp 
              || oldSpMax != gameData.net.role.SpMax || newSpNextRecoverSeconds != oldSpNextRecoverSeconds) {
                oldSp = gameData.net.role.sp;
                oldSpMax = gameData.net.role.SpMax;
                oldSpNextRecoverSeconds = newSpNextRecoverSeconds;

                if (gameData.net.role.IsSpFull) {
                    txtSp.SetTextEx(Locale.L("mainmenu.role.sp.full", gameData.net.role.sp, gameData.net.role.SpMax));
                    spFGSprite.spriteName = SPBG_OVER;
                } else {
                    txtSp.SetTextEx(Locale.L("mainmenu.role.sp.recover", 
                        TimeUtil.FormatTimeSpanDetailByMS(gameData.net.role.SpNextRecoverSpan), 
                        gameData.net.role.sp, gameData.net.role.SpMax));
                    spFGSprite.spriteName = SPBG_NORMAL;
                }
                // For example, 30 stamina out of 120 gives a bar value of 0.25.
                barSp.sliderValue = (float)gameData.net.role.sp / (float)gameData.net.role.SpMax;
            }

            // 等级显示
            if (force || oldLv != gameData.net.role.level || oldExp != gameData.net.role.exp) {
                oldLv = gameData.net.role.level;
                txtLv.SetTextEx(Locale.L("mainmenu.role.lv", gameData.net.role.level));

                oldExp = gameData.net.role.exp;

                // 0-1
                // 当前等级的经验显示
                expFlag.SetActiveEx(false);
                barExp.sliderValue = (float)gameData.net.role.exp / (float)gameData.net.role.ExpMax;
                var showExpFlag = (barExp.sliderValue > 0 && barExp.sliderValue < 1);
                expFlag.SetActiveEx(showExpFlag);
                if (showExpFlag) {
                    // The flag is turned with the bar's fill; 0.25 gives 360 × 0.25 + 180 = 270
                    // degrees around the back axis.
                    expFlag.transform.localRotation = Quaternion.AngleAxis(360 * barExp.sliderValue + 180, Vector3.back);
                }
            }

            // vip等级显示
            if (force || oldVipLv != gameData.net.vip.VipLevel) {
                oldVipLv = gameData.net.vip.VipLevel;
                txtVipLv.SetTextEx(oldVipLv);

                // The VIP button's visibility is checked again only when the VIP level changes or
                // on a forced redraw.
                vip.SetActiveEx(Bean<SDKMan>.Instance.IsShopCashEnabled && !Bean<UserMan>.Instance.IsInBlockMode);
            }

            // Leader显示
            var newLeader = Bean<TeamMan>.Instance.DefaultTeam.Leader;
            // Compared by reference, so the icon is set again only when the leader object changes.
            // A null leader clears the sprite.
            if (force || oldLeader != newLeader) {
                oldLeader = newLeader;
                iconMainCard.SetAtlasAndSprite(newLeader == null ? null : newLeader.Icon);
                iconMainCard.SetVisible(true);
            }
        }
    }

    private void OnClickSettings() {
        Bean<Dravonix.Unity.SceneMainMenu>.Instance.NavigatorAdvance(new CmdSettings());
    }

    private void OnClickSp() {
        if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP)) {
            CmdShop.BuyRecoveryStamina();
        }
    }

    private void OnClickCoin() {
      //快速购买接口,是否需要额外判断
      if (uiMainContent == null || uiMainContent.CanAdvanceBuyCash) {
        if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP)) {
          CmdShop.BuyCash();
        }
      }
    }

    private void OnClickMoney() {
        if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP)) {
            Bean<DungeonMan>.Instance.NotifyTopStatusButtonClick();
            CmdShop.BuyMoney();
        }
    }

    private void OnClickVip() {
        if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP) && !Bean<UserMan>.Instance.IsInBlockMode) {
            Bean<DungeonMan>.Instance.NotifyTopStatusButtonClick();
            Bean<Dravonix.Unity.SceneMainMenu>.Instance.ShowDialogVip(false);
        }
    }

    private void SetTipVisible(bool isVisible, bool forClick = false) {
        Bean<UITipMan>.Instance.ShowIconTip(isVisible ? UIIconTip.RoleIconTip() : null, forClick);
    }

    private Color ColorOfMoney(int money) {
        // 1 - 10
        int level = money >= 1 ? Math.Min(moneyColors.Length - 1, (int)Math.Log10(money)) : 0;
        return NGUITools.ParseColor(moneyColors[level], 0);
    }

    private Color ColorOfSp() {
        return Bean<GameData>.Instance.net.role.sp >= Bean<GameData>.Instance.net.role.SpMax ? Color.red : Color.white;
    }

    //显示或者关闭等级升级的动效播放
    private void ShowAwardEffect(bool beShow)
    {
        if (beShow)
        {
            // The effect is created once and reused. After Destroy, the field compares equal to
            // null, so the next show creates a new one.
            if (awardEffect == null) awardEffect = Instantiate(vipEffect) as GameObject;
            if (awardEffect != null)
            {                
                awardEffect.SetActiveEx(true);
                // The effect is re-parented and rescaled on every show, using the inspector scale
                // fields.
                OUTools.AddChild(rootEffect, awardEffect);
                awardEffect.transform.localScale = new Vector3(gfxSignFlagScaleX, gfxSignFlagScaleY, 1f);
            }
        }
        else
        {
            Destroy(awardEffect);
        }
    }
}
