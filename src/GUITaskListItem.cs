/*
 * A list row that shows one DataTaskItem: its icon, a flag sprite for the task type, the localized
 * name and description, reward icons with counts, progress, and buttons to claim the award or find
 * a path to the task. The list calls DataUpdate, which runs the lazy Start setup and then
 * refreshes each part from the item. The nested BonusIcon turns each configured bonus into an
 * IDisplayIcon for the reward slots and their hover tips. Claiming runs SubmitGotAward under
 * ActivityMan.ActivtyAwardGoing, a flag that GUITask also clears, so a second claim cannot start
 * while one is running.
 */
using UnityEngine;
using System.Collections;
using Dravonix.Unity;
using Dravonix;

public class GUITaskListItem : UIListItem {
	public GameObject icon;
	public GameObject flag;

	public UILabel nameLabel;
	public UILabel descLabel;

	public GameObject[] awardIcons;
	public UILabel[] awardInfoLabels;

	public UIStatus uiStatus;
	public Collider gotAwardButton;	
	public Collider gotoButton;

	public UILabel completenessLabel;
	
	private bool isStarted = false;
	private GUICardIcon uiSpriteIcon;
	private UISprite uiSpriteFlag;
	
	private DataTaskItem taskItem;
	private GUICardItemNormal[] uiRewardsIcons;

	/// <summary>
	/// Works out all display values once in the constructor from bonus_type. Card bonuses build a
	/// DataCard, item bonuses look up ConfItem, and the five currency types use a system icon with
	/// a localized name. For any other type, Icon, BottomInfo and CenterInfo stay null.
	/// </summary>
	private class BonusIcon : IUIListDataItem, IDisplayIcon
	{
		public readonly ConfTask.Bonus confBonus;
		private readonly DataCard bonusCard;
		private readonly ConfItem bonusItem;

		public BonusIcon(ConfTask.Bonus confBonus)
		{
			this.confBonus = confBonus;
			switch (confBonus.bonus_type) {
			case BonusType.GIFT_ITEM_BONUS_CARD:
				// Only the card id and card_level come from the bonus; every other argument is
				// zero.
				bonusCard = new DataCard(0, confBonus.bonusid, confBonus.card_level, 0, 0, 0, 0, 0, 0);
				this.Icon = bonusCard.Icon;
				this.BottomInfo = bonusCard.Name;
				this.CenterInfo = confBonus.count.ToString();
				this.CellType = bonusCard.Type;
				break;
			case BonusType.GIFT_ITEM_BONUS_ITEM:
				bonusItem = Config.Get<ConfItem>(confBonus.bonusid);
				this.Icon = bonusItem.icon;
				this.BottomInfo = bonusItem.Name;
				this.CenterInfo = confBonus.count.ToString();
				this.CellType = CellType.CELL_TYPE_NULL;
				break;
			case BonusType.GIFT_ITEM_BONUS_MONEY:
			case BonusType.GIFT_ITEM_BONUS_CASH:
			case BonusType.GIFT_ITEM_BONUS_FRIENDPOINT:
			case BonusType.GIFT_ITEM_BONUS_EXP:
			case BonusType.GIFT_ITEM_BONUS_SPIRIT:
				this.Icon = this.GetSystemIcon(confBonus.bonus_type);
				this.BottomInfo = this.GetCommonAwardName(confBonus.bonus_type);
				this.CenterInfo = confBonus.count.ToString();
				this.CellType = CellType.CELL_TYPE_NULL;
				break;
			}
		}

		/// <summary>
		/// Maps each of the five currency types to its large system icon, and returns null for any
		/// other type.
		/// </summary>
		private string
		GetSystemIcon(BonusType type)
		{
			switch (type) {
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
			default:
				return null;
			}
		}

		private string
		GetCommonAwardName(BonusType type)
		{
			switch (type) {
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
			default:
				return null;
			}
		}

		private string
		GetCommonAwardDesc(BonusType type)
		{
			
			switch (type) {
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
			default:
				return null;
			}
		}

		public void
		OnClick()
		{
		}

