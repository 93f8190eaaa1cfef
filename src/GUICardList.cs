/*
 * Hosts a scrollable grid of cards or icons driven by a selection command. Show or ShowAsComponent
 * passes the command to HandleCommand, which picks default margins and padding, stores the command
 * in cmd and calls the matching Show method. Those methods set up the layout, subscribe to the
 * command's change events and call DataUpdate, which rebuilds the UIList data from cmd.
 * Multi-selection commands also drive the selection panel and its submit and clear buttons. Title
 * and option-button changes and the sort dropdown reach outside listeners through Notify.
 */
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GUICardList : MonoBehaviour, IUIElem, IUIDynamicElem, IUIOptionButton, IUITitle
{
	/// <summary>
	/// Per-show layout; a null margin or padding and a cols of 0 mean the component's defaults for
	/// the command kind are used.
	/// </summary>
	public struct Layout
	{
		public Margin margin;
		public Margin padding;
		public Margin itemMargin;
		public int cols;
	}
	
	public GameObject list;
	public GameObject panelSelection;
	public GameObject bg;
	public Margin listMarginNormal;
	public Margin listMarginMultiSelect;
	public Margin listPaddingNormal;
	public Margin listPaddingMultiSelect;
	public int listCols;
	
	/// <summary>
	/// Reading Command copies the live scroll offset into cmd, so the returned command carries the
	/// position that HandleCommand restores on a later show.
	/// </summary>
	public object Command 
	{ 
		get 
		{ 
			if (uiList != null)
			{
				this.cmd.ScrollPos = uiList.Scroll;
			}
			return cmd; 
		} 
	}
	
	/// <summary>
	/// Title and the option-button setters notify listeners only when the value actually changes.
	/// </summary>
	public string Title
	{
		get { return title; }
		set { if (value != title) { title = value; Notify(); } }
	}
	public string OptionButtonText
	{
		get { return optionButtonText; }
		set { if (optionButtonText != value) { optionButtonText = value; Notify(); } }
	}
	public bool OptionButtonVisible
	{
		get { return optionButtonVisible; }
		set { if (optionButtonVisible != value) { optionButtonVisible = value; Notify(); } }
	}
	public bool OptionButtonEnabled
	{
		get { return true; }
	}
	public string OptionButtonIcon
	{
		get { return null; }
	}
	public int OptionButtonNum
	{
		get { return 0; }
	}
	public bool OptionDropdownVisible
	{
		get { return dropdownVisible; }
	}

	
	private bool started = false;
	private GameObject mGo;
	private UIList uiList;
	private UIListLayout uiListLayout;
	private GUIMainIconSelectionInfo cardSelectionInfo;
	private Dravonix.Unity.CmdListSelectionBase cmd;
	private string title;
	private string optionButtonText = Dravonix.Locale.L("mainmenu.list.sort");
	private bool optionButtonVisible = true;
	private List<Action> listeners = new List<Action>();
	/// <summary>
	/// Atlas names already refreshed during the current show; it is null until Show or
	/// ShowAsComponent runs, so TryRefresh needs one of those first.
	/// </summary>
	private List<string> refreshed; 
	private bool dropdownVisible = false;
	private static ICollection<Type> commandTypes;
	
	/// <summary>
	/// Runs once, either from Unity or from the first public call that needs the cached components;
	/// SetData(null) starts the list empty.
	/// </summary>
	private void Start()
	{
		if (started)
		{
			return;
		}
		started = true;
		
		mGo = gameObject;
		uiList = list.GetComponent<UIList>();
		uiListLayout = list.GetComponent<UIListLayout>();
		cardSelectionInfo = panelSelection.GetComponent<GUIMainIconSelectionInfo>();
		uiList.SetData(null);
	}
	
	/// <summary>
	/// Subscribing in Awake and unsubscribing in OnDestroy ties the card-pack handler to the
	/// lifetime of the object.
	/// </summary>
	private void Awake()
	{
		RegisterEvents();
	}
	
	private void OnDestroy()
	{
		UnRegisterEvents();
	}
	
	public void SetActive(bool active)
	{
		if (!started)
		{
			Start();
		}
		mGo.SetActive(active);
	}
	
	/// <summary>
	/// Used for a stacked screen; a command the list cannot handle is logged and the main menu
	/// navigates back.
	/// </summary>
	public void Show(object command, UIStack stack, object lastResult)
	{
		if (!started)
		{
			Start();
		}
		if (HandleCommand(command, new Layout()))
		{
			SetActive(true);
			refreshed = new List<string>();
		}
		else
		{
			LogMan.Error("GUICardList cannot handle command " + command);
			Bean<SceneMainMenu>.Instance.NavigatorReturn(null);
		}
	}
	
	public void ShowAsComponent(object command, Layout layout, bool showBackground = false)
	{
		if (!started)
		{
			Start();
		}
		if (HandleCommand(command, layout))
		{
			SetActive(true);
			refreshed = new List<string>();
			bg.SetActiveEx(showBackground);
		}
		else
		{
			LogMan.Error("GUICardList cannot handle command " + command);
			Bean<SceneMainMenu>.Instance.NavigatorReturn(null);
		}
	}
	
	public int GetDataIndexInPosition(Vector3 screenPos)
	{
		return uiList.GetDataIndexInPosition(screenPos);
	}
	
	public Vector3 GetDataItemPosition(int index)
	{
		return uiList.GetDataItemPosition(index);
	}
	
	public Bounds GetAbsoluteBoundsOfItem(int index)
	{
		return uiList.BoundsOfItem(index);
	}
	
	public Bounds GetAbsoluteBoundsOfCard(Dravonix.DataCard card)
	{
		int index = GetIndexOfCard(card);
		// A card that is not found (index -1) yields an empty Bounds at the origin instead of
		// querying the list.
		return index >= 0 ? uiList.BoundsOfItem(index) : new Bounds();
	}
	
	public Transform[] GetSubmitButton()
	{
		return new Transform[]{ cardSelectionInfo.submit.transform };
	}
	
	/// <summary>
	/// Returns -1 for a null card or when cmd is none of the four handled kinds; otherwise the
	/// command's own IndexOfCard decides.
	/// </summary>
	public int GetIndexOfCard(Dravonix.DataCard card)
	{
		int index = -1;
		if (card == null)
		{
			return index;
		}
		if (cmd is CmdCardPack)
		{
			index = (cmd as CmdCardPack).IndexOfCard(card);
		}
		else if (cmd is CmdCardListSelection)
		{
			index = (cmd as CmdCardListSelection).IndexOfCard(card);
		}
		else if (cmd is CmdCardListMultiSelection)
		{
			index = (cmd as CmdCardListMultiSelection).IndexOfCard(card);
		}
		else if (cmd is CmdSelectTeamMember)
		{
			index = (cmd as CmdSelectTeamMember).IndexOfCard(card);
		}
		return index;
	}
	
	/// <summary>
	/// layout is a struct copy, so filling in defaults here leaves the caller's value untouched.
	/// Card and icon variants share the same choice: single selection takes the Normal fields and
	/// multi-selection the MultiSelect ones.
	/// </summary>
	private bool HandleCommand(object command, Layout layout)
	{
		
		if (layout.cols == 0)
		{
			layout.cols = listCols;
		}
		if (command is Dravonix.Unity.CmdCardListSelection ||
			command is Dravonix.Unity.CmdIconListSelection)
		{
			if (layout.margin == null)
			{
				layout.margin = listMarginNormal;
			}
			if (layout.padding == null)
			{
				layout.padding = listPaddingNormal;
			}
		}
		else if (command is Dravonix.Unity.CmdCardListMultiSelection ||
			command is Dravonix.Unity.CmdIconListMultiSelection)
		{
			if (layout.margin == null)
			{
				layout.margin = listMarginMultiSelect;
			}
			if (layout.padding == null)
			{
				layout.padding = listPaddingMultiSelect;
			}
		}
		
		if (command is Dravonix.Unity.CmdCardListSelection)
		{
			// cmd must be set before the Show call because DataUpdate reads this.cmd; the scroll
			// is restored afterwards, once the new data is in the list.
			this.cmd = command as Dravonix.Unity.CmdCardListSelection;
			ShowCardListSelection(command as Dravonix.Unity.CmdCardListSelection, layout);
			uiList.Scroll = cmd.ScrollPos;
			return true;
		}
		else if (command is Dravonix.Unity.CmdCardListMultiSelection)
		{
			this.cmd = command as Dravonix.Unity.CmdCardListMultiSelection;
			ShowCardListMultiSelection(command as Dravonix.Unity.CmdCardListMultiSelection, layout);
			uiList.Scroll = cmd.ScrollPos;
			return true;
		}
		else if (command is Dravonix.Unity.CmdIconListSelection)
		{
			this.cmd = command as Dravonix.Unity.CmdIconListSelection;
			ShowIconListSelection(command as Dravonix.Unity.CmdIconListSelection, layout);
			uiList.Scroll = cmd.ScrollPos;
			return true;
		}
		else if (command is Dravonix.Unity.CmdIconListMultiSelection)
		{
			this.cmd = command as Dravonix.Unity.CmdIconListMultiSelection;
			ShowIconListMultiSelection(command as Dravonix.Unity.CmdIconListMultiSelection, layout);
			uiList.Scroll = cmd.ScrollPos;
			return true;
		}
		// Any other command type leaves cmd unchanged and reports failure to the caller.
		return false;
	}
	
	public ICollection<Type> GetCommandTypes()
	{
		// Computed on the first call and then shared by all instances: the union of the types
		// derived from the four list command bases, with duplicates removed by Union.
		return commandTypes ?? (
			commandTypes = TypeUtil.GetDerived(typeof(Dravonix.Unity.CmdCardListSelection))
			.Union(TypeUtil.GetDerived(typeof(Dravonix.Unity.CmdCardListMultiSelection)))
			.Union(TypeUtil.GetDerived(typeof(Dravonix.Unity.CmdIconListSelection)))
			.Union(TypeUtil.GetDerived(typeof(Dravonix.Unity.CmdIconListMultiSelection)))
			.ToList());
	}
	
	public void Hide()
	{
		SetActive(false);
	}
	
	public IEnumerator PlayAnimation(UIElemAnimation anim)
	{
		// Each fly animation gets the same two timing arguments, and tutorial checkpoints are
		// reported after the fly finishes.
		switch (anim)
		{
			case UIElemAnimation.ShowPushStack:
				yield return AnimationController.Fly.FlyInFromRight(
				    gameObject,
					0.05f,
					0.1f);
				break;
			case UIElemAnimation.ShowPopStack:
				yield return AnimationController.Fly.FlyInFromLeft(
				    gameObject,
					0.05f,
					0.1f);
				break;
			case UIElemAnimation.HidePushStack:
				yield return AnimationController.Fly.FlyOutToLeft(
				    gameObject,
					0.05f,
					0.1f);
				break;
			case UIElemAnimation.HidePopStack:
				yield return AnimationController.Fly.FlyOutToRight(
				    gameObject,
					0.05f,
					0.1f);
				break;
			case UIElemAnimation.ResetHide:
				GUIAnimationComponent.Reset(gameObject);
				// ResetHide exits here and so skips NotifyAnimCheckpoints; an unlisted value plays
				// no animation but still falls through to it.
				yield break;
		}
		NotifyAnimCheckpoints();
	}
	
	private void RegisterEvents()
	{
		Bean<Dravonix.CardMan>.Instance.OnCardPackChange += OnCardPackChange;
	}
	
	private void UnRegisterEvents()
	{
		Bean<Dravonix.CardMan>.Instance.OnCardPackChange -= OnCardPackChange;	
	}
	
	private void OnCardPackChange()
	{
		// Pack changes that arrive while the list is hidden are ignored, and the next Show
		// rebuilds the data anyway.
		if (gameObject.activeInHierarchy)
		{
			this.DataUpdate();
		}
	}
	
	/// <summary>
	/// Setup shared by all four kinds: applies the layout to the list and its layout component,
	/// shows the sort button only if the command has orders, resets its label, then loads the data.
	/// </summary>
	private void ShowListSelection(string title, bool hasOrder, Layout layout)
	{
		Title = title;
		uiList.padding = layout.padding;
		uiListLayout.margin = layout.margin;
		uiListLayout.itemMargin = layout.itemMargin;
		uiListLayout.cols = layout.cols;
		OptionButtonVisible = hasOrder; 
		OptionButtonText = Locale.L("mainmenu.list.sort");
		DataUpdate();
	}
	
	
	private void ShowCardListSelection(CmdCardListSelection cmd, Layout layout)
	{
		ShowListSelection(cmd.Title, cmd.HasOrder(), layout);
		
		cardSelectionInfo.SetActive(false);

		// A change to the whole dataset triggers a rebuild, while a single item change only
		// redraws the existing items.
		cmd.AddDatasetChangedListener(DataUpdate);
		cmd.AddDataItemChangedListener(uiList.DataItemChanged);
	}
	
	private void ShowCardListMultiSelection(CmdCardListMultiSelection cmd, Layout layout)
	{
		ShowListSelection(cmd.Title, cmd.HasOrder(), layout);
		UpdateMultiSelectionPanel(cmd);
		
		// Multi-selection also refreshes the panel after each change, because its counts, costs
		// and button states come from the current selection.
		cmd.AddDataItemChangedListener(()=>
		{
			uiList.DataItemChanged();
			UpdateMultiSelectionPanel(cmd);
		});		
		
		
		
		cmd.AddDatasetChangedListener(()=>
		{
			DataUpdate();				
			UpdateMultiSelectionPanel(cmd);
		});
	}
	
	private void UpdateMultiSelectionPanel(
		CmdCardListMultiSelection cmd)
	{
		// Copies the command's summary, cost, labels and button states into the panel. Each button
		// runs the command's action, then rereads the panel and redraws the items so they show the
		// new selection.
		cardSelectionInfo.SetInfo(cmd.StatisticsInfo);
		cardSelectionInfo.SetMoneyCost(cmd.CostInfo);
		cardSelectionInfo.SetButtonSubmitLabel(cmd.SubmitButtonText);
		cardSelectionInfo.SetButtonSubmit(cmd.SubmitButtonEnabled, ()=>
		{
			cmd.OnSubmit();
			this.UpdateMultiSelectionPanel(cmd);
			uiList.DataItemChanged();
		});
		cardSelectionInfo.SetButtonClearLabel(cmd.CancelButtonText);
		cardSelectionInfo.SetButtonClear(cmd.CancelButtonEnabled, ()=>
		{
			cmd.OnCancel();
			this.UpdateMultiSelectionPanel(cmd);
			uiList.DataItemChanged();
		});
		// Docks the panel to the bottom of this object's UIPanel, and runOnlyOnce positions it a
		// single time.
		UIAnchor anchor = cardSelectionInfo.gameObject.AddComponent<UIAnchor>();
		anchor.runOnlyOnce = true;
		anchor.side = UIAnchor.Side.Bottom;
		anchor.panelContainer = gameObject.GetComponent<UIPanel>();
		
		cardSelectionInfo.SetActive(true);	
	}
	

	
	
	
		
	private void ShowIconListSelection(CmdIconListSelection cmd, Layout layout)
	{
		ShowListSelection(cmd.Title, cmd.HasOrder(), layout);
		
		cardSelectionInfo.SetActive(false);

		cmd.AddDatasetChangedListener(DataUpdate);
		cmd.AddDataItemChangedListener(uiList.DataItemChanged);
			
	}
	
	private void ShowIconListMultiSelection(CmdIconListMultiSelection cmd, Layout layout)
	{
		ShowListSelection(cmd.Title, cmd.HasOrder(), layout);
		UpdateMultiSelectionPanel(cmd);
		
		cmd.AddDataItemChangedListener(()=>
		{
			uiList.DataItemChanged();
			UpdateMultiSelectionPanel(cmd);
		});		
		
		cmd.AddDatasetChangedListener(()=>
		{
			DataUpdate();				
			UpdateMultiSelectionPanel(cmd);
		});
	}
	
	private void UpdateMultiSelectionPanel(
		CmdIconListMultiSelection cmd)
	{
		cardSelectionInfo.SetInfo(cmd.StatisticsInfo);
		cardSelectionInfo.SetMoneyCost(cmd.CostInfo);
		cardSelectionInfo.SetButtonSubmitLabel(cmd.SubmitButtonText);
		cardSelectionInfo.SetButtonSubmit(cmd.SubmitButtonEnabled, ()=>
		{
			cmd.OnSubmit();
			this.UpdateMultiSelectionPanel(cmd);
			uiList.DataItemChanged();
		});
		cardSelectionInfo.SetButtonClearLabel(cmd.CancelButtonText);
		cardSelectionInfo.SetButtonClear(cmd.CancelButtonEnabled, ()=>
		{
			cmd.OnCancel();
			this.UpdateMultiSelectionPanel(cmd);
			uiList.DataItemChanged();
		});
		UIAnchor anchor = cardSelectionInfo.gameObject.AddComponent<UIAnchor>();
		anchor.runOnlyOnce = true;
		anchor.side = UIAnchor.Side.Bottom;
		anchor.panelContainer = gameObject.GetComponent<UIPanel>();
		
		cardSelectionInfo.SetActive(true);	
	}
	
	public void OnOptionButtonClick()
	{
		// Toggles the sort dropdown; Notify lets listeners reread OptionDropdownVisible.
		dropdownVisible = !dropdownVisible;
		Notify();
	}
	
	public System.Collections.IList OptionDropdownList()
	{
		// Builds one menu item per order of cmd. Picking one relabels the sort button, applies the
		// order, rebuilds the data, scrolls back to the top and closes the dropdown.
		return cmd.GetOrders().Select(t=> new TextListMenuItem()
			{
				Title = cmd.GetOrderText(t),
				onClick = ()=>
				{
					OptionButtonText = cmd.GetOrderText(t);
					cmd.SetOrder(t);
					DataUpdate();
					uiList.Scroll = 0;
					dropdownVisible = false;
					Notify();
				}
			}).ToList();
	}
	
	private void Notify()
	{
		foreach (Action listener in listeners)
		{
			listener();
		}
	}
	
	public void AddOnContentChange(Action action)
	{
		// Registration is deferred one frame and skips duplicates. The deferral means a listener
		// that registers from inside Notify does not change the list during its foreach, which
		// List<T> would reject.
		Co.Start(Co.InvokeNextFrame(()=>
		{
			if (!listeners.Contains(action))
			{
				listeners.Add(action);
			}
		}));
	}

	public void RemoveOnContentChange (Action action)
	{
		Co.Start(Co.InvokeNextFrame(()=>
		{
			listeners.Remove(action);
		}));
	}
	/// <summary>
	/// Rebuilds the list's data from cmd according to its concrete type; a cmd of any other type
	/// leaves the data as it was.
	/// </summary>
	private void DataUpdate()
	{
		if (cmd is CmdCardListSelection)
		{
			var list = cmd as CmdCardListSelection;
			// Card lists pass the raw cards together with a converter that turns each card into a
			// display icon. The icon carries the overlay, order label, star, flag, colour and
			// status, and its click calls back into the command.
			uiList.SetData(new Dravonix.UI.ListProvider(
				list.GetData().ToList(),
				obj =>
				{
					var data = obj as Dravonix.DataCard;
					var orderInfo = list.GetOrderLabelFunc(list.Order);
					var cardFlag = list.GetCardFalg(data);
					var cardColor = list.GetCardColor(data);
					return data.ToDisplayIconEx(
						list.GetOverlayText(data),
						orderInfo(data),
						false,
						false,
						list.GetCardStar(data),
						cardFlag,
						cardColor,
						list.GetCardStatus(data),
						()=>list.OnClick(data));
				}));
		}
		else if (cmd is CmdCardListMultiSelection)
		{
			var list = cmd as CmdCardListMultiSelection;
			// The selection state is pushed into the data before the data is read, and the order
			// label function is looked up once for all items.
			list.UpdateSelectionInData();
			var orderInfo = list.GetOrderLabelFunc(list.Order);
			uiList.SetData(new Dravonix.UI.ListProvider(
				list.GetData().ToList(),
				obj =>
				{
					var data = obj as Dravonix.DataCard;
					var status = list.GetCardStatus(data);
					var cardFlag = list.GetCardFalg(data);
					return data.ToDisplayIconEx(
						list.GetOverlayText(data),
						orderInfo(data),
						false,
						!list.IsItemEnabled(data),
						list.GetCardStar(data),
						cardFlag,
						list.GetCardColor(data),
						status,
						()=>
						{
							// A click also refreshes the panel and redraws the items, since one
							// tap changes the selection that both are drawn from.
							list.OnClick(data);
							this.UpdateMultiSelectionPanel(list);
							uiList.DataItemChanged();
						});
				}));
			
	   	}
		else if (cmd is CmdIconListSelection)
		{
			var list = cmd as CmdIconListSelection;
			// Icon lists pass their items through unconverted, and also set the separator and
			// empty-list texts.
			uiList.SetData(new Dravonix.UI.ListProvider(list.GetData().ToList()));
			uiList.SeparatorText = list.SeparatorText();
			uiList.SeparatorLocation = list.SeparatorLocation;
			uiList.NoDataTipText = list.NoDataTipText();
		}
		else if (cmd is CmdIconListMultiSelection)
		{
			var list = cmd as CmdIconListMultiSelection;
			list.UpdateSelectionInData();
			uiList.SetData(new Dravonix.UI.ListProvider(list.GetData().ToList()));
	   	}
	}
	
	public void TryRefresh(string atlas)
	{
		// Each non-empty atlas name causes one item redraw per show; later calls with the same
		// name do nothing.
		if (!string.IsNullOrEmpty(atlas) && !refreshed.Contains(atlas))
		{
			refreshed.Add(atlas);
			uiList.DataItemChanged();
		}
	}
	
	private void NotifyAnimCheckpoints()
	{
		// The two checks are independent, so a command matching both types sends both checkpoints.
		if (cmd is CmdSelectTeamMember)
		{
			Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.TeamReady);
		}
		
		if(cmd is CmdItemList)
		{
			Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.ItemPackReady);
		}
	}
}
