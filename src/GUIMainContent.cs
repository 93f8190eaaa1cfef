/*
 * Hosts the main menu's content panels and moves between them with a UIStack. Init pulls one
 * component from each serialized GameObject, builds the stack over an OnStateUIFactory holding
 * every panel except the header, and subscribes to stack changes. Init must run before any
 * navigation method or query property, because they all dereference the stack. Navigation methods
 * push, pop or reset the stack with commands, some inside a scene fade. After each stack change
 * the header's back, function, option, title and tip are rebuilt from whichever interfaces the top
 * panel implements, and the tutorial manager is asked to check its trigger.
 */
using Dravonix;
using Dravonix.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIMainContent : MonoBehaviour
{
	/// <summary>
	/// Holds the shared header (GUIListHeaderInner). UpdateHeader rewrites it on every stack
	/// change, and Init activates it.
	/// </summary>
	[PreventRename]
	public GameObject topNavButtons;

	/// <summary>
	/// Each panel object below must carry the component named in its HasComponent attribute. Init
	/// fetches that component with ErrorBehaviour.LogError.
	/// </summary>
	[PreventRename, HasComponent(new Type[] { typeof(GUITextList) })]
	public GameObject textList;

	[PreventRename, HasComponent(new Type[] { typeof(GUICardView) })]
	public GameObject cardView;

	[PreventRename, HasComponent(new Type[] { typeof(GUICardViewAndCultivate) })]
	public GameObject cardViewAndCultivate;

	[PreventRename, HasComponent(new Type[] { typeof(GUISendMail) })]
	public GameObject sendMail;

	[PreventRename, HasComponent(new Type[] { typeof(GUIRecvMail) })]
	public GameObject recvMail;

	[PreventRename, HasComponent(new Type[] { typeof(GUICardList) })]
	public GameObject cardList;

	[PreventRename, HasComponent(new Type[] { typeof(GUICardPack) })]
	public GameObject cardPack;

	[PreventRename, HasComponent(new Type[] { typeof(GUIItemPack) })]
	public GameObject itemPack;

	[PreventRename, HasComponent(new Type[] { typeof(GUIBattleTeam) })]
	public GameObject battleTeam;

	[PreventRename, HasComponent(new Type[] { typeof(GUILottery) })]
	public GameObject lottery;

	[PreventRename, HasComponent(new Type[] { typeof(GUIActivity) })]
	public GameObject activity;

	[PreventRename, HasComponent(new Type[] { typeof(GUIRanking) })]
	public GameObject ranking;

	[PreventRename, HasComponent(new Type[] { typeof(GUITask) })]
	public GameObject taskList;

	[PreventRename, HasComponent(new Type[] { typeof(GUIWorldMap) })]
	public GameObject worldMap;

	[PreventRename, HasComponent(new Type[] { typeof(GUIActivityMap) })]
	public GameObject activityMap;

	[PreventRename, HasComponent(new Type[] { typeof(GUIRegionMap) })]
	public GameObject regionMap;

	[PreventRename, HasComponent(new Type[] { typeof(GUIMarket) })]
	public GameObject market;

	/// <summary>
	/// Component references cached by Init. They stay null until Init runs.
	/// </summary>
	GUIListHeaderInner uiHeaderInner;
	GUITextList uiTextList;
	GUICardView uiCardView;
	GUICardViewAndCultivate uiCardViewAndCultivate;
	GUISendMail uiSendMail;
	GUIRecvMail uiRecvMail;
	GUICardList uiCardList;
	GUICardPack uiCardPack;
	GUIItemPack uiItemPack;
	GUIBattleTeam uiBattleTeam;
	GUILottery uiLottery;
	GUIActivity uiActivity;
	GUIRanking uiRanking;
	GUITask uiTask;
	GUIWorldMap uiWorldMap;
	GUIActivityMap uiActivityMap;
	GUIRegionMap uiRegionMap;
	GUIMarket uiMarket;
	/// <summary>
	/// The navigation stack. Its top panel drives the header and every Is... query below.
	/// </summary>
	UIStack uiStack;

	GUIMainMenu uiMainmenu;

	/// <summary>
	/// Call once, before any other member. It resolves every component first, so the factory and
	/// the header receive filled references.
	/// </summary>
	public void Init(GUIMainMenu mainmenu)
	{
		this.uiMainmenu = mainmenu;

		this.uiHeaderInner = topNavButtons.GetComponentEx<GUIListHeaderInner>(ErrorBehaviour.LogError);
		this.uiTextList = textList.GetComponentEx<GUITextList>(ErrorBehaviour.LogError);
		this.uiCardView = cardView.GetComponentEx<GUICardView>(ErrorBehaviour.LogError);
		this.uiCardViewAndCultivate = cardViewAndCultivate.GetComponentEx<GUICardViewAndCultivate>(ErrorBehaviour.LogError);
		this.uiSendMail = sendMail.GetComponentEx<GUISendMail>(ErrorBehaviour.LogError);
		this.uiRecvMail = recvMail.GetComponentEx<GUIRecvMail>(ErrorBehaviour.LogError);
		this.uiCardList = cardList.GetComponentEx<GUICardList>(ErrorBehaviour.LogError);
		this.uiCardPack = cardPack.GetComponentEx<GUICardPack>(ErrorBehaviour.LogError);
		this.uiItemPack = itemPack.GetComponentEx<GUIItemPack>(ErrorBehaviour.LogError);
		this.uiBattleTeam = battleTeam.GetComponentEx<GUIBattleTeam>(ErrorBehaviour.LogError);
		this.uiLottery = lottery.GetComponentEx<GUILottery>(ErrorBehaviour.LogError);
		this.uiActivity = activity.GetComponentEx<GUIActivity>(ErrorBehaviour.LogError);
		this.uiRanking = ranking.GetComponentEx<GUIRanking>(ErrorBehaviour.LogError);
		this.uiTask = taskList.GetComponentEx<GUITask>(ErrorBehaviour.LogError);
		this.uiWorldMap = worldMap.GetComponentEx<GUIWorldMap>(ErrorBehaviour.LogError);
		this.uiActivityMap = activityMap.GetComponentEx<GUIActivityMap>(ErrorBehaviour.LogError);
		this.uiRegionMap = regionMap.GetComponentEx<GUIRegionMap>(ErrorBehaviour.LogError);
		this.uiMarket = market.GetComponentEx<GUIMarket>(ErrorBehaviour.LogError);
		// The world map is the only panel that receives the main menu reference here.
		this.uiWorldMap.Init(uiMainmenu);

		this.uiStack = new UIStack(new OnStateUIFactory(this.uiTextList, this.uiCardList, this.uiCardView, this.uiCardPack, this.uiCardViewAndCultivate,
			this.uiSendMail, this.uiRecvMail, this.uiItemPack, this.uiBattleTeam, this.uiLottery, this.uiActivity, this.uiRanking, this.uiTask,
			this.uiMarket, this.uiWorldMap, this.uiActivityMap, this.uiRegionMap));

		// From here on, every push, pop or reset refreshes the header and rechecks the tutorial
		// trigger through OnNavigationChange.
		this.uiStack.OnStackChange += this.OnNavigationChange;

		this.uiHeaderInner.gameObject.SetActive(true);
	}

	public void Hide()
	{
		// Only hides panels and header elements. The stack is left untouched, so a later
		// navigation call still sees its old top.
		HideAll();
	}

	protected void OnDestroy()
	{
		// During application exit the stack is left alone. Otherwise it is cleared at once with
		// ClearImmediate(true).
		if (App.Instance.IsExiting)
			return;
		// The stack is null when Init never ran.
		if (this.uiStack != null)
		{
			this.uiStack.ClearImmediate(true);
		}
	}

	#region Api

	/// <summary>
	/// These getters return the components cached by Init, or null before Init has run.
	/// </summary>
	public GUICardPack GetGUICardPack()
	{
		return this.uiCardPack;
	}

	public GUICardViewAndCultivate GetGUICardViewAndCultivate()
	{
		return this.uiCardViewAndCultivate;
	}

	public GUICardList GetGUICardList()
	{
		return this.uiCardList;
	}

	public GUILottery GetGUILottery()
	{
		return this.uiLottery;
	}

	public GUITextList GetGUITextList()
	{
		return this.uiTextList;
	}

	public GUIListHeaderInner GetGUIHeaderInner()
	{
		return this.uiHeaderInner;
	}

	public GUIItemPack GetGUIItemPack()
	{
		return this.uiItemPack;
	}

	public GUIBattleTeam GetGUIBattleTeam()
	{
		return this.uiBattleTeam;
	}

	public GUITask GetGUITask()
	{
		return this.uiTask;
	}

	public GUIWorldMap GetGUIWorldMap()
	{
		return this.uiWorldMap;
	}

	public GUIRegionMap GetGUIRegionMap()
	{
		return this.uiRegionMap;
	}

	public GUIActivityMap GetGUIActivityMap()
	{
		return this.uiActivityMap;
	}

	public bool IsInWorldMap
	{
		// The as cast yields null when another panel type is on top. With Init done, the
		// comparison is then false.
		get { return this.uiWorldMap == this.uiStack.Top as GUIWorldMap; }
	}
	public bool IsInActivityMap
	{
		get { return this.uiActivityMap == this.uiStack.Top as GUIActivityMap; }
	}
	public bool IsInRegionMap
	{
		get { return this.uiRegionMap == this.uiStack.Top as GUIRegionMap; }
	}
	public bool IsPartnerSelecting
	{
		// The text list serves several commands, so the command type tells partner selection apart
		// from the shop.
		get { return this.uiTextList == this.uiStack.Top as GUITextList && this.uiStack.Top.Command is CmdSelectFightPartner; }
	}
	public bool IsInBattleTeam
	{
		get { return this.uiBattleTeam == this.uiStack.Top as GUIBattleTeam; }
	}
	public bool IsInShop
	{
		get { return uiTextList == this.uiStack.Top as GUITextList && this.uiStack.Top.Command is CmdShop; }
	}
	public bool IsInCardBag
	{
		get { return uiCardPack == this.uiStack.Top as GUICardPack && this.uiStack.Top.Command is GUICardPack.Cmd; }
	}

	public bool IsInCardView
	{
		get { return uiCardViewAndCultivate == this.uiStack.Top as GUICardViewAndCultivate && this.uiStack.Top.Command is CommandCardViewAndCultivate; }
	}

	public bool CanAdvanceBuyCash
	{
		get
		{
			// An empty stack (null top) allows buying cash.
			if(this.uiStack.Top != null)
			{
				// Comparing full type names matches only CmdShopCash itself, not subclasses. For
				// example, a CmdShop top gives true and a CmdShopCash top gives false. The top's
				// Command must be non-null here.
				var topType = this.uiStack.Top.Command.GetType();
				var shopCashType = typeof(CmdShopCash);
				return (topType.FullName != shopCashType.FullName);
			}
			return true;
		}
	}

	// click on screen's back button
	public bool UINavigatorBack()
	{
		// With an empty stack there is nothing to go back to.
		if (this.uiStack.Count == 0)
		{
			return false;
		}
		// A panel with its own back button decides alone. A hidden button returns false without
		// popping, even when more panels are stacked.
		if (this.uiStack.Top is IUIBackButton)
		{
			var back = this.uiStack.Top as IUIBackButton;
			if (back.BackButtonVisible)
			{
				back.OnBackButtonClick();
				return true;
			}
		}
		else if(this.uiStack.Count > 1)
		{
			// A plain panel is popped only while another panel remains beneath it, so the root
			// panel stays.
			this.uiStack.PopAndReturn();
			return true;
		}
		return false;
	}

	public void NavigatorReturn(object result)
	{
		// Pops the top panel and hands result back. NavigatorReturnWithFade makes the same call
		// with true as the second argument, inside a fade.
		this.uiStack.PopAndReturn(result, false);
	}

	public bool NavigatorResetSocial()
	{
		return NavigatorResetAndShow(new CmdSocial(), null);
	}

	public bool NavigatorResetCardBag()
	{
		return NavigatorResetAndShow(new GUICardPack.Cmd());
	}

	public bool NavigatorResetItemBag()
	{
		return NavigatorResetAndShow(new GUIItemPack.Cmd());
	}

	public bool NavigatorResetGlobalMap(object cmd, WaitResult wait)
	{
		// Always resets to a fresh GUIWorldMap.Cmd and passes the caller's wait handle through.
		return NavigatorResetAndShow(new GUIWorldMap.Cmd(), wait);
	}

	public bool NavigatorResetShop()
	{
		return NavigatorResetAndShow(new CmdShop());
	}

	public bool NavigatorResetAndShow(object cmd, WaitResult waitAnimation = null)
	{
		// A handle is created when none is given, so the tutorial coroutine always has something
		// to wait on.
		if (waitAnimation == null)
		{
			waitAnimation = new WaitResult();
		}
		// Started before the reset, this coroutine waits on the same handle given to ResetAndShow.
		// The tutorial trigger therefore fires only after that wait completes.
		Co.Start(TriggerBeforeDungeonTutorial(waitAnimation));
		return this.uiStack.ResetAndShow(cmd, null, waitAnimation);
	}

	public void UpdateMap()
	{
	}

	/// <summary>
	/// The two overloads differ only in their dictionary type. A call that passes just card is
	/// ambiguous in C#, so callers must pass a typed dictionary or a cast null.
	/// </summary>
	public void NavigatorAdvanceCardView(DataCard card, Dictionary<int, int> cardIdLevelList = null, string title = null, params MenuItem[] menus)
	{
		Co.Start(NavigateAdvanceWithFade(new GUICardView.CmdCardView(card, cardIdLevelList, title, menus)));
	}

	public void NavigatorAdvanceCardView(DataCard card, Dictionary<int, DataCard> smallDataCardList = null, string title = null, params MenuItem[] menus)
	{
		Co.Start(NavigateAdvanceWithFade(new GUICardView.CmdCardView(card, smallDataCardList, title, menus)));
	}

	/// <summary>
	/// Like the card views, this goes through NavigateAdvanceWithFade. It pushes straight onto the
	/// stack and skips the WithoutSpecialConcern check.
	/// </summary>
	public void NavigatorAdvanceCardViewAndCultivate(DataCard card, List<long> cardSerialList, string title = null)
	{
		Co.Start(NavigateAdvanceWithFade(new CommandCardViewAndCultivate(card, cardSerialList, title)));
	}

	public void NavigatorAdvanceSelectDebugFightPartner(MapDungeon dungeon)
	{
		// The partner and team screens are pushed without a fade, through NavigateAdvance.
		NavigateAdvance(new CmdSelectDebugFightPartner
		{
			dungeon = dungeon
		});
	}

	public void NavigatorAdvanceSelectFightPartner(MapDungeon dungeon)
	{
		this.NavigateAdvance(new CmdSelectFightPartner(dungeon));
	}

	public void NavigatorAdvanceBattleTeam(MapDungeon dungeon)
	{
		this.NavigateAdvance(new GUIBattleTeam.Cmd(dungeon));
	}

	#endregion

	#region Impl

	void OnNavigationChange()
	{
		// The header is rebuilt first, then the tutorial manager checks its trigger against the
		// new state.
		this.UpdateHeader();

		Bean<TutorialMan>.Instance.TriggerBeforeDungeonTutorial();
	}

	/// <summary>
	/// Fading in first covers the screen, so the immediate push happens out of sight before the
	/// fade out.
	/// </summary>
	public IEnumerator NavigateAdvanceWithFade(object cmd)
	{
		yield return SceneFade.Instance.FadeIn();
		this.uiStack.PushAndShowImmidiate(cmd);
		yield return SceneFade.Instance.FadeOut();
	}
	public IEnumerator NavigatorReturnWithFade(object result)
	{
		yield return SceneFade.Instance.FadeIn();
		this.uiStack.PopAndReturn(result, true);
		yield return SceneFade.Instance.FadeOut();
	}

	public void NavigateAdvance(object cmd, Action<object> onFinish = null, WaitResult waitAnimation = null)
	{
		// A push that would stack a second cash shop is dropped silently, and onFinish is not
		// called.
		if (WithoutSpecialConcern(cmd))
		{
			this.uiStack.PushAndShow(cmd, onFinish, waitAnimation);
		}
	}

	/// <summary>
	/// This is the default back handler UpdateBackButton gives to panels without their own back
	/// button. It never pops the last panel.
	/// </summary>
	void NavigatorBack()
	{
		if (this.uiStack.Count > 1)
		{
			this.uiStack.PopAndReturn();
		}
	}

	IEnumerator TriggerBeforeDungeonTutorial(WaitResult wait)
	{
		// Waits until the handle from NavigatorResetAndShow completes before triggering the
		// tutorial check.
		yield return wait.Wait();
		Bean<TutorialMan>.Instance.TriggerBeforeDungeonTutorial();
	}

	#region UI

	void UpdateHeader()
	{
		// With an empty stack the header is hidden and both callbacks are cleared, so stale
		// handlers of popped panels cannot fire.
		if (this.uiStack.Count == 0)
		{
			this.uiHeaderInner.HideAll(false);
			this.uiHeaderInner.OnBack = null;
			this.uiHeaderInner.OnFunction = null;
		}
		else
		{
			// Each updater reads the top panel's optional interface and hides its element when the
			// panel lacks that interface.
			UpdateBackButton();
			UpdateFunctionButton();
			UpdateOptionButton();
			UpdateTitle();
			UpdateTipBar();
		}

		// A dynamic top panel gets UpdateHeader as its content-change callback. It is registered
		// again on every refresh, including refreshes raised by that same callback.
		if (this.uiStack.Top is IUIDynamicElem)
		{
			(this.uiStack.Top as IUIDynamicElem).AddOnContentChange(this.UpdateHeader);
		}
	}

	private void UpdateTitle()
	{
		// A panel without IUITitle, or with a null or empty title, hides the title.
		if (this.uiStack.Top is IUITitle)
		{
			var title = this.uiStack.Top as IUITitle;
			if (!String.IsNullOrEmpty(title.Title))
			{
				this.uiHeaderInner.Title = title.Title;
				this.uiHeaderInner.ShowTitle();
			}
			else
			{
				this.uiHeaderInner.HideTitle();
			}
		}
		else
		{
			this.uiHeaderInner.HideTitle();
		}
	}

	private void UpdateOptionButton()
	{
		if (this.uiStack.Top is IUIOptionButton)
		{
			var option = this.uiStack.Top as IUIOptionButton;
			if (option.OptionButtonVisible)
			{
				this.uiHeaderInner.ShowOption(option.OptionButtonIcon);
				this.uiHeaderInner.OptionText = option.OptionButtonText;
				this.uiHeaderInner.OnOption = option.OnOptionButtonClick;
				this.uiHeaderInner.SetOptionEnabled(option.OptionButtonEnabled);
				// A disabled option button always shows a count of 0, whatever OptionButtonNum
				// says.
				this.uiHeaderInner.NumOfOptionIcon = option.OptionButtonEnabled ? option.OptionButtonNum : 0;

				// The dropdown is shown only when its visible flag is set and the list is
				// non-null. The list is fetched even when the dropdown stays hidden.
				var listDropDown = option.OptionDropdownList();
				if (option.OptionDropdownVisible && listDropDown != null)
				{
					this.uiHeaderInner.ShowOptionDropDown(listDropDown);
				}
				else
				{
					this.uiHeaderInner.HideOptionDropDown();
				}
			}
			else
			{
				this.uiHeaderInner.HideOption();
				this.uiHeaderInner.HideOptionDropDown();
			}
		}
		else
		{
			this.uiHeaderInner.HideOption();
			this.uiHeaderInner.HideOptionDropDown();
		}
	}

	private void UpdateBackButton()
	{
		// There are three cases. A panel with its own back button uses its own settings. A single
		// plain panel gets no back button. Two or more plain panels, for example, get the
		// localized back label wired to NavigatorBack.
		if (this.uiStack.Top is IUIBackButton)
		{
			var back = this.uiStack.Top as IUIBackButton;
			if (back.BackButtonVisible)
			{
				this.uiHeaderInner.ShowBack(back.AllowTwiceClickBackButton);
				this.uiHeaderInner.BackText = back.BackButtonText;
				this.uiHeaderInner.OnBack = back.OnBackButtonClick;
			}
			else
			{
				this.uiHeaderInner.HideBack();
				this.uiHeaderInner.OnBack = null;
			}
		}
		else if (this.uiStack.Count == 1)
		{
			this.uiHeaderInner.HideBack();
			this.uiHeaderInner.OnBack = null;
		}
		else
		{
			this.uiHeaderInner.ShowBack(false);
			this.uiHeaderInner.BackText = Locale.L("mainmenu.backbutton.back");
			this.uiHeaderInner.OnBack = this.NavigatorBack;
		}
	}

	private void UpdateFunctionButton()
	{
		if (this.uiStack.Top is IUIFunctionButton)
		{
			var func = this.uiStack.Top as IUIFunctionButton;
			if (func.FunctionButtonVisible)
			{
				this.uiHeaderInner.ShowFunction();
				this.uiHeaderInner.FunctionText = func.FunctionButtonText;
				this.uiHeaderInner.OnFunction = func.OnFunctionButtonClick;
				this.uiHeaderInner.NumOfAwardNew = func.NumOfAwardNew;
				this.uiHeaderInner.SetFunctionEnabled(func.FunctionButtonEnabled);
			}
			else
			{
				// The hidden states also reset the award badge count to 0, so an old count does
				// not reappear with the next panel.
				this.uiHeaderInner.HideFunction();
				this.uiHeaderInner.OnFunction = null;
				this.uiHeaderInner.NumOfAwardNew = 0;
			}
		}
		else
		{
			this.uiHeaderInner.HideFunction();
			this.uiHeaderInner.OnFunction = null;
			this.uiHeaderInner.NumOfAwardNew = 0;
		}
	}

	private void UpdateTipBar()
	{
		if (this.uiStack.Top is IUITip)
		{
			var uitip = this.uiStack.Top as IUITip;
			// The tip bar lives on the main menu rather than the header. Panels without IUITip
			// clear it with SetTip(false, null).
			this.uiMainmenu.SetTip(uitip.ShowTip, uitip.Tip);
		}
		else
		{
			this.uiMainmenu.SetTip(false, null);
		}
	}

	private void HideAll()
	{
		this.uiTextList.SetActive(false);
		this.uiCardList.SetActive(false);
		// Passes true here, whereas UpdateHeader passes false when the stack empties.
		this.uiHeaderInner.HideAll(true);
		this.uiCardList.gameObject.SetActive(false);
		this.uiCardView.Hide();
		this.uiCardViewAndCultivate.Hide();
		this.uiSendMail.gameObject.SetActive(false);
		this.uiActivityMap.SetActiveEx(false);
		this.uiWorldMap.SetActiveEx(false);
		this.uiRegionMap.SetActiveEx(false);
		this.uiLottery.Hide();
	}

	private bool WithoutSpecialConcern(object cmd)
	{
		// Returns false only when both the new command and the top command are CmdShopCash. For
		// example, pushing CmdShopCash over CmdShop is allowed, but pushing it over CmdShopCash is
		// not.
		if(cmd != null && this.uiStack.Top != null &&
			cmd is CmdShopCash && this.uiStack.Top.Command is CmdShopCash)
		{
			return false;
		}
		return true;
	}
	#endregion

	#endregion
}
