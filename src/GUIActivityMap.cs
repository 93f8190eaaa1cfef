/*
 * Drives the activity map screen: Show runs a one-time Start, applies the incoming command, then
 * refreshes the new-dungeon counters and the pet chips effect, and PlayAnimation later runs
 * whatever the command queued. Building colliders route clicks to OnClickBuilding, which for
 * indices 0 to 3 opens a region list on the GUIMapPanels held in uiMapPanels. The back and option
 * buttons read that panel stack's Top to decide between popping a panel and leaving for another
 * map. Content changes reported by the panels are relayed to listeners added through
 * AddOnContentChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Dravonix;
using Dravonix.Unity;

public class GUIActivityMap : MonoBehaviour, IUIBackButton, IUIDynamicElem, IUIElem, IUIOptionButton
{
    /// <summary>
    /// Empty marker command: its type selects the plain-show branch of HandleCommand, and an
    /// instance is what Command returns after any recognised command.
    /// </summary>
    public class Cmd
    {
    }

    /// <summary>
    /// Start resolves the GUIMapPanels component from this object, logging an error if it is
    /// missing.
    /// </summary>
    [HasComponent(typeof(GUIMapPanels))]
    public GameObject mapPanels;

    /// <summary>
    /// InitEvents maps these building colliders, in declared order, to OnClickBuilding indices 0 to
    /// 6, from alliance (0) to market (6).
    /// </summary>
    public Collider alliance;
    public Collider endless;
    public Collider petchips;
    public Collider puzzle;
    public Collider pvp;
    public Collider ranking;
    public Collider market;
    public Collider btnTask;
    public GUINewIndicator taskIndicator;

    /// <summary>
    /// Shown only while at least one active pet chips region carries the
    /// MAP_REGION_FLAG_ACTIVITY_SHOW flag.
    /// </summary>
    public GameObject activityEffectForPetChips;
    public GUINewIndicator newEndless;
    public GUINewIndicator newPuzzle;
    public GUINewIndicator newPetchips;

    /// <summary>
    /// Stays null until a recognised command is handled; any other command type leaves the previous
    /// value in place.
    /// </summary>
    private Cmd cmd = null;

    #region Overrided MonoBehaviour methods

    /// <summary>
    /// Lets Show, Hide and GetMapPanels call Start before Unity does without repeating the setup.
    /// </summary>
    private bool started = false;

    private void Start()
    {
        if (started) return;
        started = true;

        uiMapPanels = Dravonix.Unity.UIExtension.GetComponentEx<GUIMapPanels>(mapPanels, ErrorBehaviour.LogError);
        // Paired with the removal in OnDestroy.
        uiMapPanels.AddContentChangeListener(this.NotifyContentChange);

        mapMan = Bean<MapMan>.Instance;

        InitEvents();
    }

    private void InitEvents()
    {
        Dravonix.Unity.UIEventUtils.OnSelect(alliance,  () => { this.OnClickBuilding(0); } );
        Dravonix.Unity.UIEventUtils.OnSelect(endless,   () => { this.OnClickBuilding(1); } );
        Dravonix.Unity.UIEventUtils.OnSelect(petchips,  () => { this.OnClickBuilding(2); } );
        Dravonix.Unity.UIEventUtils.OnSelect(puzzle,    () => { this.OnClickBuilding(3); } );
        Dravonix.Unity.UIEventUtils.OnSelect(pvp,       () => { this.OnClickBuilding(4); } );
        Dravonix.Unity.UIEventUtils.OnSelect(ranking,   () => { this.OnClickBuilding(5); } );
        // The market goes through the access-limited variant keyed to the market module, with
        // ShowMarketWillOpenTip passed as the extra callback.
        Dravonix.Unity.UIEventUtils.OnAccessLimitedSelect(
            market, ModuleName.MODULE_NAME_MARKET, () => { this.OnClickBuilding(6); }, ShowMarketWillOpenTip);
        // The task button opens the task screen directly instead of going through OnClickBuilding.
        Dravonix.Unity.UIEventUtils.OnSelect(btnTask,   () => { Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUITask.Cmd(), null); } );
    }

    private void ShowMarketWillOpenTip()
    {
        Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.general.closedmodule.market"));
    }

    private void OnDestroy()
    {
        // Null when Start never ran.
        if(uiMapPanels!=null)
            uiMapPanels.RemoveContentChangeListener(this.NotifyContentChange);
    }

    #endregion

    #region Overrided IUIElem methods

    /// <summary>
    /// Start runs first so uiMapPanels and mapMan exist before HandleCommand and the refresh use
    /// them; the top-status subscription is undone in Hide, so a Show without a matching Hide adds
    /// the handler again.
    /// </summary>
    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();

        this.HandleCommand(command);
        this.SetActiveEx(true);
        RefreshNewIndicatorsAndActivityEffectShow();
        Bean<DungeonMan>.Instance.OnTopStatusButtonClick += OnTopStatusClick;
    }

    /// <summary>
    /// Show animations wait 0.1 s and then notify content listeners, while hide animations clear
    /// the panels; the queued command animation runs next, then the span-day check, and each is
    /// cleared so it runs only once.
    /// </summary>
    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        switch (anim)
        {
            case UIElemAnimation.ShowPushStack:
            case UIElemAnimation.ShowPopStack:
                yield return new WaitForSeconds(0.1f);
                this.NotifyContentChange();
                break;
            case UIElemAnimation.HidePopStack:
            case UIElemAnimation.HidePushStack:
                uiMapPanels.ClearImmediate();
                break;
        }

        if (queuedCmdAnimation != null)
            yield return queuedCmdAnimation;
        queuedCmdAnimation = null;

        if (queuedCheckSpanDay != null)
            yield return queuedCheckSpanDay;
        queuedCheckSpanDay = null;
    }

    public ICollection<Type> GetCommandTypes()
    {
        return new [] { 
            typeof(Cmd),
            typeof(GUIMapCmdShowActivityDungeonDetails),
            typeof(GUIMapCmdShowActivityDungeonList),
            typeof(GUIMapCmdShowActivityRegions),
        };
    }
    public void Hide()
    {
        Start();
        Bean<DungeonMan>.Instance.OnTopStatusButtonClick -= OnTopStatusClick;
        uiMapPanels.ClearImmediate();
        this.SetActiveEx(false);
    }

    public object Command
    {
        get { return this.cmd; }
    }
    #endregion

    #region GUI methods

    /// <summary>
    /// Every recognised command leaves cmd holding a Cmd, and the three panel commands also queue
    /// their panel animation for PlayAnimation. The task button is then shown in all cases, enabled
    /// only when the task module is open.
    /// </summary>
    private void HandleCommand(object command)
    {
        if (command is Cmd)
        {
            GameMainMenu state = Bean<GameMan>.Instance.GetState<GameMainMenu>();
            if(state != null) {
                // Only queued when a GameMainMenu state exists; the coroutine runs later in
                // PlayAnimation.
                queuedCheckSpanDay = state.CheckSpanDayReLogin();
            }
            this.cmd = command as Cmd;
        }
        else if (command is GUIMapCmdShowActivityDungeonDetails)
        {
            this.cmd = new Cmd();
            var c = command as GUIMapCmdShowActivityDungeonDetails;
            queuedCmdAnimation = ShowDungeonDetailsAnimation(c.dungeon);
        }
        else if (command is GUIMapCmdShowActivityDungeonList)
        {
            this.cmd = new Cmd();
            var c = command as GUIMapCmdShowActivityDungeonList;
            queuedCmdAnimation = ShowDungeonListAnimation(c.region);
        }
        else if (command is GUIMapCmdShowActivityRegions)
        {
            this.cmd = new Cmd();
            var c = command as GUIMapCmdShowActivityRegions;
            queuedCmdAnimation = ShowRegionListAnimation(c.activityMapIndex);
        }
        Dravonix.Unity.UIExtension.SetActiveEx(btnTask, true);
        Dravonix.Unity.UIExtension.SetEnabledEx(btnTask, Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_TASK));

        if (taskIndicator != null)
        {
            taskIndicator.SetNum(Bean<TaskMan>.Instance.NumOfAwardNew());
        }
    }

    /// <summary>
    /// Each counter gets the number of new dungeons in the active regions of its activity.
    /// </summary>
    private void RefreshNewIndicatorsAndActivityEffectShow()
    {
        var regions = mapMan.GetActiveActivityRegions(MapMan.ACTIVITY_ENDLESS_INDEX);
        newEndless.SetNum(Bean<DungeonMan>.Instance.CountOfNewActivityDungeon(regions));

        regions = mapMan.GetActiveActivityRegions(MapMan.ACTIVITY_PETCHIPS_INDEX);
        newPetchips.SetNum(Bean<DungeonMan>.Instance.CountOfNewActivityDungeon(regions));

        // This loop uses the pet chips regions, so it must stay before regions is reassigned to
        // the puzzle list.
        bool found = false;
        ActivityMan man = Bean<ActivityMan>.Instance;
        foreach (MapRegion region in regions)
        {
            if (man.GetRegionUIFlag(region.Conf.id) == MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW)
            {
                found = true;
                break;
            }
        }
        this.activityEffectForPetChips.SetActiveEx(found);

        regions = mapMan.GetActiveActivityRegions(MapMan.ACTIVITY_PUZZLE_INDEX);
        newPuzzle.SetNum(Bean<DungeonMan>.Instance.CountOfNewActivityDungeon(regions));
    }

    private IEnumerator ShowDungeonDetailsAnimation(MapDungeon dungeon)
    {
        yield return uiMapPanels.ShowDungeonDetails(dungeon, true);
    }

    private IEnumerator ShowDungeonListAnimation(MapRegion region)
    {
        yield return uiMapPanels.ShowMapDungeonList(region, true);
    }

    /// <summary>
    /// Unlike ShowRegionList, this does not lock the cameras while the panel animates.
    /// </summary>
    private IEnumerator ShowRegionListAnimation(int index)
    {
        var regions = mapMan.GetActiveActivityRegions(index);
        yield return uiMapPanels.ShowMapRegionList(regions, BuildingTitle(index));
    }

    /// <summary>
    /// Indices 0 to 3 open a region list titled by BuildingTitle, and nothing happens when that
    /// activity has no active region; for example, index 1 lists the regions from
    /// GetActiveActivityRegions(1) under the endless title. Ranking and market are compared against
    /// the MapMan constants.
    /// </summary>
    public void OnClickBuilding(int index)
    {
        if (index == 0 || index == 1 || index == 2 || index == 3)
        {
            var regions = mapMan.GetActiveActivityRegions(index);
            if (regions.Count > 0)
            {
                Co.Start(ShowRegionList(regions, BuildingTitle(index)));
            }
        }
        else if (index == MapMan.ACTIVITY_RANKING_INDEX)
        {
            Bean<SceneMainMenu>.Instance.TryRequireTopListAndShow();
        }
        else if (index == MapMan.ACTIVITY_MARKET_INDEX)
        {
            Bean<SceneMainMenu>.Instance.TryRequireMarketListAndShow();
        }
    }

    public GUIMapPanels GetMapPanels()
    {
        // Start runs here so callers get a resolved panel even before Unity calls Start.
        Start();
        return uiMapPanels;
    }

    #endregion

    #region Private

    private GUIMapPanels uiMapPanels;
    private MapMan mapMan;

    #region GUI coroutines

    /// <summary>
    /// Camera input stays locked with reason PanelAnimation from before the panel animation until
    /// it finishes.
    /// </summary>
    private IEnumerator ShowRegionList(List<MapRegion> regions, String title)
    {
        DisableMapClick();
        yield return uiMapPanels.ShowMapRegionList(regions, title);
        EnableMapClick();
    }

    private void DisableMapClick()
    {
        Bean<UiMan>.Instance.LockCameras(UiMan.LockReason.PanelAnimation);
    }

    private void EnableMapClick()
    {
        Bean<UiMan>.Instance.UnlockCameras(UiMan.LockReason.PanelAnimation);
    }

    /// <summary>
    /// Subscribed in Show and unsubscribed in Hide.
    /// </summary>
    private void OnTopStatusClick()
    {
        if(uiMapPanels!=null)
            uiMapPanels.ClearImmediate();
    }
    #endregion

    /// <summary>
    /// Returns the localized title for indices 0 to 3 (2 gives the pet chips name); any other index
    /// gives an empty string.
    /// </summary>
    private String BuildingTitle(int index)
    {
        switch (index)
        {
            case 0: return Locale.L("maparea_alliance_name");
            case 1: return Locale.L("maparea_endless_name");
            case 2: return Locale.L("maparea_petchips_name");
            case 3: return Locale.L("maparea_puzzle_name");
            default: return string.Empty;
        }
    }
#endregion

#region IUIOptionButton Members

    public void OnOptionButtonClick()
    {
        Bean<SceneMainMenu>.Instance.TryNavigatorResetRegionMap(null);
    }

    public string OptionButtonText
    {
        get { return Locale.L("mainmenu.map.switch.global"); }
    }

    public bool OptionButtonVisible
    {
        // True only when no panel sits on the stack; reads uiMapPanels without a check, so Start
        // must have run.
        get { return uiMapPanels.Top == null; }
    }

    public bool OptionDropdownVisible
    {
        get { return false; }
    }

    public string OptionButtonIcon
    {
        get { return Config.systemicons[SystemIconType.ICON_OPTION_ACTIVITY]; }
    }

    public int OptionButtonNum
    {
        get { return 0; }
    }

    public bool OptionButtonEnabled
    {
        get { return true; }
    }

    public IList OptionDropdownList()
    {
        return null;
    }

#endregion

#region IUIDynamicElem Members

    /// <summary>
    /// AddOnContentChange ignores a delegate that is already in this list.
    /// </summary>
    private List<Action> onContentChange = new List<Action>();

    public void AddOnContentChange(Action action)
    {
        if (!onContentChange.Contains(action))
        {
            onContentChange.Add(action);
        }
    }

    public void RemoveOnContentChange(Action action)
    {
        onContentChange.Remove(action);
    }

    /// <summary>
    /// Called by the map panels when their content changes and by PlayAnimation after a show
    /// animation.
    /// </summary>
    private void NotifyContentChange()
    {
        foreach (Action action in onContentChange)
        {
            action();
        }
    }

#endregion

#region IUIBackButton Members

    public void OnBackButtonClick()
    {
        // 返回主页地图
        if (uiMapPanels.Top != null)
        {
            // Counters are refreshed before the pop starts.
            RefreshNewIndicatorsAndActivityEffectShow();
            Co.Start(uiMapPanels.PopAndReturn());
        }
        else
        {
            // With no panel open, going back leaves the activity map for the global map.
            Bean<SceneMainMenu>.Instance.TryNavigatorResetGlobalMap(null);
        }
    }

    public bool BackButtonVisible
    {
        get { return true; }
    }

    public bool AllowTwiceClickBackButton
    {
        get { return false; }
    }

    public string BackButtonText
    {
        get { return Locale.L("mainmenu.backbutton.back"); }
    }

#endregion

#region Private fields

    /// <summary>
    /// Set by HandleCommand and consumed, then cleared, by PlayAnimation.
    /// </summary>
    private IEnumerator queuedCmdAnimation = null;
    private IEnumerator queuedCheckSpanDay = null;

#endregion
}
