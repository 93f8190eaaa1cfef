/*
 * Runs the map's navigation through a UIStack whose elements are the map list and dungeon details
 * panels. Start links both panels back to this object before building the stack, and each public
 * entry calls Start first so it works before Unity's Start. Every show, pop or clear raises
 * OnContentChange only after the stack's WaitResult completes, so listeners see the finished
 * state. Both list shows also report a tutorial checkpoint, while dungeon details open through a
 * SceneMainMenu dialog instead of the stack.
 */
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using UnityEngine;
using System;

public class GUIMapPanels : MonoBehaviour
{
	[HasComponent(typeof(GUIMapList))]
	public GameObject mapList;

	[HasComponent(typeof(GUIMapDungeonDetails))]
	public GameObject dungeonDetails;

	private GUIMapList uiMapList;
	private GUIMapDungeonDetails uiMapDungeonDetails;
	private UIStack uiStack;
	private bool started = false;

	/// <summary>
	/// Raised after each navigation step completes; add and remove listeners through the methods
	/// below.
	/// </summary>
	private event Action OnContentChange;

	void Start()
	{
		if (started) return;

		started = true;
		this.SetActiveEx(true);

		uiMapList = mapList.GetComponentEx<GUIMapList>();
		uiMapDungeonDetails = dungeonDetails.GetComponentEx<GUIMapDungeonDetails>();

		uiMapList.Init(this);
		uiMapDungeonDetails.Init(this);

		uiStack = new UIStack(new OnStateUIFactory(uiMapList, uiMapDungeonDetails));
	}

	public void AddContentChangeListener(Action listener)
	{
		OnContentChange += listener;
	}

	public void RemoveContentChangeListener(Action listener)
	{
		OnContentChange -= listener;
	}

	private void NotifyContentChange()
	{
		if (OnContentChange != null) OnContentChange();
	}

	public IUIElem Top
	{
		get { return uiStack.Top; }
	}

	public IUITitle TopUITitle
	{
		get
		{
			return Top as IUITitle;
		}
	}

	public IEnumerator ShowMapDungeonList(MapRegion region, bool createPrevCmd = false)
	{
		Start();
		WaitResult wait = new WaitResult();
		object cmd = new CmdMapDungeonList(this, region);
		// With createPrevCmd, ancestor commands are pushed together with the list in one
		// MultiPushAndShow, so going back reaches the activity's region list.
		if (createPrevCmd)
		{
			List<object> prevCmds = CreatePrevCmdOfDungeonList(region);
			prevCmds.Add(cmd);
			uiStack.MultiPushAndShow(prevCmds.ToArray(), null, wait);
		}
		else
			uiStack.PushAndShow(cmd, null, wait);
		yield return wait.Wait();
		NotifyContentChange();
		Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.DungeonList);
	}

	public IEnumerator ShowMapRegionList(List<MapRegion> regions, string title)
	{
		Start();
		WaitResult wait = new WaitResult();
		uiStack.PushAndShow(new CmdMapRegionList(this, regions, title), null, wait);
		yield return wait.Wait();
		NotifyContentChange();
		Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.RegionList);
	}

	public IEnumerator PopAndReturn()
	{
		Start();
		WaitResult wait = new WaitResult();
		uiStack.PopAndReturn(null, false, wait);
		yield return wait.Wait();
		NotifyContentChange();
	}

	public IEnumerator ShowDungeonDetails(MapDungeon mapDungeon, bool createPrevCmd = false)
	{
		Start();

		WaitResult wait = Bean<SceneMainMenu>.Instance.ShowDialogDungeonDetail(mapDungeon);
		yield return wait.Wait();

		NotifyContentChange();
	}

	/// <summary>
	/// Returns null unless a dungeon list is on top, since GUIMapList searches only its current
	/// list.
	/// </summary>
	public GUIMapDungeonListItem GetDungeonMenuItem(MapDungeon dungeon)
	{
		if (uiStack.Top != null && uiStack.Top.Command is CmdMapDungeonList)
			return uiMapList.GetDungeonMenuItem(dungeon);

		return null;
	}

	public GUIMapRegionListItem GetRegionMenuItem(MapRegion region)
	{
		if (uiStack.Top != null && uiStack.Top.Command is CmdMapRegionList)
			return uiMapList.GetRegionMenuItem(region);

		return null;
	}

	public void ClearImmediate()
	{
		Start();
		uiStack.ClearImmediate(false);
		NotifyContentChange();
	}

	public GUIMapDungeonDetails GetDungeonDetailsPanel()
	{
		return uiMapDungeonDetails;
	}

	/// <summary>
	/// Adds a region-list command only for an activity region whose stack top is not already a
	/// region list; otherwise the list is empty.
	/// </summary>
	private List<object> CreatePrevCmdOfDungeonList(MapRegion region)
	{
		List<object> prevCmds = new List<object>();

		if (!region.IsActivity) return prevCmds;

		if (uiStack.Top != null && uiStack.Top.Command is CmdMapRegionList) return prevCmds;

		ConfActivityDungeon activity = Bean<MapMan>.Instance.GetActivity(region.regionid);
		List<MapRegion> activeActivityRegions = Bean<MapMan>.Instance.GetActiveActivityRegions(activity.GetRegionIndex());
		prevCmds.Add(new CmdMapRegionList(this, activeActivityRegions, string.Empty));

		return prevCmds;
	}

	/// <summary>
	/// Adds the region list if needed, then a dungeon list for the dungeon's region unless one is
	/// already on top.
	/// </summary>
	private List<object> CreatePrevCmdOfDungeonDetails(MapDungeon dungeon)
	{
		List<object> prevCmds = CreatePrevCmdOfDungeonList(dungeon.Region);

		if (uiStack.Top != null && uiStack.Top.Command is CmdMapDungeonList) return prevCmds;

		prevCmds.Add(new CmdMapDungeonList(this, dungeon.Region));

		return prevCmds;
	}
}
