/*
 * Renders one VIP level as a list row: the level's rights texts, its reward icons with an optional
 * showcase reward, and a claim button with an effect attached. DataUpdate first runs the one-time
 * Start, which caches the icon components and wires the button. It then stores the DataVipItem and
 * refreshes the rights, the rewards and the button state in that order, and each of those steps
 * reads VipItem. The nested BonusIcon turns a ConfVip.Bonus into the icon, texts and tooltip
 * behaviour that the card icon widgets consume. Pressing the button runs a static coroutine that
 * asks VipMan whether the claim is allowed. On refusal it shows an alert; otherwise it commits the
 * claim and then plays the award, card and item reveals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using UnityEngine;

/**
 * @brief VIP Item Dialog.
 */
public class GUIMainDialogVipItem : UIListItem {

	/**
	 * @name VIP权益Details
	 * @{
	 */

	// 1. detail的名称, 必须有
	public UILabel detailsVipLabel;
	// 2. detail的细则, 可分开成多个, 布局按照Table自动均分
	public UILabel[] detailsLabels;
	public UILabel detailsLabel;

	/** @} */

	/**
	 * @name VIP奖励Items
	 * @{
	 */

	// 1. 当前VIP登记所有奖励图标的根节点, 一般至少有2个Bonus奖励图标组成
	// 如果奖励不足2个, 一般也能按照UITable的特性, 自动填充空位
	public GameObject rewardShow;
	public GameObject rewardShowIcon;
	public UILabel rewardShowNameLabel;
	public UILabel rewardShowCountLabel;
	public UILabel rewardShowTipLabel;
	/// <summary>
	/// Start reads a GUICardItemNormal from each of these objects into uiIcons. RefreshVipRewards
	/// indexes rewardsNameLabels and rewardsCountLabels with the same index, so both arrays need at
	/// least as many entries as this one.
	/// </summary>
	public GameObject[] rewards;

	// 2. VIP等级奖励名称
	public UILabel[] rewardsNameLabels;

	// 3. 单个VIP的物品数量
	public UILabel[] rewardsCountLabels;

	/** @} */

	/**
	 * @name VIP奖励领取按钮
	 * @{
	 */
	public Collider awardButton;
	// 1. 点击领取VIP等级奖励按钮状态 
	public UILabel awardButtonNameGet;
	// 2. 已经领取VIP等级奖励按钮状态
	public UILabel awardButtonNameHasGot;
	/** @} */

	/**
	 * @name VIP等级地图标志特效
	 * @{
	 */
	public GameObject rootEffect;
	public GameObject vipEffect;
	/// <summary>
	/// Made lazily from vipEffect by ShowAwardEffect and destroyed whenever the award is not
	/// claimable.
	/// </summary>
	private GameObject awardEffect;
	/// <summary>
	/// Applied to the effect's local X and Y scale every time it is shown; Z is kept at 1.
	/// </summary>
	public float gfxSignFlagScaleX;
	public float gfxSignFlagScaleY;
	/** @} */

	/**
	 * @name 当前VIP等级UIItem缓存数据
	 * @{
	 */

	private GUICardItemNormal[] uiIcons;
	/// <summary>
	/// Icon component of rewardShowIcon, cached by Start and used for the showcase bonus.
	/// </summary>
	private GUICardItemNormal uiShowIcon;

	/** @} */

	/**
	 * @brief Bonus图标渲染器
	 */
	private class BonusIcon : IUIListDataItem, IDisplayIcon {
		public readonly ConfVip.Bonus confBonus;
		private readonly DataCard bonusCard;
		private readonly ConfItem bonusItem;