		public bool
		OnHold()
		{
			return false;
		}

		/// <summary>
		/// Hovering shows a tip that matches the bonus type. Currencies put the count in one
		/// argument of CommonAwardIconTip in this order: cash, money, friend point, exp, spirit,
		/// with the sixth always zero. For example, an EXP bonus of 30 passes (0,0,0,30,0,0).
		/// Leaving hover hides the tip, and both paths return true.
		/// </summary>
		public bool
		OnHoldHover(bool isHover)
		{
			if (isHover)
			{
				int awardCount = confBonus.count;
				switch (confBonus.bonus_type)
				{
					case BonusType.GIFT_ITEM_BONUS_CARD:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(bonusCard));
						break;
					case BonusType.GIFT_ITEM_BONUS_ITEM:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(bonusItem, awardCount));
						break;
					case BonusType.GIFT_ITEM_BONUS_MONEY:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(0, awardCount, 0, 0, 0, 0));
						break;
					case BonusType.GIFT_ITEM_BONUS_CASH:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(awardCount, 0, 0, 0, 0, 0));
						break;
					case BonusType.GIFT_ITEM_BONUS_FRIENDPOINT:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(0, 0, awardCount, 0, 0, 0));
						break;
					case BonusType.GIFT_ITEM_BONUS_EXP:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(0, 0, 0, awardCount, 0, 0));
						break;
					case BonusType.GIFT_ITEM_BONUS_SPIRIT:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(0, 0, 0, 0, awardCount, 0));
						break;
				}				
			}
			else
			{
				Bean<UITipMan>.Instance.HideIconTip();
			}
			return true;
		}
		
		public string Icon
		{
			get; private set;
		}
		
		public string CenterInfo
		{
			get; private set;
		}
		
		public string BottomInfo
		{
			get; private set;
		}

		public CardFlag CardFlag 
		{
			get { return CardFlag.CARD_FLAG_NULL; }
		}

		/// <summary>
		/// A card takes its color from its config, and a soul-stone item takes the color of the
		/// card suite that CardMan finds for that stone. Everything else, including a soul stone
		/// with no suite, gets CARD_COLOR_NULL.
		/// </summary>
		public CardColor CardColor
		{
			get {
				if (bonusCard != null) {
					return bonusCard.Conf.GetCardColor();
				}
				if (bonusItem != null && bonusItem.isSoulStone()) {
					ConfCardSuite suite = Bean<CardMan>.Instance.GetCardSuiteBySoulStoneID(bonusItem.itemid);
					if (suite != null) {
						return suite.GetCardColor();
					}
				}
				return CardColor.CARD_COLOR_NULL;
			}
		}
		
		public int CardStar
		{
			get {
				if (bonusCard != null) {
					return bonusCard.Conf.star;
				}
				return 0;
			}
		}
		
		public CellType CellType
		{
			get; private set;
		}

		/// <summary>
		/// Flags are OR-ed onto Normal. An item gets the stone flag if it is a soul stone and the
		/// old frame otherwise, while cards and currencies stay Normal.
		/// </summary>
		public DisplayIconStatus Status
		{
			get {
				var status = DisplayIconStatus.Normal;
				if (bonusItem != null) {
					if (bonusItem.isSoulStone()) {
						status |= DisplayIconStatus.ShowStoneFlag;
					} else {
						status |= DisplayIconStatus.ShowOldFrame;
					}
				}
				return status;
			}
		}
	}

	/// <summary>
	/// Flag sprites for the three task types. A task of any other type leaves spriteName unchanged.
	/// </summary>
	private const string INFOFLAG_DAILY = "MainMenu_front_n4";
	private const string INFOFLAG_MAIN_LINE = "MainMenu_front_n5";
	private const string INFOFLAG_BRANCH_LINE = "MainMenu_front_n6";

	/// <summary>
	/// Values written to uiStatus.CurrentStatus to switch the row between in-progress and
	/// claimable.
	/// </summary>
	private const int STATUS_NOT_READY = 0;
	private const int STATUS_READY = 1;
		
	void
	Start()
	{
		if (this.isStarted) {
			return;
		}
		this.isStarted = true;
		
		this.uiSpriteIcon = this.icon.GetComponentEx<GUICardIcon>();
		this.uiSpriteFlag = this.flag.GetComponentEx<UISprite>();
		
		// Builds one component slot per award icon and asserts that each has a GUICardItemNormal.
		// RefreshTaskAwards indexes awardInfoLabels in parallel, so that array must be at least as
		// long.
		this.uiRewardsIcons = new GUICardItemNormal[awardIcons.Length];
		for (int i = 0; i < awardIcons.Length; i++) {
			this.uiRewardsIcons[i] = this.awardIcons[i].GetComponentEx<GUICardItemNormal>();
			Global.Assert(this.uiRewardsIcons[i] != null);
		}
		
		this.InitEvents();
	}

	private void
	InitEvents()
	{
		// Clears earlier handlers before adding new ones, so a click fires each action once.
		this.gotAwardButton.ResetOnClick();
		this.gotoButton.ResetOnClick();
		
		this.gotAwardButton.OnClick(OnGotTaskAward);
		this.gotoButton.OnClick(OnGotoDoTask);
	}

	private void
	OnGotTaskAward()
	{
		// Ignores the click while any award claim is in progress.
		if (!Bean<ActivityMan>.Instance.ActivtyAwardGoing) {
			Co.Start(this.TrySubmitGotAward());
		}
	}
	
	public IEnumerator
	TrySubmitGotAward()
	{
		yield return this.SubmitGotAward();
		
	}
	
	public void
	OnGotoDoTask()
	{
		Singleton<UIPathFindingMan>.Instance.TryTaskPathShow(
			taskItem.finish_type,
			taskItem.finish_key,
			taskItem.finish_value);
	}

	private IEnumerator
	SubmitGotAward()
	{
		// Before setup it yields one frame and exits without touching the claim flag.
		if (!isStarted) {
			yield return null;
			yield break;
		}
		Bean<ActivityMan>.Instance.ActivtyAwardGoing = true;

		// The trackers are created before the commit is awaited and are read after it.
		TransferCardPackTracker ct = new TransferCardPackTracker();
		TransferItemPackTracker it = new TransferItemPackTracker();
		AwardTracker at = new AwardTracker();
		LevelUpTracker lvlUp = new LevelUpTracker();

		// The order is: commit the finish, show awards, new cards and new items, stop level
		// tracking, then show the level-up dialog if there is one. The flag is cleared only after
		// all of them.
		yield return Bean<TaskMan>.Instance.CommitTaskFinish(taskItem.taskId).Wait();		
		yield return at.ShowIfAnyAwardGot("", AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
		yield return ct.ShowNewCardsGot("");
		yield return it.ShowNewItemsGot("");
		lvlUp.StopTrack();
		
		//如果有等级提升，弹出升级对话框
		if (lvlUp.IsLevelUp) {
			yield return Bean<SceneMainMenu>.Instance.ShowDialogLevelUp(lvlUp).Wait();
		}
		/*还原资源更新*/
		Bean<RoleMan>.Instance.BroadCastChangeEvent();
		Bean<CardMan>.Instance.BroadCastChangeEvent();
		
		Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
	}
	
	public override void
	DataUpdate(object item)
	{
		// Start runs first because the refresh methods use the components it caches.
		this.Start();
		
		this.taskItem = item as DataTaskItem;
		this.RefreshTaskIconAndName();
		this.RefreshTaskDescription();
		this.RefreshTaskAwards();
		this.RefreshTaskAwardTypeInfo();
		
	}
	
	public DataTaskItem
	GetDataItem()
	{
		return taskItem;
	}

	private void
	RefreshTaskIconAndName()
	{
		this.uiSpriteIcon.SetAtlasAndSprite(taskItem.icon, false);
		this.nameLabel.SetTextEx(Locale.L(taskItem.taskName));
		if (taskItem.taskType == TaskType.TASK_TYPE_DAILY) {
			this.uiSpriteFlag.spriteName = INFOFLAG_DAILY;
		} else if (taskItem.taskType == TaskType.TASK_TYPE_MAIN_LINE) {
			this.uiSpriteFlag.spriteName = INFOFLAG_MAIN_LINE;
		} else if (taskItem.taskType == TaskType.TASK_TYPE_BRANCH_LINE) {
			this.uiSpriteFlag.spriteName = INFOFLAG_BRANCH_LINE;
		}
	}

	private void
	RefreshTaskDescription()
	{
		this.descLabel.SetTextEx(Bean<TaskMan>.Instance.GetTaskDescription(
			taskItem.finish_type, 
			taskItem.finish_key, 
			taskItem.finish_value));
	}

	private void
	RefreshTaskAwards()
	{
		// Slot i is shown only when bonus i exists. With 3 slots and 2 bonuses, slots 0 and 1 show
		// and slot 2 hides, and bonuses beyond the slot count are not displayed.
		for (int i = 0; i < this.uiRewardsIcons.Length; ++i) {
			if (i >= taskItem.taskBonuses.Count) {
				this.uiRewardsIcons[i].SetActiveEx(false);
				this.awardInfoLabels[i].SetActiveEx(false);
			} else {
				this.uiRewardsIcons[i].SetActiveEx(true);
				this.awardInfoLabels[i].SetActiveEx(true);

				var bonus = new BonusIcon(taskItem.taskBonuses[i]);
				this.uiRewardsIcons[i].SetIcon(bonus);				
				this.awardInfoLabels[i].SetTextEx(bonus.CenterInfo);
			}
		}
	}
	
	private void
	RefreshTaskAwardTypeInfo()
	{
		// While the task is not ready, the progress shows as now/total, such as "3/10". The goto
		// button is hidden for level-up, card-count, card-star and login tasks, for dungeon-count
		// tasks with key 0, and for dungeons that are not accessible. Award types other than the
		// two handled here leave the status unchanged.
		if (taskItem.awardType == DataTaskItem.TaskAwardType.AwardInvaild) {
			this.uiStatus.CurrentStatus = STATUS_NOT_READY;
			this.completenessLabel.SetTextEx(
				string.Format("{0}/{1}", taskItem.now_finish_value.ToString(), taskItem.finish_value.ToString()));
			bool hideGoto = taskItem.finish_type == TaskFinishType.TASK_FINISH_LEVEL_UP
				|| taskItem.finish_type == TaskFinishType.TASK_FINISH_CARD_MAX_NUM
				|| taskItem.finish_type == TaskFinishType.TASK_FINISH_CARD_STAR_MAX_NUM
				|| taskItem.finish_type == TaskFinishType.TASK_FINISH_LOGIN
				|| (taskItem.finish_type == TaskFinishType.TASK_FINISH_DUNGEON_NUM
				    && taskItem.finish_key == 0)
				|| this.TaskDungeonNotAccessible(taskItem.finish_type, taskItem.finish_key);
			
			this.gotoButton.SetActiveEx(!hideGoto);
		} else if (taskItem.awardType == DataTaskItem.TaskAwardType.AwardValidButUnGot) {
			this.uiStatus.CurrentStatus = STATUS_READY;
		}
	}

	private bool
	TaskDungeonNotAccessible(TaskFinishType finishType, int finishKey)
	{
		// Only the three dungeon finish types are checked. If no dungeon config is found for the
		// key, this returns false and the goto button stays visible.
		if (finishType == TaskFinishType.TASK_FINISH_DUNGEON || finishType == TaskFinishType.TASK_FINISH_DUNGEON_FULL_STAR || finishType == TaskFinishType.TASK_FINISH_DUNGEON_NUM) {
			ConfDungeon dungeon = Config.Get<ConfDungeon>(finishKey, false);
			if (dungeon != null) {
				if (!Bean<DungeonMan>.Instance.IsAccessible(dungeon)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The row does nothing on its own; its two buttons handle input.
	/// </summary>
	public void
	OnClick()
	{
	}

	public void
	OnHoldHover(bool isHover)
	{
	}
}
