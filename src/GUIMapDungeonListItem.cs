/*
 * Renders one MapDungeon as a row in the map's dungeon list. When the list passes data through
 * DataUpdate, the row first sets up its manager references and icon components. SetDungeon then
 * runs a fixed sequence of refresh steps: lock status, icon, name, item cost, stamina cost,
 * activity bonus, first-clear award, stars and entry limit. The lock state from the first step is
 * kept in a field and read by the entry-limit step. Clicking the row either explains why the
 * dungeon can't be entered or asks the parent GUIMapList to open its details. Holding or clicking
 * the first-clear icon shows a tip for that award.
 */
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using UnityEngine;
using System;

public class GUIMapDungeonListItem : UIListItem
{
	public MapDungeon MapDungeon { get; private set; }

	public GameObject dungeonIcon;
	public GameObject bonus;
	public GameObject finalBonus;
	public GameObject finalBonusIcon;
	public GameObject propNeed;
	public GameObject finalBonusGotFlag;
	public GameObject limit;
	public UILabel limitLabel;
	public UILabel dungeonName;
	public UILabel staminaLabel;
	public UILabel propLabel;
	public UILabel bonusLabel;
	public UILabel finalBonusLabel;
	public UISprite[] dungeonStars;

	private DungeonMan dungeonMan;
	private ActivityMan activityMan;
	private GUICardItemNormal uiDungeonIcon;
	private GUICardItemNormal uiFinalBonusIcon;
	private GUIMapList uiMapList;
	private LockState lockState;
	/// <summary>
	/// Lets DataUpdate run Start before Unity does; every later Start call returns at once.
	/// </summary>
	private bool isStarted;

	void Start()
	{
		if (isStarted) return;
		isStarted = true;

		dungeonMan = Bean<DungeonMan>.Instance;
		activityMan = Bean<ActivityMan>.Instance;
		uiDungeonIcon = dungeonIcon.GetComponentEx<GUICardItemNormal>();
		uiFinalBonusIcon = finalBonusIcon.GetComponentEx<GUICardItemNormal>();
		uiMapList = NGUITools.FindInParents<GUIMapList>(gameObject);

		InitEvents();
	}

	private void InitEvents()
	{
		// Existing hold/hover and click handlers on the icon are cleared before new ones are
		// added, so repeated setup leaves one handler of each kind.
		UIEventUtils.ResetOnHoldHover(finalBonusIcon);
		UIEventUtils.ResetOnClick(finalBonusIcon);

		UIEventUtils.OnHoldHover(finalBonusIcon, delegate(bool v) { SetTipVisible(v); });
		// Hold/hover shows or hides the tip with the hover state, while a click always shows it
		// with forClick set.
		UIEventUtils.OnClick(finalBonusIcon, delegate() { SetTipVisible(true, true); });
	}

	public override void DataUpdate(object item)
	{
		// The list may hand data to this row before Unity has called Start, so Start is forced
		// here.
		Start();

		// A null item is ignored and the previous display stays; any other non-MapDungeon type
		// throws.
		if (item is MapDungeon)
		{
			SetDungeon(item as MapDungeon);
		}
		else if (item != null)
		{
			throw new NotImplementedException("GUIMapDungeonListItem: item type " + item.GetType().Name);
		}
	}

	private void SetDungeon(MapDungeon item)
	{
		MapDungeon = item;
		ConfDungeon confDungeon = item.Dungeon;

		// Keep RefreshStatus first, because it stores lockState and RefreshDungeonEnterLimit reads
		// that field.
		RefreshStatus(confDungeon);
		RefreshDungeonIcon(confDungeon);
		RefreshDungeonName(confDungeon);
		RefreshDungeonStartNeedItem(confDungeon);
		RefreshDungeonSpeedSp(confDungeon);
		RefreshBonus(confDungeon);
		RefreshClearBonus(confDungeon);
		RefreshClearStarsVisible(confDungeon);
		RefreshDungeonEnterLimit(confDungeon);
	}

	private void RefreshStatus(ConfDungeon confDungeon)
	{
		lockState = GetState(confDungeon);
		// The enum is passed as its int, so UIStatus receives cleared 0, locked 1, available 2,
		// new 3 in LockState's declaration order.
		UIStatus.SetStatus(gameObject, (int)lockState);
	}