		/// <summary>
		/// Fills the display fields according to the bonus type. A card bonus builds a DataCard
		/// from bonusid and card_level and shows its count only when above 1, so a count of 1 gives
		/// a null centre text; items and currencies always show the count. Any other type leaves
		/// every field at its default.
		/// </summary>
		public BonusIcon(ConfVip.Bonus confBoun) {
			this.confBonus = confBoun;
			switch (confBoun.gift_item_bonus_type) {
				case BonusType.GIFT_ITEM_BONUS_CARD:
					this.bonusCard = new DataCard(0,
							confBoun.bonusid,
							confBoun.card_level);
					this.Icon = bonusCard.Icon;
					this.BottomInfo = bonusCard.Name;
					this.CenterInfo = confBoun.count > 1 ? confBoun.count.ToString() : null;
					this.CellType = bonusCard.Type;
					break;

				case BonusType.GIFT_ITEM_BONUS_ITEM:
					this.bonusItem = Config.Get<ConfItem>(confBoun.bonusid);
					this.Icon = bonusItem.icon;
					this.BottomInfo = bonusItem.Name;
					this.CenterInfo = confBoun.count.ToString();
					this.CellType = CellType.CELL_TYPE_NULL;
					break;

				case BonusType.GIFT_ITEM_BONUS_MONEY:
				case BonusType.GIFT_ITEM_BONUS_CASH:
				case BonusType.GIFT_ITEM_BONUS_FRIENDPOINT:
				case BonusType.GIFT_ITEM_BONUS_EXP:
				case BonusType.GIFT_ITEM_BONUS_SPIRIT:
					this.Icon = GetSystemIcon(confBoun.gift_item_bonus_type);
					this.BottomInfo = GetCommonAwardName(confBoun.gift_item_bonus_type);
					this.CenterInfo = confBoun.count.ToString();
					this.CellType = CellType.CELL_TYPE_NULL;
					break;
			}
		}

		/// <summary>
		/// Maps each currency-like bonus type to its large system icon; any other type gives null.
		/// </summary>
		private String GetSystemIcon(BonusType type) {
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
			}
			return null;
		}

