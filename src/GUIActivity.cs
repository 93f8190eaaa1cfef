/*
 * Drives the activity screen with four tabs (sign-in, login, collection and chapter awards), where
 * each tab button turns its own panel on and the other panels off. Show runs the one-time Start
 * itself, takes the Cmd, pushes this screen on the escape stack, opens the tab the Cmd names and
 * refreshes the red badge counts. Hide removes the escape entry and drops the Cmd. Handlers for
 * DungeonMan and ActivityMan events are added in Awake and removed in OnDestroy; they re-enable
 * tab buttons by module access and refresh the badges. A tab change runs as a coroutine that
 * updates button states and panels in a later frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class GUIActivity : MonoBehaviour, IUIEscapeReceivor, IUIElem, IUITitle {

    public class Cmd {
        /// <summary>
        /// This is the default tab for a new Cmd. InitContent also falls back to sign-in for any
        /// value it does not handle.
        /// </summary>
        public ModuleName tabIndex = ModuleName.MODULE_NAME_SIGN;
    }

    public Collider btnSign;
    public Collider btnLogin;
    public Collider btnCollect;
    public Collider btnChapter;

    // 面板
    public GameObject       rootPanelLogin;         // 每日登陆
    public GameObject       rootPanelSign;          // 每日签到
    public GameObject       rootPanelCollect;       // 收集活动
    public GameObject       rootPanelChapter;       // 章节集烟卡奖

    // 红色选项小图标
    public GUINewIndicator[] newFlags;

	/// <summary>
	/// This guards Start because Show calls it directly, possibly before Unity does, so click
	/// handlers and GameData are set up only once.
	/// </summary>
	private bool                    started = false;
	private Cmd                     cmd;
    private GameData                data;

    /// <summary>
    /// Maps each module to its tab button. It is filled in Start and used both to enable buttons by
    /// access and to set pressed or normal states.
    /// </summary>
    private Dictionary<ModuleName, Collider> buttons = new Dictionary<ModuleName, Collider>();

    private void Awake() {
        // Subscribing here keeps the handlers in place while the screen is hidden. Before Start
        // fills buttons, OnAccessChange walks an empty dictionary and does nothing.
        RegisterEvents();
    }

    private void OnDestroy() {
        UnregisterEvents();
    }

    private void Start() {
		if (this.started) {
			return;
		}
		this.started = true;

		data = Bean<GameData>.Instance;

        btnSign.OnClick(() => { 
			this.ShowPanelSign();
		});
		btnLogin.OnClick(() => { 
			this.ShowPanelLogin();
		});
		btnCollect.OnClick(() => { 
            this.ShowPanelCollect();
        });
        btnChapter.OnClick(() => { 
            this.ShowPanelChapter();
        });

        buttons[ModuleName.MODULE_NAME_LOGIN] = btnLogin;
        buttons[ModuleName.MODULE_NAME_SIGN] = btnSign;
        buttons[ModuleName.MODULE_NAME_GALLERY_COLLECT] = btnCollect;
        buttons[ModuleName.MODULE_NAME_CHAPTER_AWARD] = btnChapter;
        // Applies the current access once, so the buttons start in the right enabled state before
        // any dungeon event arrives.
        OnAccessChange();
    }

    public void Show(object command, Dravonix.Unity.UIStack stack, object lastResult){
		this.Start();

		// The command is expected to be a Cmd, because InitContent reads its tabIndex right after
		// this.
		this.cmd = command as Cmd;
		this.gameObject.SetActiveEx(true);

        // The award in-progress flag is cleared on both show and hide, so a flag left set does not
        // carry into a new showing.
        Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
		Singleton<UIEscapeMan>.Instance.Push(this);
        InitContent();
        RefreshNewFlagShow();
    }

	public IEnumerator PlayAnimation(UIElemAnimation anim) {
        yield break;
    }

	/// <summary>
	/// Tells the UI stack that this element takes Cmd commands.
	/// </summary>
	public ICollection<System.Type> GetCommandTypes() {
        return new System.Type[] { typeof(Cmd) };
	}

	public void Hide(){
        Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
        Singleton<UIEscapeMan>.Instance.Remove(this);
		this.cmd = null;
		this.rootPanelCollect.SetActiveEx(false);
        this.gameObject.SetActiveEx(false);
    }

	public object Command {
        get {
            return this.cmd;
        }
    }

	public string Title {
		get { return "mainmenu.activity.name".L(); }
	}

    /// <summary>
    /// The escape result is ActivityMan's claim-in-progress flag, so escape handling depends on
    /// whether an award claim is under way.
    /// </summary>
    public bool OnEscape() {
        return Bean<ActivityMan>.Instance.ActivtyAwardGoing;
    }

    /// <summary>
    /// Each branch calls a ShowPanel method, which writes the same tab back into cmd.tabIndex.
    /// </summary>
    private void InitContent() {
        switch(cmd.tabIndex) {
            case ModuleName.MODULE_NAME_SIGN:
                ShowPanelSign();
                break;
            case ModuleName.MODULE_NAME_LOGIN:
                ShowPanelLogin();
                break;
            case ModuleName.MODULE_NAME_GALLERY_COLLECT:
                ShowPanelCollect();
                break;
            case ModuleName.MODULE_NAME_CHAPTER_AWARD:
                ShowPanelChapter();
                break;
            default:
                ShowPanelSign();
                break;
        }
    }

    private void RegisterEvents() {
        Bean<DungeonMan>.Instance.OnDungeonStateChanged += OnAccessChange;
        Bean<ActivityMan>.Instance.OnActivityDataChange += OnActivityChanged;
    }

    private void UnregisterEvents() {
        Bean<DungeonMan>.Instance.OnDungeonStateChanged -= OnAccessChange;
        Bean<ActivityMan>.Instance.OnActivityDataChange -= OnActivityChanged;
    }

    /// <summary>
    /// Runs from Start and on each dungeon state change. A tab button is enabled only while
    /// IsModuleOpened reports its module open.
    /// </summary>
    private void OnAccessChange() {
        foreach(ModuleName key in buttons.Keys) {
            SetButtonEnabled(buttons[key], Bean<DungeonMan>.Instance.IsModuleOpened(key));
        }
    }

    private void SetButtonEnabled(Collider btn, bool enable) {
        btn.SetEnabledEx(enable);
    }

    #region functions for tab control

    /// <summary>
    /// Each ShowPanel method records the tab in cmd first, so Command returns the last chosen tab.
    /// They need cmd to be set, which holds between Show and Hide.
    /// </summary>
    private void ShowPanelCollect() {
        cmd.tabIndex = ModuleName.MODULE_NAME_GALLERY_COLLECT;
		Co.Start(ActiveButtonAndShowPanelRoutine(btnCollect, ModuleName.MODULE_NAME_GALLERY_COLLECT));
    }

    private void ShowPanelLogin() {
        cmd.tabIndex = ModuleName.MODULE_NAME_LOGIN;
		Co.Start(ActiveButtonAndShowPanelRoutine(btnLogin, ModuleName.MODULE_NAME_LOGIN));
    }

    private void ShowPanelSign() {
        cmd.tabIndex = ModuleName.MODULE_NAME_SIGN;
		Co.Start(ActiveButtonAndShowPanelRoutine(btnSign, ModuleName.MODULE_NAME_SIGN));
    }

    private void ShowPanelChapter() {
        cmd.tabIndex = ModuleName.MODULE_NAME_CHAPTER_AWARD;
        Co.Start(ActiveButtonAndShowPanelRoutine(btnChapter, ModuleName.MODULE_NAME_CHAPTER_AWARD));
    }

    private IEnumerable<Collider> Buttons() {
        return buttons.Values;
    }

    /// <summary>
    /// Buttons are compared by reference: the passed button becomes Pressed and every other button
    /// becomes Normal. A button with no UIStatus is left as it is.
    /// </summary>
    private void ActivateButtonAndInactivateElse(Collider activeButton) {
        foreach(Collider btn in Buttons()) {
            if (btn == activeButton) {
                ActiveButton(btn);
            } else {
                InactiveButton(btn);
            }
        }
    }

    private void ActiveButton(Collider btn) {
        UIStatus status = btn.gameObject.GetComponent<UIStatus>();
        if (status) {
            status.CurrentStatus = UIButtonStatus.Pressed;
        }
    }

    private void InactiveButton(Collider btn) {
        UIStatus status = btn.gameObject.GetComponent<UIStatus>();
        if (status) {
            status.CurrentStatus = UIButtonStatus.Normal;
        }
    }
		
    private IEnumerator ActiveButtonAndShowPanelRoutine(Collider activeButton, ModuleName buttonModule) {
		// WaitForSeconds resumes no earlier than the next frame, so button states and panels
		// change after the click or Show call has returned.
		yield return new WaitForSeconds(0.001f);

        ActivateButtonAndInactivateElse(activeButton);
        OnActivityPanelShow(buttonModule);
    }

    /// <summary>
    /// When module is one of the four tabs, exactly one panel is active; any other value hides all
    /// four.
    /// </summary>
    private void OnActivityPanelShow(ModuleName module) {
        rootPanelSign.SetActiveEx(module == ModuleName.MODULE_NAME_SIGN);
        rootPanelLogin.SetActiveEx(module == ModuleName.MODULE_NAME_LOGIN);
        rootPanelCollect.SetActiveEx(module == ModuleName.MODULE_NAME_GALLERY_COLLECT);
        rootPanelChapter.SetActiveEx(module == ModuleName.MODULE_NAME_CHAPTER_AWARD);
    }

    #endregion

    private void OnActivityChanged() {
        RefreshNewFlagShow();
    }

    /// <summary>
    /// The collect badge adds new gallery awards to the locally counted new gallery groups; for
    /// example, 2 awards and 3 new groups give 5. The other badges show only their own new award
    /// counts.
    /// </summary>
    private void RefreshNewFlagShow() {
        int count = newFlags.Length;
        if (count >= 4) {
            newFlags[0].SetNum(data.net.signindays.NumOfAwardNew());
            newFlags[1].SetNum(data.net.logindays.NumOfAwardNew());
            newFlags[2].SetNumOnlyAward(data.net.cardgallery.NumOfAwardNew() + data.local.newState.GalleryGroupNewTotal());
            newFlags[3].SetNum(data.net.chapterawards.NumOfAwardNew());
        } else {
            for(int i = 0; i < count; i++) {
                newFlags[i].SetNum(0);
            }
        }
    }
}