	/// <summary>
	/// The checks run in priority order. Not accessible, or level too low, gives locked before
	/// cleared or new is considered, so a cleared dungeon that is no longer accessible shows as
	/// locked. Anything not locked, cleared or new is available.
	/// </summary>
	private static LockState GetState(ConfDungeon confDungeon)
	{
		if (!Bean<DungeonMan>.Instance.IsAccessible(confDungeon))
			return LockState.STATE_LOCKED;

		if (!Bean<DungeonMan>.Instance.IsAchieveLevel(confDungeon))
			return LockState.STATE_LOCKED;

		if (Bean<DungeonMan>.Instance.IsCleared(confDungeon.id))
			return LockState.STATE_CLEARED;

		if (Bean<DungeonMan>.Instance.IsNew(confDungeon.id))
			return LockState.STATE_NEW;

		return LockState.STATE_AVAILIABLE;
	}


	private void RefreshDungeonName(ConfDungeon confDungeon)
	{
		dungeonName.SetTextEx(Locale.L(confDungeon.name));
	}

	private void RefreshDungeonIcon(ConfDungeon confDungeon)
	{
		// The dungeon icon is always drawn with star value 6, with its colour taken from
		// icon_cell_type.
		uiDungeonIcon.SetIcon(
			confDungeon.icon.ToDisplayIconEx(
				cardStar: 6,
				cardColor: confDungeon.icon_cell_type.ToCardColor()
			)
		);

		uiDungeonIcon.SetActiveEx(true);
	}

	private void RefreshDungeonStartNeedItem(ConfDungeon confDungeon)
	{
		// A cost_item_id of zero or less means no item is needed: the label shows "-" and propNeed
		// is hidden.
		propLabel.SetTextEx(confDungeon.cost_item_id > 0 ? confDungeon.cost_item_count.ToString() : "-");
		propNeed.SetActiveEx(confDungeon.cost_item_id > 0);
	}

	private void RefreshDungeonSpeedSp(ConfDungeon confDungeon)
	{
		staminaLabel.SetTextEx(Locale.L("mainmenu.map.staminacost", dungeonMan.CalculateFinalSpCost(confDungeon).ToString()));
	}

	private void RefreshBonus(ConfDungeon confDungeon)
	{
		bonus.SetActiveEx(activityMan.GetDungeonUIFlag(confDungeon.id) == MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW);
		// bonus.activeSelf already reflects the line above, so the description is filled only when
		// the activity flag shows the bonus, and is emptied otherwise.
		bonusLabel.SetTextEx(
			bonus.activeSelf
				? activityMan.GetDungeonActivityAwardDesc(confDungeon.id)
				: string.Empty
		);
	}

	private void RefreshClearBonus(ConfDungeon confDungeon)
	{
		// the first clear award should always exist
		finalBonus.SetActiveEx(true);
		FirstClearAward clearAward = dungeonMan.FormatFirstClearAward(confDungeon);
		// The icon comes from the card first, then the item, then the plain icon, while the count
		// label always uses num.
		if (clearAward.card != null)
		{
			uiFinalBonusIcon.SetIcon(
				clearAward.card.ToDisplayIconEx()
			);
		}
		else if (clearAward.item != null)
		{
			uiFinalBonusIcon.SetIcon(
				clearAward.item.ToDisplayIconEx()
			);
		}
		else
		{
			uiFinalBonusIcon.SetIcon(clearAward.icon.ToDisplayIconEx());
		}

		finalBonusLabel.SetTextEx(clearAward.num.ToString());
	}

	private void RefreshClearStarsVisible(ConfDungeon confDungeon)
	{
		// Only IsAccessible is checked here, not the level requirement, so a dungeon locked by
		// level alone still shows its earned stars.
		if (IsDungeonLocked(confDungeon.id))
		{
			finalBonusGotFlag.SetActiveEx(false);
			foreach (UISprite sprite in dungeonStars)
				sprite.SetActiveEx(false);
		}
		else
		{
			// Star indexes 0 to 2 map to dungeonStars[0] to [2], so the array needs at least three
			// entries. The first-clear flag appears only when all three are earned.
			bool gotStar1 = dungeonMan.HasGotStar(confDungeon.id, 0);
			bool gotStar2 = dungeonMan.HasGotStar(confDungeon.id, 1);
			bool gotStar3 = dungeonMan.HasGotStar(confDungeon.id, 2);

			dungeonStars[0].SetActiveEx(gotStar1);
			dungeonStars[1].SetActiveEx(gotStar2);
			dungeonStars[2].SetActiveEx(gotStar3);
			finalBonusGotFlag.SetActiveEx(gotStar1 && gotStar2 && gotStar3);
		}
	}