		private String GetCommonAwardName(BonusType type) {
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
			}
			return null;
		}

		private String GetCommonAwardDesc(BonusType type) {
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
			}
			return null;
		}

		public void OnClick() {
		}

		public bool OnHold() {
			return false;
		}

		/// <summary>
		/// On hover start, shows a tip chosen by bonus type. CommonAwardIconTip receives the count
		/// in the slot for that currency: cash goes first, money second and friend points third.
		/// For example, 500 money becomes (0, 500, 0, 0, 0, 0). EXP and spirit show no tip. On
		/// hover end the tip is hidden, and the hold is always reported as handled.
		/// </summary>
		public bool OnHoldHover(bool isHover) {
			if (isHover) {
				int count = confBonus.count;
				switch (confBonus.gift_item_bonus_type) {
					case BonusType.GIFT_ITEM_BONUS_CARD:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(
								bonusCard), false, false, UIFollowTouchPosition.Direction.All);
						break;

					case BonusType.GIFT_ITEM_BONUS_ITEM:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(
								bonusItem, count), false, false, UIFollowTouchPosition.Direction.All);
						break;

					case BonusType.GIFT_ITEM_BONUS_MONEY:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(
								0, count, 0, 0, 0, 0), false, false, UIFollowTouchPosition.Direction.All);
						break;

					case BonusType.GIFT_ITEM_BONUS_CASH:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(
								count, 0, 0, 0, 0, 0), false, false, UIFollowTouchPosition.Direction.All);
						break;

					case BonusType.GIFT_ITEM_BONUS_FRIENDPOINT:
						Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(
								0, 0, count, 0, 0, 0), false, false, UIFollowTouchPosition.Direction.All);
						break;
					case BonusType.GIFT_ITEM_BONUS_EXP:
					case BonusType.GIFT_ITEM_BONUS_SPIRIT:
						break;
				}
			} else {
				Bean<UITipMan>.Instance.HideIconTip();
			}
			return true;
		}

		public string Icon {
			get;
			private set;
		}

		public string CenterInfo {
			get;
			private set;
		}

		public string BottomInfo {
			get;
			private set;
		}

		public CardFlag CardFlag {
			get {
				return CardFlag.CARD_FLAG_NULL;
			}
		}

		/// <summary>
		/// A card takes its colour from its config. A soul stone item takes the colour of the card
		/// suite found for its item id. Everything else, including a soul stone with no suite, gets
		/// the null colour.
		/// </summary>
		public CardColor CardColor {
			get {
				if (bonusCard != null) {
					return bonusCard.Conf.GetCardColor();
				}
				if (bonusItem != null && bonusItem.isSoulStone()) {
					ConfCardSuite csuite = Bean<CardMan>.Instance.GetCardSuiteBySoulStoneID(bonusItem.itemid);
					if (csuite != null) {
						return csuite.GetCardColor();
					}
				}
				return CardColor.CARD_COLOR_NULL;
			}
		}

		public int CardStar {
			get {
				if (bonusCard != null) {
					return bonusCard.Conf.star;
				}
				return 0;
			}
		}

		public CellType CellType {
			get;
			private set;
		}

		/// <summary>
		/// Only item bonuses add a flag: soul stones get the stone flag and other items the old
		/// frame. Cards and currencies stay Normal.
		/// </summary>
		public DisplayIconStatus Status {
			get {
				DisplayIconStatus s = DisplayIconStatus.Normal;
				if (bonusItem != null) {
					if (bonusItem.isSoulStone()) {
						s |= DisplayIconStatus.ShowStoneFlag;
					} else {
						s |= DisplayIconStatus.ShowOldFrame;
					}
				}
				return s;
			}
		}
	}

	/** 
	 * @name 数据字段
	 * @{
	 */

	public DataVipItem VipItem {
		get;
		private set;
	}

	/// <summary>
	/// Start is called here because the list can push data before Unity runs Start, and the
	/// isStarted guard keeps repeat calls cheap. conf must be a DataVipItem, because the refresh
	/// steps read VipItem without a null check.
	/// </summary>
	public override void DataUpdate(System.Object conf) {
		Start();
		this.VipItem = conf as DataVipItem;
		this.RefreshVipRightsDetail();
		this.RefreshVipRewards();
		this.RefreshAwardButtonState();
	}
	/** @} */

	private void RefreshVipRightsDetail() {
		detailsVipLabel.SetTextEx(VipItem.level.ToString());
		// VIP Details
		for (int i = 0; i < detailsLabels.Length; ++i) {
			// Slots past the end are hidden and the rest are shown, so a reused row that once had
			// fewer rights shows those labels again.
			if (i >= VipItem.vipRights.Count) {
				detailsLabels[i].SetActiveEx(false);
			} else {
				detailsLabels[i].SetActiveEx(true);
				detailsLabels[i].SetTextEx(Locale.L(VipItem.vipRights[i]));
			}
		}
	}

	/// <summary>
	/// Fills one slot per bonus and hides each unused slot with its two labels. For example, 3
	/// slots and 2 bonuses fill slots 0 and 1 and hide slot 2; with more bonuses than slots, the
	/// extra bonuses are not shown. The showcase block appears only when vipBonusShow is set, and
	/// its tip text is formatted with the level.
	/// </summary>
	private void RefreshVipRewards() {
		for (int i = 0; i < uiIcons.Length; ++i) {
			if (i >= VipItem.vipBonuses.Count) {
				uiIcons[i].SetActiveEx(false);
				rewardsNameLabels[i].SetActiveEx(false);
				rewardsCountLabels[i].SetActiveEx(false);
			} else {
				BonusIcon bi = new BonusIcon(VipItem.vipBonuses[i]);
				uiIcons[i].SetActiveEx(true);
				rewardsNameLabels[i].SetActiveEx(true);
				rewardsCountLabels[i].SetActiveEx(true);
				uiIcons[i].SetIcon(bi);
				rewardsNameLabels[i].SetTextEx(bi.BottomInfo);
				rewardsCountLabels[i].SetTextEx(bi.CenterInfo);
			}
		}
		if (VipItem.vipBonusShow != null) {
			rewardShow.SetActiveEx(true);
			BonusIcon bi = new BonusIcon(VipItem.vipBonusShow);
			uiShowIcon.SetIcon(bi);
			rewardShowNameLabel.SetTextEx(Locale.L(VipItem.vipBonusShowName));
			rewardShowCountLabel.SetTextEx(bi.CenterInfo);
			rewardShowTipLabel.SetTextEx(Locale.L("mainmenu.vip.reward.show.tip", 
						VipItem.level.ToString()));
		} else {
			rewardShow.SetActiveEx(false);
		}
	}

	/// <summary>
	/// The button and effect are active only for AwardValidButUnGot. The "get" label shows for
	/// every state except AwardValidAndGot, so any state that is neither claimable nor claimed
	/// shows a disabled "get" button.
	/// </summary>
	private void RefreshAwardButtonState() {
		bool valid = VipItem.awardType ==
			DataVipItem.VipAwardType.AwardValidButUnGot;
		awardButton.SetEnabledEx(valid);
		ShowAwardEffect(valid);
		bool notHasGot = VipItem.awardType !=
			DataVipItem.VipAwardType.AwardValidAndGot;
		awardButtonNameGet.SetActiveEx(notHasGot);
		awardButtonNameHasGot.SetActiveEx(!notHasGot);
	}

	private bool isStarted = false;
	private void Start() {
		if (isStarted) {
			return;
		}
		isStarted = true;
		this.uiIcons = this.rewards.GetComponentEx<GUICardItemNormal>();
		this.uiShowIcon = this.rewardShowIcon.GetComponentEx<GUICardItemNormal>();
		// Clearing the handlers first leaves exactly one OnAwardClick registered.
		awardButton.ResetOnClick();
		awardButton.OnClick(OnAwardClick);
	}

	private void OnAwardClick() {
		GotVipAward(VipItem.level);
	}

	/**
	 * @brief 获取VIP礼包
	 * @param lv 需要获取VIP礼包的VIP等级.
	 */
	public static void GotVipAward(int lv) {
		// Runs without a breaker, so the claim flow continues after this row is refreshed or
		// reused.
		Co.Start(GotVipAwardRoutine(lv), null);
	}

	private static IEnumerator GotVipAwardRoutine(int lv) {
		// 重复领取
		Result resultCheck = Bean<VipMan>.Instance
			.CanGotVipAward(lv);
		// Only the two listed refusals show an alert; any other failure result ends the flow
		// silently.
		if (resultCheck != Result.Success) {
			switch (resultCheck) {
				case Result.VipAward_NeddCharge:
					yield return Bean<SceneMainMenu>.Instance
						.ShowAlert(Locale.L("mainmenu.vip.title.needcharge")).Wait();
					break;
				case Result.VipAward_GotIt:
					yield return Bean<SceneMainMenu>.Instance
						.ShowAlert(Locale.L("mainmenu.vip.title.repeatgotit")).Wait();
					break;
			}
			yield break;
		}

		// The trackers are created before the commit. After an accepted commit, their reveals run
		// one after another in the order awards, cards, items, and each is awaited.
		TransferCardPackTracker ct = new TransferCardPackTracker();
		TransferItemPackTracker it = new TransferItemPackTracker();
		AwardTracker at = new AwardTracker();
		WaitResult<CommitResult> resultBuy = Bean<VipMan>.Instance.CommitVipAward(lv);
		yield return resultBuy.Wait();
		// When the commit is not accepted, nothing is shown.
		if (resultBuy.Result.IsAccpeted) {
			yield return at.ShowIfAnyAwardGot(String.Empty, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
			yield return ct.ShowNewCardsGot(String.Empty);
			yield return it.ShowNewItemsGot(String.Empty);
		}
	}

	/// <summary>
	/// The effect is made once and then re-parented under rootEffect and rescaled on every show.
	/// Hiding destroys it; after that Unity's overloaded equality makes awardEffect compare equal
	/// to null, so the next show instantiates a new one.
	/// </summary>
	private void ShowAwardEffect(bool beShow) {
		if (beShow) {
			if (awardEffect == null) {
				awardEffect = Instantiate(vipEffect) as GameObject;
			}
			if (awardEffect != null) {
				awardEffect.SetActiveEx(true);
				OUTools.AddChild(rootEffect, awardEffect);
				awardEffect.transform.localScale = new Vector3(
						gfxSignFlagScaleX, gfxSignFlagScaleY, 1.0f);
			}
		} else {
			Destroy(awardEffect);
		}
	}
} // end of class GUIMainDialogVipItem
