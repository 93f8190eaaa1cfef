/*
 * Drives the main menu's bottom navigation bar. Start wires five colliders to click handlers on
 * the SceneMainMenu singleton and fills two maps keyed by module, one for the buttons and one for
 * their count badges. Events from the card, item, friend, mail and role managers recount the
 * badges. Dungeon state changes re-check which modules are open, darkening closed buttons and
 * hiding their badges. Highlighting uses UIStatus.CurrentStatus, 1 for the chosen tab and 0 for
 * every other one, so at most one tab is lit. Show either toggles the object at once or slides it
 * 150 units over 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

// 主界面下方的按钮导航条
public class GUIMainNavigator : MonoBehaviour {
    // 卡片背包按钮
    public Collider btnCardBag;
    // 装备背包按钮
    public Collider btnItemBag;
    // 关卡地图按钮
    public Collider btnMap;
    // 商店按钮
    public Collider btnShop;
    // 社交按钮
    public Collider btnSocial;

    // 对应卡片背包按钮上面的小圆点提示
    public GUINewIndicator indicatorCardBag;
    // 对应装备背包按钮上面的小圆点提示
    public GUINewIndicator indicatorItemBag;
    // 对应商店按钮上面的小圆点提示
    public GUINewIndicator indicatorShop;
    // 对应社交按钮上面的小圆点提示
    public GUINewIndicator indicatorSocial;

    // Module NAME 和 按钮属性
    private Dictionary<ModuleName, Collider> buttons = new Dictionary<ModuleName, Collider> ();

    // Module NAME 和 指示器的属性
    private Dictionary<ModuleName, GUINewIndicator> indicators = new Dictionary<ModuleName, GUINewIndicator> ();

    /// <summary>
    /// Order matters here. Handlers are wired, then both maps are filled, and only then are the
    /// badges and access state refreshed once, so the bar matches the current data before any event
    /// arrives.
    /// </summary>
    public void Start() {
        var mainMenu = Bean<SceneMainMenu>.Instance; 
        btnCardBag.OnAccessLimitedClick(ModuleName.MODULE_NAME_CARD_BAG, mainMenu.TryNavigatorResetCardBag);
        btnItemBag.OnAccessLimitedClick(ModuleName.MODULE_NAME_ITEM_BAG, mainMenu.TryNavigatorResetItemBag);
        // Wrapped in a lambda because TryNavigatorResetRegionMap takes an argument; it is given
        // null here.
        btnMap.OnAccessLimitedClick(ModuleName.MODULE_NAME_MAP, () => mainMenu.TryNavigatorResetRegionMap(null));
        btnShop.OnAccessLimitedClick(ModuleName.MODULE_NAME_SHOP, mainMenu.TryNavigatorResetShop);
        btnSocial.OnAccessLimitedClick(ModuleName.MODULE_NAME_SOCIAL, mainMenu.TryNavigatorResetSocial);

        buttons[ModuleName.MODULE_NAME_CARD_BAG] = btnCardBag;
        buttons[ModuleName.MODULE_NAME_ITEM_BAG] = btnItemBag;
        buttons[ModuleName.MODULE_NAME_MAP] = btnMap;
        buttons[ModuleName.MODULE_NAME_SHOP] = btnShop;
        buttons[ModuleName.MODULE_NAME_SOCIAL] = btnSocial;

        indicators[ModuleName.MODULE_NAME_CARD_BAG] = indicatorCardBag;
        indicators[ModuleName.MODULE_NAME_ITEM_BAG] = indicatorItemBag;
        // The map button has no badge, but the key is still stored with null so the
        // indicators[module] lookup in OnAccessChange finds an entry for every key in buttons.
        indicators[ModuleName.MODULE_NAME_MAP] = null;
        indicators[ModuleName.MODULE_NAME_SHOP] = indicatorShop;
        indicators[ModuleName.MODULE_NAME_SOCIAL] = indicatorSocial;

        // Both maps must be filled before this point, because OnAccessChange walks buttons.Keys
        // and indexes indicators with each key.
        OnIndicatorChange();
        OnAccessChange();
    }

    private IEnumerable<Collider> Buttons() { return buttons.Values; }

    public void Show(bool show, bool immediate = false) {
        if (immediate) {
            gameObject.SetActive(show);
        } else {
            Co.Start(ShowAnim(show));
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDestroy ties the handlers to this object's lifetime.
    /// Awake runs before Start, so a dungeon event in between walks an empty button map and changes
    /// nothing.
    /// </summary>
    protected void Awake() { RegisterEvents(); }

    protected void OnDestroy() { UnregisterEvents(); }

    private void RegisterEvents() {
        // 监听通知指示器刷新
        Bean<CardMan>.Instance.OnCardPackChange += OnIndicatorChange;
        Bean<ItemMan>.Instance.OnItemPackChanged += OnIndicatorChange;
        Bean<FriendMan>.Instance.OnFriendDataChange += OnIndicatorChange;
        Bean<MailMan>.Instance.OnMailDataChange += OnIndicatorChange;
        Bean<RoleMan>.Instance.OnRoleStatusChange += OnIndicatorChange;

        // 监听地下城状态的更改
        Bean<DungeonMan>.Instance.OnDungeonStateChanged += OnAccessChange;
    }

    private void UnregisterEvents() {
        // 停止监听通知指示器刷新
        Bean<CardMan>.Instance.OnCardPackChange -= OnIndicatorChange;
        Bean<ItemMan>.Instance.OnItemPackChanged -= OnIndicatorChange;
        Bean<FriendMan>.Instance.OnFriendDataChange -= OnIndicatorChange;
        Bean<MailMan>.Instance.OnMailDataChange -= OnIndicatorChange;
        Bean<RoleMan>.Instance.OnRoleStatusChange -= OnIndicatorChange;

        // 停止监听地下城状态的更改
        Bean<DungeonMan>.Instance.OnDungeonStateChanged -= OnAccessChange;
    }

    // 显示卡片背包状态
    public void ActiveBtnCardBag() { ActivateButtonAndInactivateElse(btnCardBag); }

    // 显示装备背包状态
    public void ActiveBtnItemBag() { ActivateButtonAndInactivateElse(btnItemBag); }

    // 显示世界地图状态
    public void ActiveBtnGlobalMap() { ActivateButtonAndInactivateElse(btnMap); }

    // 显示商店状态
    public void ActiveBtnShop() { ActivateButtonAndInactivateElse(btnShop); }

    // 显示社交按钮状态
    public void ActiveBtnSocial() { ActivateButtonAndInactivateElse(btnSocial); }

    // 取消任何按钮状态
    public void InactiveAllBtns() { ActivateButtonAndInactivateElse(null); }

    // 获取某个按钮的位置Transform
    public Transform TransOfButton(ModuleName module) { return buttons.ContainsKey(module) ? buttons[module].transform : null; }

    /// <summary>
    /// Each badge is updated only while its module is open; a closed module's badge is left alone
    /// here and hidden by OnAccessChange instead. The local count is reused for each module in
    /// turn.
    /// </summary>
    private void OnIndicatorChange() {
        var count = 0;

        // 刷新卡片背包
        if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_CARD_BAG)) {
            // The card bag badge sums new and summonable cards, so 2 new plus 1 summonable shows
            // 3.
            count = Bean<CardMan>.Instance.TotalCountOfNew() + Bean<CardMan>.Instance.TotalCountOfSummonable();
            indicatorCardBag.SetNum(count);
        }

        // 刷新装备背包
        if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_ITEM_BAG)) {
            count = Bean<ItemMan>.Instance.TotalCountOfNew();
            indicatorItemBag.SetNum(count);
        }

        // 刷新商店
        if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP)) {
            // The shop badge count is read from the role data in GameData rather than from a
            // manager.
            count = Bean<GameData>.Instance.net.role.TotalCountOfNew();
            indicatorShop.SetNum(count);
        }

        // 刷新社交
        if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SOCIAL)) {
            // The social badge adds friend and mail notifications, so 1 friend notification plus 4
            // mail notifications shows 5.
            count = Bean<FriendMan>.Instance.CountNotification() + Bean<MailMan>.Instance.CountNotification();
            indicatorSocial.SetNum(count);
        }
    }

    /// <summary>
    /// Closing a module darkens its button and hides its badge. Reopening only removes the
    /// darkening; the badge stays hidden until the next indicator event calls SetNum with a count
    /// above zero.
    /// </summary>
    private void OnAccessChange() {
        foreach (var module in buttons.Keys)
        {
            var enabled = Bean<DungeonMan>.Instance.IsModuleOpened(module);
            SetButtonEnabled(buttons[module], enabled);
            SetIndicatorEnabled(indicators[module], enabled);
        }
    }

    // 显示某个按钮的可用或者不可用状态
    private void SetButtonEnabled(Collider btn, bool enable) {
        // The UIStatus component is read without a null check, so every navigation button must
        // carry one.
        var uiStatus = btn.GetComponent<UIStatus>();
        // If the button being closed is the highlighted tab, the highlight moves to the map tab so
        // no locked tab stays selected.
        if (uiStatus.CurrentStatus == 1 && !enable) {
            ActiveBtnGlobalMap();
        }
        btn.gameObject.SetDarkenEx(!enable);
    }

    // 显示某个指示器是否可用
    private void SetIndicatorEnabled(GUINewIndicator indicator, bool enable) {
        // This is false for the map's null entry, and Unity's bool conversion of a destroyed
        // object is false too.
        if (indicator && !enable) {
            indicator.SetActiveEx(false);
        }
    }

    // 激活某个按钮的状态, 同时取消其他按钮的激活状态
    private void ActivateButtonAndInactivateElse(Collider activeButton) {
        // Each button is compared with the target. A null target, as passed by InactiveAllBtns,
        // matches none, so every button is set to status 0.
        foreach (var x in Buttons())
        {
            if (x == activeButton) {
                ActiveButton(x);
            } else {
                InactiveButton(x);
            }
        }
    }

    // 激活某按钮的状态
    private void ActiveButton(Collider btn) {
        // A button without UIStatus is skipped, so it keeps whatever status it had.
        var uiStatus = btn.GetComponent<UIStatus>();
        if (uiStatus) {
            uiStatus.CurrentStatus = 1;
        }
    }

    // 取消某按钮状态
    private void InactiveButton(Collider btn) {
        var uiStatus = btn.GetComponent<UIStatus>();
        if (uiStatus) {
            uiStatus.CurrentStatus = 0;
        }
    }
    
    // 控制面板, 显隐动画
    private IEnumerator ShowAnim(bool show) {
        // When showing, the object is activated first so the slide is visible; when hiding, it is
        // deactivated only after the 0.3 second slide of 150 units has finished.
        if (show) {
            gameObject.SetActive(true);
            yield return AnimationController.Move.MoveOffsetReverse(gameObject, new Vector3(0, -150, 0), 0.3f);
        } else {
            yield return AnimationController.Move.MoveOffset(gameObject, new Vector3(0, -150, 0), 0.3f);
            gameObject.SetActive(false);
        }
    }
}