	private void RefreshDungeonEnterLimit(ConfDungeon confDungeon)
	{
		// For a locked dungeon the limit is hidden and no counts are fetched.
		if (lockState == LockState.STATE_LOCKED)
		{
			limit.SetActiveEx(false);
			return;
		}

		int maxEnterCount = dungeonMan.GetDungeonMaxEnterCount(confDungeon.id);
		int todayEnterCount = dungeonMan.GetDungeonTodayEnterCount(confDungeon.id);
		int maxEnterActivity = dungeonMan.GetDungeonMaxFightCount(confDungeon.id);
		// The limit is shown only when the dungeon has a positive daily maximum, though the label
		// text below is set either way.
		limit.SetActiveEx(maxEnterCount > 0);

		// Warning text is used when no normal entries remain but today's count is still under the
		// fight maximum. For example, max 3, today 3 and fight max 5 give remaining 0 and 3 < 5,
		// so the warning shows 0 of 3.
		if (maxEnterCount - todayEnterCount <= 0 && todayEnterCount < maxEnterActivity)
			limitLabel.SetTextEx(Locale.L("mainmenu.shop.dungeon.detail.limitwarning", maxEnterCount - todayEnterCount, maxEnterCount));
		else
			limitLabel.SetTextEx(Locale.L("mainmenu.shop.dungeon.detail.limitnormal", maxEnterCount - todayEnterCount, maxEnterCount));
	}

	private bool IsDungeonLocked(int dungeonId)
	{
		if (!dungeonMan.IsAccessible(dungeonId)) return true;

		return false;
	}

	/// <summary>
	/// Any open icon tip is hidden first. An inaccessible dungeon reports that before a level
	/// shortfall does, and details open only when the parent list was found and GetState is not
	/// locked.
	/// </summary>
	private void OnClick()
	{
		Bean<UITipMan>.Instance.HideIconTip();

		if (!Bean<DungeonMan>.Instance.IsAccessible(MapDungeon.Dungeon))
			Bean<UITipMan>.Instance.ShowFloatMessage(Result.DungeonNotAccessible);
		else if (!Bean<DungeonMan>.Instance.IsAchieveLevel(MapDungeon.Dungeon))
			Bean<UITipMan>.Instance.ShowFloatMessage(Result.DungeonNeedHigherLevel, MapDungeon.Dungeon.enter_level.ToString());
		else if (uiMapList != null && MapDungeon != null && GetState(MapDungeon.Dungeon) != LockState.STATE_LOCKED)
			uiMapList.OpenDungeonDetails(MapDungeon);
	}

	private void SetTipVisible(bool isVisible, bool forClick = false)
	{
		if (isVisible)
		{
			if (MapDungeon != null)
			{
				// The tip follows the first item award, then the card, then coins; if none has a
				// positive id or amount, nothing is shown.
				ConfDungeon.AwardFirst award = MapDungeon.Dungeon.GetFirstClearAward();
				if (award.award_first_clear_item_id > 0)
					Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(Config.Get<ConfItem>(award.award_first_clear_item_id), award.award_first_clear_item_count), forClick);
				else if (award.award_first_clear_card_id > 0)
					Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(Config.Get<ConfCard>(award.award_first_clear_card_id), award.award_first_clear_card_level), forClick);
				else if (award.award_first_clear_coin > 0)
					Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(award.award_first_clear_coin, 0, 0, 0, 0, 0), forClick);
			}
		}
		else
		{
			// Any hide request closes the shared icon tip, whichever icon opened it.
			Bean<UITipMan>.Instance.HideIconTip();
		}
	}

	private enum LockState
	{
		STATE_CLEARED,
		STATE_LOCKED,
		STATE_AVAILIABLE,
		STATE_NEW,
	}
}
