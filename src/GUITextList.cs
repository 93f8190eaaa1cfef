using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

// UI control for a text list.
public class GUITextList : MonoBehaviour, IUIElem, IUIBackButton, IUIDynamicElem, IUIOptionButton, IUITitle {
	public UIAnchor		bgAnchor;
	public UIStretch	bgFill;
	public GameObject	bgShop;
	public GameObject	bgNormal;
	public GameObject	listNormalRoot;
	public GameObject	listCardRoot;
	public GameObject	listShopRoot;

	public Collider headerButton;
	public GameObject vip;
	public UILabel currentVipLabel;
	public UILabel nextVipLabel;
	public UILabel needChargeLabel;
	public UISlider vipSlider;
	public Collider listNormalRootCollider;
	public Collider listCardRootCollider;

	// Allowed command types.
	private static ICollection<Type> commandTypes;

	public ICollection<Type> GetCommandTypes()
	{
		// Built once and shared by every instance; later calls return the same cached collection.
		return commandTypes ?? (commandTypes = typeof(CmdTextListSelection).GetDerived().ToList());
	}

	private bool started;
	private GameObject mGo;
	private UIList mTextList;
	private UIList mIconList;
	private UIList mShopList;
	private UIPanel panelTextList;
	private UIPanel panelIconList;
	private UIPanel panelShopList;
	private UIList mList;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// Start can run twice, once from Unity and once from SetActive before Unity has called it,
		// so the guard keeps the list lookups from repeating.
		if (started) {
			return;
		}
		started		= true;
		mGo			= gameObject;
		
		mTextList	= listNormalRoot.GetComponentEx<UIList>();
		mIconList	= listCardRoot.GetComponentEx<UIList>();
		mShopList	= listShopRoot.GetComponentEx<UIList>();

		panelTextList	= listNormalRoot.GetComponentEx<UIPanel>();
		panelIconList	= listCardRoot.GetComponentEx<UIPanel>();
		panelShopList	= listShopRoot.GetComponentEx<UIPanel>();

