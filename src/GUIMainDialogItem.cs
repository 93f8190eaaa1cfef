/*
 * Shows one inventory item in a dialog with its tips and, for gift items, a list of bonus icons
 * the player can pick from, then lets the player use one or all of the item. Show binds a Cmd,
 * builds a BonusIcon for each gift bonus, renders the labels and list layout, and registers for
 * escape handling; Hide undoes the listener and escape registration. Tapping a bonus updates the
 * Cmd selection and raises a data change that DataItemChanged answers by refreshing the buttons
 * and list. OK and All close the dialog through the stack first, then Cmd runs a coroutine that
 * commits the use and plays the reward displays while IconShowGoing blocks escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;

public class GUIMainDialogItem : MonoBehaviour, IUIEscapeReceivor, IUIElem 
{
	public UILabel txtInfo;
	public UIStatus status;
	public GameObject itemIcon;
	public Collider btnOK;
	public Collider btnCancel;
	public Collider btnAll;
	public Collider cancelCollider;
	public GameObject list;
	public GameObject listBack;
	public UILabel txtTitle;
	public UILabel txtTip;
	
	/// <summary>
	/// Guards Start so Show can call it before Unity does; later calls return at once.
	/// </summary>
	private bool started;
	private Cmd cmd;
	private UIStack stack;
	private GUICardItemBag uiIcon;
	private UIList uiList;
	private UIListLayout uiListLayout;
	
	/// <summary>
	/// Bonus entries in the same order as gift_item_bonuses, so an index here matches the list
	/// index used by BoundsOfItem and Select; only rebuilt when the shown item is a gift.
	/// </summary>
	private List<IDisplayIcon> data;

	protected void Start()
	{
		if (started)
			return;
		started = true;
		uiIcon = itemIcon.GetComponentEx<GUICardItemBag>();
		uiList = list.GetComponentEx<UIList>();
		uiListLayout = list.GetComponentEx<UIListLayout>();
		
		InitEvents();
	}

	/// <summary>
	/// Each ResetOnClick comes before OnClick so running this again replaces the handlers instead
	/// of stacking them.
	/// </summary>
	private void InitEvents()
	{
		btnCancel.ResetOnClick();
		btnOK.ResetOnClick();
		btnAll.ResetOnClick();
		btnCancel.OnClick(OnCancelClick);
		btnOK.OnClick(OnUse);
		btnAll.OnClick(OnUseAll);

	}

	/// <summary>
	/// While the use coroutine is playing its reward displays, escape is swallowed; both branches
	/// return true, so escape always counts as handled here.
	/// </summary>
	public bool OnEscape()
	{
		if (cmd != null && cmd.IconShowGoing)
		{
			return true;
		}
		OnCancelClick();
		return true;	
	}

	protected void OnEnable()
	{
		RefreshCommonColliderClick();
	}

	protected void OnDisable()
	{
		Bean<UITipMan>.Instance.HideIconTip();
	}

	/// <summary>
	/// Runs on every enable, so the reset keeps repeated enable cycles from adding OnCancelClick
	/// more than once.
	/// </summary>
	private void RefreshCommonColliderClick() {
		cancelCollider.ResetOnClick();
		
		cancelCollider.OnClick(OnCancelClick);
	}

	/// <summary>
	/// Pops with a fresh Result whose success is left false; before Show has set the stack, this
	/// does nothing.
	/// </summary>
	private void OnCancelClick()
	{
		if (stack != null)
		{
			stack.PopAndReturn(new Result(), false, null);
		}
	}

	/// <summary>
	/// Start runs first because RenderContent needs the cached components; the listener is added
	/// before rendering so no selection change is missed.
	/// </summary>
	public void Show(object command, UIStack stack, object lastResult)
	{
		Start();
		cmd = command as Cmd;
		cmd.AddDataItemChangedListener(DataItemChanged);
		if (cmd.Item.Conf is ConfGiftItem)
		{
			var confGiftItem = cmd.Item.Conf as ConfGiftItem;
			data = confGiftItem.gift_item_bonuses
				.Select(b => new BonusIcon(cmd, b, this) as IDisplayIcon)
				.ToList();
		}
		
		this.stack = stack;
		gameObject.SetActive(true);
		RenderContent();
		Singleton<UIEscapeMan>.Instance.Push(this);
	}

	/// <summary>
	/// Plays no animation; it only reports the ItemUseReady tutorial checkpoint and ends.
	/// </summary>
	public IEnumerator PlayAnimation(UIElemAnimation anim)
	{
		Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.ItemUseReady);
		yield break;
	}

	public ICollection<Type> GetCommandTypes()
	{
		return new Type[]{typeof(Cmd)};
	}

	/// <summary>
	/// Clearing IconShowGoing keeps a later escape from being swallowed; the listener is removed
	/// only once Start has run, which is when uiList is set.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
		if (cmd != null)
		{
			cmd.IconShowGoing = false;
		}
		if (cmd != null && uiList != null)
		{
			cmd.RemoveDataItemChangedListener(DataItemChanged);
		}
		Singleton<UIEscapeMan>.Instance.Remove(this);
	}

	public object Command
	{
		get { return cmd; }
	}
	
	/// <summary>
	/// The dialog is popped before the submit starts; the use coroutine runs through Co.Start, not
	/// on this component, so it continues after the dialog closes.
	/// </summary>
	public void OnUse()
	{
		OnCancelClick ();
		cmd.OnSubmit ();
	}

	public void OnUseAll()
	{
		OnCancelClick ();
		cmd.OnSubmitAllUse ();
	}
	
	/// <summary>
	/// An index outside data gives default Bounds, with zero center and size.
	/// </summary>
	public Bounds BoundsOfItem(int index)
	{
		if (index >= 0 && index < data.Count)
		{
			return uiList.BoundsOfItem(index);
		}
		return default(Bounds);
	}
	
	/// <summary>
	/// Acts the same as a tap on that bonus icon.
	/// </summary>
	public void Select(int index) {
		if (index >= 0 && index < data.Count)
		{
			data[index].OnClick();
		}
	}
	
	/// <summary>
	/// Both buttons are re-read because, for choose gifts, the selection decides whether OK is
	/// enabled.
	/// </summary>
	private void DataItemChanged()
	{
		btnOK.SetButtonEnabledEx(cmd.SubmitButtonEnabled,false);
		btnAll.SetActiveEx(cmd.SubmitAllButtonEnabled);
		uiList.DataItemChanged ();
	}
	
	
	private void RenderContent()
	{
		txtInfo.SetTextEx(FormatTxtInfo());
		uiIcon.SetIcon(cmd.DisplayIcon);
		txtTitle.SetTextEx(cmd.Title);
		txtTip.SetTextEx(cmd.Tip);
		btnOK.SetButtonEnabledEx(cmd.SubmitButtonEnabled,false);
		var conf = cmd.Item.Conf;
		var confGiftItem = conf as ConfGiftItem;

		if (confGiftItem != null) { 
			// Choose gifts and a raw type value of 0 show the list; for example, 7 bonuses give
			// TWO_ROWS, 3 give ONE_ROW and 0 give NONE, while the list still gets its data. Any
			// other gift type hides the list.
			if(confGiftItem.gift_item_type == ConfGiftItem.GiftType.GIFT_ITEM_CHOOSE
				|| (int)confGiftItem.gift_item_type == 0)
			{
			if (confGiftItem.gift_item_bonuses.Length > 5)
			{
				status.CurrentStatus = (int)ListStatus.TWO_ROWS;
				uiListLayout.margin = MarginOfList();
			} 
			else if (confGiftItem.gift_item_bonuses.Length > 0)
			{
				status.CurrentStatus = (int)ListStatus.ONE_ROW;
				uiListLayout.margin = MarginOfList();
			}
			else
			{
				status.CurrentStatus = (int)ListStatus.NONE;
			}
			
			uiList.SetData(new ListProvider(data));
			}
		else
			{
			status.CurrentStatus = (int)ListStatus.NONE;
		}
	}
		else
		{
			status.CurrentStatus = (int)ListStatus.NONE;
		}
		btnAll.SetActiveEx(cmd.SubmitAllButtonEnabled);
	}
	
	/// <summary>
	/// Returns null when no active UIRootFillWidth is found; otherwise it measures listBack against
	/// the root viewport.
	/// </summary>
	private Margin MarginOfList() 
	{
		var root = NGUITools.FindActive<UIRootFillWidth>().FirstOrDefault();
		if (root == null) 
		{
			return null;
		}
		return GameObjectUtil.GetMargin(root.transform, listBack.transform,
			root.ViewportRect,
			null);
	}

	/// <summary>
	/// Appends the formatted failure on a new line only when CanUse does not return Success.
	/// </summary>
	private string FormatTxtInfo() 
	{
		ConfItem item = cmd.Item.Conf;
		string result = item.Tips;
		
		var canUseResult = item.CanUse();
		if (canUseResult != Dravonix.Result.Success) 
			result += "\n" + ErrorMan.FormatResult(canUseResult);

		return result;
	}
	
	/// <summary>
	/// Caches the item's config cast to gift and special types once at construction; the rules for
	/// both buttons and the use coroutine read these casts.
	/// </summary>
	public class Cmd : CmdIconListMultiSelection 
	{
		/// <summary>
		/// Set for the whole run of SubmitUseItem; OnEscape reads it.
		/// </summary>
		public bool IconShowGoing { get; set; }

		public DataItem Item { get; private set; }

		public IDisplayIcon DisplayIcon { get; private set; }

		public override string StatisticsInfo { get { return null; } }

		public override int CostInfo { get { return 0; } }

		public override string SubmitButtonText { get { return null; } }

		/// <summary>
		/// A choose gift needs one selected bonus before OK enables; after that, CanUse alone
		/// decides.
		/// </summary>
		public override bool SubmitButtonEnabled {
			get { 
				if (confGiftItem != null 
					&& confGiftItem.gift_item_type == ConfGiftItem.GiftType.GIFT_ITEM_CHOOSE 
					&& Selection.Count == 0)
					return false;
				return conf.CanUse() == Dravonix.Result.Success;
			}
		}

		/// <summary>
		/// For example, a normal gift with count 3 that can be used gives true; a count of 1, a
		/// choose gift or a spirit special item gives false.
		/// </summary>
		public bool SubmitAllButtonEnabled {
			get {
				return Item != null && Item.count > 1
					&& (confGiftItem == null || confGiftItem.gift_item_type != ConfGiftItem.GiftType.GIFT_ITEM_CHOOSE)
					&& !(confSpecialItem != null && confSpecialItem.special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_SPIRIT)
					&& conf.CanUse() == Dravonix.Result.Success;
			}
		}
		
		private readonly ConfItem conf;
		private readonly ConfGiftItem confGiftItem;
		private readonly ConfSpecialItem confSpecialItem;
		
		public Cmd(DataItem item) 
		{
			IconShowGoing = false;
			Item = item;
			DisplayIcon = item.ToDisplayIconEx();
			conf = item.Conf;
			confGiftItem = conf as ConfGiftItem;
			confSpecialItem = conf as ConfSpecialItem;
		}

		public override void OnSubmit()
		{
			Co.Start(SubmitUseItem(false));
		}

		public void OnSubmitAllUse()
		{
			Co.Start(SubmitUseItem(true));
		}
		
		public override IComparer<IDisplayIcon> GetOrderComparer(object order) 
		{
			return null;
		}

		public override string Title 
		{
			get { return Locale.L(Item.Conf.name); }
		}

		public string Tip
		{
			get 
			{ 
				if (confGiftItem != null)
				{
					switch (confGiftItem.gift_item_type)
					{
						case ConfGiftItem.GiftType.GIFT_ITEM_CHOOSE:
							return Locale.L("mainmenu.itemlist.use.select");
						case ConfGiftItem.GiftType.GIFT_ITEM_NORMAL:
							return Locale.L("mainmenu.itemlist.use.all");
						case ConfGiftItem.GiftType.GIFT_ITEM_RANDOM:
							return Locale.L("mainmenu.itemlist.use.random");
					}
				}
				return string.Empty;
			}
		}

		public override IEnumerable<object> GetOrders() 
		{
			yield break;
		}

		public override string GetOrderText(object order) 
		{
			return null;
		}

		/// <summary>
		/// Non-gift items ignore taps. Tapping a selected icon deselects it; for choose gifts a new
		/// tap replaces the selection, so at most one icon stays selected, and other gift types add
		/// nothing.
		/// </summary>
		public override void OnSelection(IDisplayIcon icon) 
		{
			if (confGiftItem == null)
				return;
			
			if (Selection.Contains(icon)) 
			{
				Selection.Remove(icon);
			} 
			else 
			{
				switch(confGiftItem.gift_item_type)
				{
					case ConfGiftItem.GiftType.GIFT_ITEM_CHOOSE:
						Selection.Clear();
						Selection.Add(icon);
						break;
			
				}
			}
		}

		/// <summary>
		/// Declared with new so BonusIcon can call it through a Cmd reference; it only forwards to
		/// the base.
		/// </summary>
		public new void NotifyDataItemChange() 
		{
			base.NotifyDataItemChange();
		}

		/// <summary>
		/// Returns the Selection list itself, so later changes to the selection show through it.
		/// </summary>
		public List<IDisplayIcon> GetSelection()
		{
			return Selection;
		}

		/// <summary>
		/// Works out the bonus id and the use count, then commits. For example, a normal gift with
		/// count 4 and useAll commits 4 at once, a choose gift commits 1 with the id of the first
		/// selected bonus, and a spirit special item always commits 1.
		/// </summary>
		private IEnumerator SubmitUseItem(bool useAll=false)
		{
			IconShowGoing = true;
			int choose = 0;
			int count = 1;
			if (confGiftItem != null)
			{
				switch(confGiftItem.gift_item_type)
				{
					case ConfGiftItem.GiftType.GIFT_ITEM_CHOOSE:
						choose = ((Selection.First() as BonusIcon).confGiftBonus.id);
						break;
					default:
						count = useAll ? Item.count : 1;
						break;
				}
			}
			else if (confSpecialItem == null || confSpecialItem.special_item_key != ConfSpecialItem.Type.SPECIAL_ITEM_SPIRIT)
			{
				count = useAll ? Item.count : 1;
			}

			// Checks again through ItemMan just before committing; on failure it shows the message
			// and ends without committing.
			var testUseItem = Bean<ItemMan>.Instance.CanUseItem(Item.Conf);
			if (testUseItem != Dravonix.Result.Success) {
				Bean<GameMan>.Instance.ShowMessageFail(testUseItem);
				yield break;
			}
			
			// The trackers are created before the commit so the results display can report what it
			// produced; lvlUp is stopped only after the award, card and item displays.
			var ct = new TransferCardPackTracker();
			var it = new TransferItemPackTracker();
			var at = new AwardTracker();
			var lvlUp = new LevelUpTracker();
			yield return Bean<ItemMan>.Instance.CommitUseItem(
				Item,
				choose,
				count
				)
				.Wait();
			
			yield return at.ShowIfAnyAwardGot(title:string.Empty, 
				targetType:AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
			yield return ct.ShowNewCardsGot(title: string.Empty);
			yield return it.ShowNewItemsGot(title: string.Empty);
			lvlUp.StopTrack();
			if (lvlUp.IsLevelUp)
				yield return Bean<SceneMainMenu>.Instance.ShowDialogLevelUp(lvlUp).Wait();
		
			// Broadcasts role and item changes once every display has finished, then lets escape
			// work again.
			Bean<RoleMan>.Instance.BroadCastChangeEvent();
			Bean<ItemMan>.Instance.BroadCastChangeEvent();
			IconShowGoing = false;
		}
	}
	
	/// <summary>
	/// Passed to the stack when the dialog closes; nothing here sets success, so it is always
	/// false.
	/// </summary>
	public class Result 
	{
		public bool success;
	}

	/// <summary>
	/// Cast to int for UIStatus.CurrentStatus, so the order of members sets the status values.
	/// </summary>
	private enum ListStatus
	{
		NONE,
		ONE_ROW,
		TWO_ROWS,
	}

	/// <summary>
	/// Adapts one gift bonus for the list. The bonus type decides which fields are filled: a
	/// preview card, an item config, or a common award name and description.
	/// </summary>
	private class BonusIcon : IUIListDataItem, IDisplayIcon
	{
		public readonly ConfGiftItem.Bonus confGiftBonus;
		private readonly DataCard bonusCard;
		private readonly ConfItem bonusItem;
		private readonly string commonAwardName;
		private readonly string commonAwardDesc;
		private readonly Cmd cmd;
		private readonly GUIMainDialogItem ui;

		public BonusIcon(Cmd cmd, ConfGiftItem.Bonus confGiftBonus, GUIMainDialogItem ui)
		{
				this.confGiftBonus = confGiftBonus;
				this.cmd = cmd;
				this.ui = ui;
				// Cards get serial 0 and show their level, plus a count when more than one, for
				// example level text followed by the count for a bonus of 2.
				switch (confGiftBonus.gift_item_bonus_type)
				{
					case BonusType.GIFT_ITEM_BONUS_CARD:
						this.bonusCard = new DataCard(
							serial:0, 
							id:confGiftBonus.bonusid,
							lv:confGiftBonus.card_level);

						Icon = this.bonusCard.Icon;
						BottomInfo = Locale.L("mainmenu.team.card.lv",this.bonusCard.lv);
						if (confGiftBonus.count > 1) 
							BottomInfo = BottomInfo + " " + Locale.L("mainmenu.itemlist.count",confGiftBonus.count);
						CellType = this.bonusCard.Type;
						break;
					case BonusType.GIFT_ITEM_BONUS_ITEM:
						this.bonusItem = Config.Get<ConfItem>(confGiftBonus.bonusid);
						Icon = this.bonusItem.icon;
						BottomInfo = Locale.L("mainmenu.itemlist.count", confGiftBonus.count);
						CellType = CellType.CELL_TYPE_NULL;
						break;
					// Each currency type shares the icon, name and description lookups below.
					case BonusType.GIFT_ITEM_BONUS_MONEY:
					case BonusType.GIFT_ITEM_BONUS_CASH:
					case BonusType.GIFT_ITEM_BONUS_FRIENDPOINT:
					case BonusType.GIFT_ITEM_BONUS_EXP:
					case BonusType.GIFT_ITEM_BONUS_SPIRIT:
						Icon = GetSystemIcon(confGiftBonus.gift_item_bonus_type);
						commonAwardName = GetCommonAwardName(confGiftBonus.gift_item_bonus_type);
						commonAwardDesc = GetCommonAwardDesc(confGiftBonus.gift_item_bonus_type);
						BottomInfo = Locale.L("mainmenu.itemlist.count", confGiftBonus.count);
						CellType = CellType.CELL_TYPE_NULL;
						break;
				}
		}

		private string GetSystemIcon(BonusType type) {
			switch(type)
			{
				case BonusType.GIFT_ITEM_BONUS_MONEY:
					return Config.systemicons[SystemIconType.ICON_LARGE_MONEY];
				case BonusType.GIFT_ITEM_BONUS_CASH:
					return Config.systemicons[SystemIconType.ICON_LARGE_CASH];
				case BonusType.GIFT_ITEM_BONUS_FRIENDPOINT:
					return Config.systemicons[SystemIconType.ICON_LARGE_FRIEND_POINT];
				case BonusType.GIFT_ITEM_BONUS_EXP:
					return Config.systemicons[SystemIconType.ICON_LARGE_EXP];
				case BonusType.GIFT_ITEM_BONUS_SPIRIT:
					return Config.systemicons[SystemIconType.ICON_LARGE_SP];	
				default: return null;
			}
		}

		private string GetCommonAwardName(BonusType type) {
			switch(type)
			{
				case BonusType.GIFT_ITEM_BONUS_MONEY:
					return Locale.L("mainmenu.icontip.money.name");
				case BonusType.GIFT_ITEM_BONUS_CASH:
					return Locale.L("mainmenu.icontip.cash.name");
				case BonusType.GIFT_ITEM_BONUS_FRIENDPOINT:
					return Locale.L("mainmenu.icontip.friendpoint.name");
				case BonusType.GIFT_ITEM_BONUS_EXP:
					return Locale.L("mainmenu.icontip.exp.name");
				case BonusType.GIFT_ITEM_BONUS_SPIRIT:
					return Locale.L("mainmenu.icontip.sp.name");	
				default: return null;
			}
		
		
		}

		private string GetCommonAwardDesc(BonusType type) {
			switch(type)
			{
			case BonusType.GIFT_ITEM_BONUS_MONEY:
				return Locale.L("mainmenu.icontip.money.desc");
			case BonusType.GIFT_ITEM_BONUS_CASH:
				return Locale.L("mainmenu.icontip.cash.desc");
			case BonusType.GIFT_ITEM_BONUS_FRIENDPOINT:
				return Locale.L("mainmenu.icontip.friendpoint.desc");
			case BonusType.GIFT_ITEM_BONUS_EXP:
				return Locale.L("mainmenu.icontip.exp.desc");
			case BonusType.GIFT_ITEM_BONUS_SPIRIT:
				return Locale.L("mainmenu.icontip.sp.desc");
			default: return null;
			

			}
		}

		/// <summary>
		/// The selection changes first, so the listeners that the notify reaches read the new
		/// state.
		/// </summary>
		public void OnClick()
		{
			cmd.OnSelection(this);
			cmd.NotifyDataItemChange();
		}

		/// <summary>
		/// Only card bonuses react: the dialog closes, then the card view opens; any other bonus
		/// returns false.
		/// </summary>
		public bool OnHold() 
		{
			if(bonusCard != null)
			{
				ui.OnCancelClick();
				Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(bonusCard, null, null);
				return true;
			}
			return false;

		}

		/// <summary>
		/// Item bonuses get an item tip and currency bonuses a common award tip; card bonuses show
		/// nothing on hover yet still return true. Releasing the hover hides the tip.
		/// </summary>
		public bool OnHoldHover(bool isHover) 
		{
			if (isHover)
			{
				var bonusCount = confGiftBonus.count;
				if (bonusItem != null) {
					Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(bonusItem,bonusCount));
				}
				else if (commonAwardName != null && commonAwardDesc != null)
				{
					Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(Icon,bonusCount,commonAwardName, commonAwardDesc));
				}
			}
			else
			{
				Bean<UITipMan>.Instance.HideIconTip();
			}
			return true;
		}
		public string Icon { get; private set; }
		public string CenterInfo { get; private set; }
		public string BottomInfo { get; private set; }
		
		public CardFlag CardFlag 
		{
			get 
			{
				return cmd.GetSelection().Any() && cmd.GetSelection().Contains(this)
					? CardFlag.CARD_FLAG_SELECT
						: CardFlag.CARD_FLAG_NULL;
			}
		}
		
		public CardColor CardColor
		{
			get 
			{
				if (bonusCard != null)
					return bonusCard.Conf.GetCardColor();
				else if (bonusItem != null && bonusItem.isSoulStone())
				{
					var suite = Bean<CardMan>.Instance.GetCardSuiteBySoulStoneID(bonusItem.itemid);
					if (suite != null)
						return suite.GetCardColor();
				}
				
				return CardColor.CARD_COLOR_NULL;
			}
		}
		
		public int CardStar
		{
			get 
			{
				if (bonusCard != null)
					return bonusCard.Conf.star;
				else
					return 0;
			}
		}
		
		public CellType CellType { get; private set; }

		/// <summary>
		/// Icons darken while another icon is selected; item bonuses also get ShowStoneFlag when
		/// the item is a soul stone and ShowOldFrame otherwise, added to the status with bitwise
		/// OR.
		/// </summary>
		public DisplayIconStatus Status { get 
			{
				var status = (cmd.GetSelection().Any() && !cmd.GetSelection().Contains(this)
					? DisplayIconStatus.Darken : DisplayIconStatus.Normal);
				if (bonusItem != null)
				{
					if (bonusItem.isSoulStone()) {
						status |= DisplayIconStatus.ShowStoneFlag;
					}
					else {
						status |= DisplayIconStatus.ShowOldFrame;
					}
				}
				return status;
			}
		}
	}
	
	
}
