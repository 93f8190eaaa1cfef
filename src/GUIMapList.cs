/*
 * Shows either a dungeon list or a region list, chosen by the Cmd that a UIStack passes to Show,
 * and keeps a background sized to the visible rows every frame. Start measures a row height for
 * each list once and hooks a click on this object that pops the stack through GUIMapPanels.
 * HandleCommond picks the current list and its row height, fills the list from the command's data
 * provider and sets the scroll position. Update then reads those fields to resize and place the
 * background. Init must supply the owning GUIMapPanels before clicks or open requests, since all
 * navigation goes through it.
 */
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUIMapList : MonoBehaviour, IUIElem, IUITitle
{
	public GameObject bgCenter;
	public UIList uiDungeonList;
	public UIList uiRegionList;

	private Cmd cmd;

	private bool isStarted;

	// item height
	private float dungeonListItemHeight;
	private float regionListItemHeight;

	// bg 
	private Transform bgTrans;
	private Rect bgRect;
	private float bgOffsetY;

	private GUIMapPanels mapPanels;
	private UIList currentList;
	private UIPanel listPanelContainer;
	private float listItemHeight;
	/// <summary>
	/// The most rows counted at full size when working out the background height.
	/// </summary>
	private int itemCountMax = 5;

	public void Init(GUIMapPanels panels)
	{
		mapPanels = panels;
	}

	private void Start()
	{
		if (isStarted) return;
		isStarted = true;

		dungeonListItemHeight = CountListItemHeight(uiDungeonList);
		regionListItemHeight = CountListItemHeight(uiRegionList);

		bgRect = new Rect();
		bgTrans = bgCenter.transform;

		UIEventUtils.ResetOnClick(gameObject);
		UIEventUtils.OnClick(gameObject, OnMapListColliderClick);
	}

	private void OnMapListColliderClick()
	{
		Co.Start(mapPanels.PopAndReturn());
	}

	/// <summary>
	/// A row's rect can be measured only while it is active, so this panel and the row template are
	/// switched on, measured, then restored. The panel itself is always left inactive, whatever its
	/// earlier state.
	/// </summary>
	private float CountListItemHeight(UIList list)
	{
		this.SetActiveEx(true);
		bool isActive = list.item.activeSelf;
		if (!isActive) list.item.SetActiveEx(true);
		float itemHeight = list.item.GetNGUIObjectRect().height;
		if (!isActive) list.item.SetActiveEx(false);
		this.SetActiveEx(false);
		return itemHeight;
	}

	public void Show(object command, UIStack stack, object lastResult)
	{
		Start();
		cmd = command as Cmd;
		// Anything that is not a Cmd becomes null here and fails the assert.
		Global.Assert(cmd != null);
		HandleCommond(cmd);
	}

	private void HandleCommond(Cmd cmd)
	{
		// Only the two command types returned by GetCommandTypes are handled.
		if (cmd is CmdMapDungeonList)
		{
			// dungeon list
			uiDungeonList.SetActiveEx(true);
			uiRegionList.SetActiveEx(false);

			currentList = uiDungeonList;
			listItemHeight = dungeonListItemHeight;
		}
		else if (cmd is CmdMapRegionList)
		{
			uiDungeonList.SetActiveEx(false);
			uiRegionList.SetActiveEx(true);

			currentList = uiRegionList;
			listItemHeight = regionListItemHeight;
		}

		listPanelContainer = currentList.GetComponent<UIPanel>();
		currentList.SetData(cmd.ToDataProvidor());
		this.SetActiveEx(true);
		if (cmd is CmdMapDungeonList)
		{
			var dungeonListCmd = cmd as CmdMapDungeonList;
			// A region with more than 10 dungeons gets its scroll position from DungeonMan through
			// a delayed coroutine; other lists start scrolled to the top.
			if (dungeonListCmd.region.Conf.dungeon_ids.Count > 10)
				Co.Start(ResetDungeonListScroll(dungeonListCmd.region));
			else
				currentList.Scroll = 0;
		}
		else
			currentList.Scroll = 0;
	}

	private IEnumerator ResetDungeonListScroll(MapRegion mapRegion)
	{
		// The short wait lets clipRange and ScrollMax be read after SetData rather than in the
		// same call.
		yield return new WaitForSeconds(0.01f);
		// The row height is floored at 10 to keep the division bounded; for example, a 400-high
		// clip with 80-high rows gives 5 visible lines.
		var linesPerPagePossibleShow = listPanelContainer.clipRange.w/(listItemHeight > 10 ? listItemHeight : 10);
		currentList.Scroll = Bean<DungeonMan>.Instance.GetScrollBarPosOfLongDungeonListDataChanged(mapRegion, linesPerPagePossibleShow, uiDungeonList.ScrollMax);
	}

	public IEnumerator PlayAnimation(UIElemAnimation anim)
	{
		// All four cases use the same 0.05 and 0.1 arguments, and any other animation value
		// finishes without moving anything.
		switch (anim)
		{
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
	}

	public ICollection<Type> GetCommandTypes()
	{
		return new Type[] { typeof(CmdMapDungeonList), typeof(CmdMapRegionList) };
	}

	public void Hide()
	{
		Start();

		this.SetActiveEx(false);
	}

	public object Command
	{
		get { return cmd; }
	}

	public string Title
	{
		get
		{
			return cmd != null ? cmd.Title : null;
		}
	}

	void Update()
	{
		ResizeBgToFitList();
	}

	void ResizeBgToFitList()
	{
		// Runs every frame from Update, so the background follows list count changes without
		// explicit calls.
		ComputeBgRelatedRectAndOffset();
		ResizeBgScaleAndPosition();
	}

	void ComputeBgRelatedRectAndOffset()
	{
		if (listPanelContainer != null && NGUITools.GetActive(listPanelContainer.gameObject))
		{
			// For example, 3 rows of height 80 with margins 5+5 and padding 10+10 give 3*80 + 10*3
			// + 20 = 290.
			var itemCount = currentList.count > itemCountMax ? itemCountMax : currentList.count;
			bgRect.height = itemCount * listItemHeight + (currentList.ItemMargin.top + currentList.ItemMargin.bottom) * itemCount + currentList.padding.top + currentList.padding.bottom;
			var contentRect = listPanelContainer.clipRange; //先取得list panel可视区域
			// For example, 8 rows with the same sizes start at 5*80 + 50 + 20 = 470 and add 3*90 =
			// 270. Since 740 is not under a 600-high clip, the height becomes 630.
			if (currentList.count > itemCountMax) {
				// 如果可显示unit数量大于itemCountMax个，则额外增加高度为内容溢出的可视区域的高度
				var excessHeight = (currentList.count - itemCountMax) * (listItemHeight + currentList.ItemMargin.top + currentList.ItemMargin.bottom);
				if (bgRect.height + excessHeight < contentRect.w) {
					// 如果内容内容溢出的高度 + 内容现有高度 < 可视区高度，则bg区高度 = 内容现有高度 + 内容溢出的可视区域的高度
					bgRect.height = bgRect.height + excessHeight + 20;
				}
				else {
					// 如果内容内容溢出的高度 + 内容现有高度 > 可视区高度，则bg区高度 = 可视区高度 + 30(考虑iPad可视区域有误差)
					bgRect.height = contentRect.w + 30;
				}
			}

			// NGUI's clipRange holds centre x, centre y, width and height, so half the size is
			// subtracted to get the corner.
			bgRect.x = contentRect.x - contentRect.z * 0.5f;
			bgRect.y = contentRect.y - contentRect.w * 0.5f;

			bgRect.width = contentRect.z;

			// Centres the background in the clip area and shifts it by the top padding, truncated
			// to int. For example, clip 600, height 290 and padding 10 give 155 + 10 = 165.
			bgOffsetY = (int)((contentRect.w - bgRect.height) * 0.5 + currentList.padding.top);
		}
	}

	void ResizeBgScaleAndPosition()
	{
		if (bgTrans == null) return;

		Vector3 scale = bgTrans.localScale;
		scale.x = bgRect.width;
		scale.y = bgRect.height;

		// The transform is written only when a value changes, avoiding a write every frame.
		if (bgTrans.localScale != scale) bgTrans.localScale = scale;

		Vector3 pos = new Vector3(0, bgOffsetY, 0);
		if (bgTrans.localPosition != pos) bgTrans.localPosition = pos;
	}
	/// <summary>
	/// A command that gives the list its title and data; subclasses keep the GUIMapPanels reference
	/// for navigation.
	/// </summary>
	public abstract class Cmd
	{
		public abstract string Title { get; }
		public abstract IDataProvoider ToDataProvidor();

		protected GUIMapPanels mapPanels;

		protected Cmd(GUIMapPanels mapPanels)
		{
			this.mapPanels = mapPanels;
		}
	}

	public void OpenDungeonDetails(MapDungeon mapDungeon)
	{
		Co.Start(mapPanels.ShowDungeonDetails(mapDungeon, false));
	}

	public void OpenDungeonList(MapRegion mapRegion)
	{
		Co.Start(mapPanels.ShowMapDungeonList(mapRegion, false));
	}

	public GUIMapDungeonListItem GetDungeonMenuItem(MapDungeon dungeon)
	{
		Start();
		// Matches rows by dungeonid among the current list's children and returns null when none
		// matches.
		GUIMapDungeonListItem[] items = currentList.GetComponentsInChildren<GUIMapDungeonListItem>();

		foreach (GUIMapDungeonListItem item in items)
		{
			if (item.MapDungeon != null && item.MapDungeon.dungeonid == dungeon.dungeonid)
				return item;
		}

		return null;
	}

	public GUIMapRegionListItem GetRegionMenuItem(MapRegion region)
	{
		Start();
		// Matches region rows by regionid, returning null when none matches.
		GUIMapRegionListItem[] items = currentList.GetComponentsInChildren<GUIMapRegionListItem>();

		foreach (GUIMapRegionListItem item in items)
		{
			if (item != null && item.MapRegion.regionid == region.regionid)
				return item;
		}

		return null;
	}
}