		// The text list is the default until a command picks another, and it starts with no data
		// so no stale rows show.
		mList = mTextList;
		mList.SetData(null);
	}

	private string title;
	private CmdTextListSelection cmd;
	private UIStack stack;
	
	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name='active'>
	/// Active.
	/// </param>
	public void SetActive(bool active)
	{
		// Show can arrive before Unity has called Start, and mGo is set only there, so Start is
		// forced here first.
		if (!started) {
			Start();
		}
		mGo.SetActive(active);
	}
	
	/// <summary>
	/// Show the specified command.
	/// </summary>
	/// <param name='command'>
	/// Command.
	/// </param>
	/// <param name='stack'>
	/// User interface stack.
	/// </param>
	public void Show(object command, UIStack stack, object lastResult)
	{
		if (HandleCommand(command)) {
			this.stack = stack;
			SetActive(true);
			
			// Both listeners rebuild the whole list; Hide removes them, so each Show must be
			// paired with a Hide or the command keeps calling into this screen.
			cmd.AddDatasetChangedListener(OnDataChanged);
			cmd.AddDataItemChangedListener(OnDataChanged);
		} else {
			LogMan.Error("GUICardList cannot handle command " + command);
			Bean<SceneMainMenu>.Instance.NavigatorReturn(null);
		}
		// This subscribes even when the command is rejected, so Hide must still run to
		// unsubscribe.
		Bean<VipMan>.Instance.OnVipDataChange += OnVipDataChanged;
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		// Unsubscribe before cmd is cleared, because OnVipDataChanged reads cmd and the VIP
		// header.
		Bean<VipMan>.Instance.OnVipDataChange -= OnVipDataChanged;

		if (cmd != null) {
			cmd.RemoveDatasetChangedListener(OnDataChanged);
			cmd.RemoveDataItemChangedListener(OnDataChanged);
			cmd = null;
		}
		SetActive(false);
	}

	public IEnumerator PlayAnimation(UIElemAnimation anim)
	{
		switch (anim) {
		case UIElemAnimation.ShowPushStack:
			yield return AnimationController.Fly.FlyInFromRight(gameObject, 0.05f, 0.1f);
			break;
		case UIElemAnimation.ShowPopStack:
			yield return AnimationController.Fly.FlyInFromLeft(gameObject, 0.05f, 0.1f);
			break;
		case UIElemAnimation.HidePushStack:
			yield return AnimationController.Fly.FlyOutToLeft(gameObject, 0.05f, 0.1f);
			break;
		case UIElemAnimation.HidePopStack:
			yield return AnimationController.Fly.FlyOutToRight(gameObject, 0.05f, 0.1f);
			break;
		}
		NotifyAnimCheckpoints();
	}

	public object Command {
		get {
			// Reading Command saves the current scroll offset into the command, so a screen
			// rebuilt from it on return opens at the same place.
			if (mList && cmd != null) {
				cmd.ScrollPos = mList.Scroll;
			}
			return cmd;
		}
	}

	public string Title {
		get { return title; }
	}
	
	/// <summary>
	/// Handles the command.
	/// </summary>
	/// <returns>
	/// Whether the command was handled.
	/// </returns>
	/// <param name='command'>
	/// Command.
	/// </param>
	private bool HandleCommand(object command)
	{
		if (command is CmdTextListSelection) {
			ShowList(command as CmdTextListSelection);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shows the list.
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	private void ShowList(CmdTextListSelection list)
	{
		// The VIP header is hidden for every list type and shown again only by the shop branch.
		vip.SetActiveEx(false);
		cmd	= list;
		if(cmd.ListUI == CmdTextListSelection.ListUIType.Text)
		{
			ShowListAndBackground(cmd, mTextList, panelTextList);
		}
		else if(list.ListUI == CmdTextListSelection.ListUIType.CardIcon)
		{
			ShowListAndBackground(cmd, mIconList, panelIconList);
		}
		else if(list.ListUI == CmdTextListSelection.ListUIType.ShopCash)
		{
			// The VIP header is filled before the shop list is shown so both appear together.
			ShowVipContent();
			ShowListAndBackground(cmd, mShopList, panelShopList);
		}
		// Runs for every type, so the rows, title and empty-data tip always match the new command.
		DataUpdate();
	}

	private void OnVipDataChanged()
	{
		// The header and the rows are refreshed on a VIP change only for the shop list.
		if(cmd != null && cmd.ListUI == CmdTextListSelection.ListUIType.ShopCash)
		{
			ShowVipContent();
			DataUpdate();
		}
	}

	private void ShowVipContent()
	{
		// In block mode nothing here runs, so the header stays hidden as ShowList left it.
		if(!Bean<UserMan>.Instance.IsInBlockMode)
		{
			var vipLevel = Bean<GameData>.Instance.net.vip.VipLevel;
			var vipExp = Bean<GameData>.Instance.net.vip.vip_exp;
			currentVipLabel.SetTextEx(vipLevel);
			// Example: at VIP 3 with 250 charged and level 4 needing 500, the labels read 4 and
			// 250 still needed, and the slider sits at 0.5.
			var nextVip = vipLevel + 1;
			var vipConfig = Config.Get<ConfVip>(nextVip);
			if(vipConfig != null)
			{
				nextVipLabel.SetTextEx(Locale.L("mainmenu.vip.title.nextvip",nextVip));
				needChargeLabel.SetTextEx(Locale.L("mainmenu.vip.title.needchargetobevip",vipConfig.needCash-vipExp));
				// The cast to float keeps the ratio from being cut to zero by integer division.
				vipSlider.SetSliderValueEx(vipExp/(float)vipConfig.needCash);
			}
			else
			{
				// With no config for the next level the player is at the top: the next-level label
				// is hidden and the bar is full.
				nextVipLabel.SetActiveEx(false);
				needChargeLabel.SetTextEx(Locale.L("mainmenu.vip.desc.maxvip"));
				vipSlider.SetSliderValueEx(1.0f);
			}

			// Clear old handlers first, because this runs again on every VIP change and would
			// otherwise pile up clicks.
			headerButton.ResetOnClick();
			if(cmd is CmdShopCash)
			{
				headerButton.OnClick(()=>{
					Bean<SceneMainMenu>.Instance.ShowDialogVip(true);
				});
			}
			else
			{
				headerButton.OnClick(()=>{
					Bean<SceneMainMenu>.Instance.ShowDialogVip(false);
				});
			}
			// The header is shown last, and only when the cash shop is enabled.
			vip.SetActiveEx(Bean<SDKMan>.Instance.IsShopCashEnabled);
		}

	}
	/// <summary>
	/// Shows the list and background.
	/// </summary>
	/// <param name='cmd'>
	/// Cmd.
	/// </param>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <param name='panel'>
	/// Panel.
	/// </param>
	private void ShowListAndBackground(CmdTextListSelection cmd, UIList list, UIPanel panel)
	{
		mList = list;
		// Exactly one list root is active, matching the command's list type.
		listCardRoot.SetActiveEx(cmd.ListUI == CmdTextListSelection.ListUIType.CardIcon);
		listNormalRoot.SetActiveEx(cmd.ListUI == CmdTextListSelection.ListUIType.Text);
		listShopRoot.SetActiveEx(cmd.ListUI == CmdTextListSelection.ListUIType.ShopCash);

		// The background anchors and stretches to the panel of the list being shown.
		bgAnchor.panelContainer = panel;
		bgFill.panelContainer = panel;
		bgShop.SetActiveEx(cmd.ListUI == CmdTextListSelection.ListUIType.ShopCash);
		// Card-icon lists have neither background shown.
		bgNormal.SetActiveEx(cmd.ListUI == CmdTextListSelection.ListUIType.Text);

		listCardRootCollider.SetActiveEx(cmd.ListUI == CmdTextListSelection.ListUIType.CardIcon);
		listNormalRootCollider.SetActiveEx(cmd.ListUI == CmdTextListSelection.ListUIType.Text);
	}
	
	/// <summary>
	/// Handles list data changed event.
	/// </summary>
	private void DataUpdate()
	{
		// The list is rebuilt from a fresh copy of the command data, then the saved scroll is
		// restored, so the scroll is applied to the new rows.
		mList.SetData(new Dravonix.UI.ListProvider(cmd.GetData().ToList()));
		mList.Scroll = cmd.ScrollPos;
		mList.NoDataTipText = cmd.NoDataTipText();
		title = cmd.Title;
	}

	private void OnDataChanged()
	{
		cmd.ScrollPos = mList.Scroll;
		DataUpdate();
	}

	/// <summary>
	/// Button on back event.
	/// </summary>
	public void OnBackButtonClick()
	{
		if (cmd is IUIBackButton) {
			(cmd as IUIBackButton).OnBackButtonClick();
		} else {
			Bean<SceneMainMenu>.Instance.NavigatorReturn(null);
		}
	}

	/// <summary>
	/// Whether back button is visible.
	/// </summary>
	public bool BackButtonVisible {
		get {
			if (cmd is IUIBackButton) {
				return (cmd as IUIBackButton).BackButtonVisible;
			}
			// With no command-side rule, back is offered only when there is a screen below this
			// one to return to.
			return stack != null && stack.Count > 1;
		}
	}

	public bool AllowTwiceClickBackButton {
		get { return false; }
	}

	// Back button text.
	private string backButtonText = Locale.L("mainmenu.backbutton.back");
	public string BackButtonText {
		get { return backButtonText; }
	}

	/// <summary>
	/// Button on option event.
	/// </summary>
	public void OnOptionButtonClick()
	{
		if (cmd is IUIOptionButton) {
			(cmd as IUIOptionButton).OnOptionButtonClick();
		}
	}

	/// <summary>
	/// Gets the option button text.
	/// </summary>
	/// <value>
	/// The option button text.
	/// </value>
	public string OptionButtonText {
		get {
			if (cmd is IUIOptionButton) {
				return (cmd as IUIOptionButton).OptionButtonText;
			}
			return null;
		}
	}

	/// <summary>
	/// Whether option button is visible.
	/// </summary>
	public bool OptionButtonVisible {
		get {
			if (cmd is IUIOptionButton) {
				return (cmd as IUIOptionButton).OptionButtonVisible;
			}
			return false;
		}
	}

	/// <summary>
	/// Whether opiton button is enabled.
	/// </summary>
	public bool OptionButtonEnabled {
		get {
			if (cmd is IUIOptionButton) {
				return (cmd as IUIOptionButton).OptionButtonEnabled;
			}
			return false;
		}
	}

	/// <summary>
	/// Gets the option button icon.
	/// </summary>
	/// <value>
	/// The option button icon.
	/// </value>
	public string OptionButtonIcon {
		get {
			if (cmd is IUIOptionButton) {
				return (cmd as IUIOptionButton).OptionButtonIcon;
			}
			return null;
		}
	}

	/// <summary>
	/// Gets the option buton number.
	/// </summary>
	/// <value>
	/// The option button number.
	/// </value>
	public int OptionButtonNum {
		get {
			if (cmd is IUIOptionButton) {
				return (cmd as IUIOptionButton).OptionButtonNum;
			}
			return 0;
		}
	}

	/// <summary>
	/// Gets the option dropdown list.
	/// </summary>
	/// <returns>
	/// The option dropdown list.
	/// </returns>
	public IList OptionDropdownList()
	{
		if (cmd is IUIOptionButton) {
			return (cmd as IUIOptionButton).OptionDropdownList();
		}
		return null;
	}

	/// <summary>
	/// Gets whether option dropdown is visible.
	/// </summary>
	/// <value>
	/// The option dropdown visible.
	/// </value>
	public bool OptionDropdownVisible {
		get {
			if (cmd is IUIOptionButton) {
				return (cmd as IUIOptionButton).OptionDropdownVisible;
			}
			return false;
		}
	}

	/// <summary>
	/// Adds a content change listener.
	/// </summary>
	/// <param name='action'>
	/// Action.
	/// </param>
	public void AddOnContentChange(Action action)
	{
		if (cmd is IUIDynamicElem) {
			(cmd as IUIDynamicElem).AddOnContentChange(action);
		}
	}

	/// <summary>
	/// Removes a content change listener.
	/// </summary>
	/// <param name='action'>
	/// Action.
	/// </param>
	public void RemoveOnContentChange(Action action)
	{
		if (cmd is IUIDynamicElem) {
			(cmd as IUIDynamicElem).RemoveOnContentChange(action);
		}
	}

	public Bounds GetAbsoluteBoundsOfItem(int index)
	{
		// The index is passed straight to whichever list is active.
		return mList.BoundsOfItem(index);
	}

	private void NotifyAnimCheckpoints() {
		// Only shop commands report the tutorial checkpoint, once the entry animation has
		// finished.
		if (cmd is CmdShop) {
			Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.ShopReady);
		}
	}
}
