/*
 * Shows the world map as one element in a UI stack. Show lazily builds the region lookups and
 * avatar and draws region clouds and lights. It then stores a plain Cmd, or turns a special
 * command into a queued unlock or new-role coroutine. PlayAnimation fades the background, runs the
 * queued coroutine and a queued day-change check, then notifies tutorial checkpoints. Update reads
 * raw mouse input: a press and release over the same unlocked region collider counts as a click
 * and opens that region's map. The remaining members supply the main menu's back, function and
 * option buttons and relay content-change notices from the map panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIWorldMap : MonoBehaviour, IUIElem, IUIDynamicElem, IUIBackButton, IUIFunctionButton, IUIOptionButton {

    #region Inspector

    public GUIWorldMapRegion[] regions;

    [HasComponent(typeof(GUIMapPanels))]
    public GameObject mapPanels;

    public GameObject bgRoot;
    public GameObject newestIcon;

    #endregion

    /// <summary>
    /// Subscribers called when panel content changes or a show animation ends; AddOnContentChange
    /// refuses duplicates.
    /// </summary>
    private readonly List<Action> onContentChange = new List<Action>();
    private MapAvatar avatar;
    /// <summary>
    /// Set by HandleSpecialCommand and run by PlayAnimation; while it is non-null, Update ignores
    /// clicks.
    /// </summary>
    private IEnumerator queuedCmdAnimation;
    /// <summary>
    /// Day-change check from the main menu state, queued only for a plain Cmd.
    /// </summary>
    private IEnumerator queuedCheckSpanDay;

    private Cmd cmd;
    private MapMan mapMan;
    private bool started;

    private UnityEngine.Camera mCamera;

    private GUIMapPanels uiMapPanels;
    private bool isClickEnabled;
    /// <summary>
    /// Region under the pointer at mouse-down, 0 if none; mouse-up only counts as a click over the
    /// same region.
    /// </summary>
    private int regionIdUnderClick;
    private GUIMainMenu uiMainMenu;
    /// <summary>
    /// Built by InitRegions; region ids must be positive, since 0 stands for no region in the click
    /// code.
    /// </summary>
    private Dictionary<Collider2D, int> clickToRegionId;
    private Dictionary<int, GUIWorldMapRegion> idToRegions;

    private void InitAvatar()
    {
        // The avatar is created once and reused, but its position is reset on every Show.
        if (avatar == null)
            avatar = new MapAvatar(newestIcon);
        AvatarSetTo(mapMan.GetCurrentWorldRegion());
    }

    private IEnumerator AvatarMoveTo(MapRegion region)
    {
        if (region != null && region.IsWorld)
            avatar.MoveTo(CalcAvatarPositionOnRegion(region));
        // Waits one second even when the region is not a world region, so the unlock sequence
        // keeps its pacing.
        yield return new WaitForSeconds(1);
    }

    private void AvatarSetTo(MapRegion region)
    {
        if (region != null && region.IsWorld)
            avatar.SetPos(CalcAvatarPositionOnRegion(region));
    }

    private Vector3 CalcAvatarPositionOnRegion(MapRegion region)
    {
        var pos = GetRegionTransform(region.regionid).position;
        return pos;
    }

    private void HandleCommand(Cmd cmd)
    {
        SetCurrentCmd(cmd);
    }

    private bool HandleSpecialCommand(object special)
    {
        // Only queues the coroutine, which PlayAnimation runs later; a false return for other
        // types makes Show log and navigate back.
        if (special is GUIMapCmdUnlockRegion)
        {
            var localSpecial = special as GUIMapCmdUnlockRegion;
            queuedCmdAnimation = UnlockNewWorldRegionAnimation(localSpecial.prev, localSpecial.income);
            // The tutorial check is armed only when the command carries a positive cleared dungeon
            // id.
            if(localSpecial.clearedDungeon > 0)
                Bean<TutorialMan>.Instance.SetCheckModulesBeforeTutorial(localSpecial.clearedDungeon);
            return true;
        }

        if (special is GUIMapCmdAfterCreateRole)
        {
            queuedCmdAnimation = NewRoleIntroduceAnimation();
            return true;
        }

        return false;
    }

    private void SetCurrentCmd(Cmd cmd)
    {
        this.cmd = cmd;
    }

    private IEnumerator UnlockNewWorldRegionAnimation(MapRegion prev, MapRegion income)
    {
        IsInMapAnimation = true;

        // Both regions must be mapped; otherwise the coroutine stops early and clears
        // IsInMapAnimation so clicks and page drags work again.
        var oldRegion = idToRegions.ContainsKey(prev.regionid) ? idToRegions[prev.regionid] : null;
        var newRegion = idToRegions.ContainsKey(income.regionid) ? idToRegions[income.regionid] : null;
        if (oldRegion == null || newRegion == null)
        {
            IsInMapAnimation = false;
            yield break;
        }

        // The avatar is snapped to the previous region first so it can be seen moving to the new
        // one.
        AvatarSetTo(prev);

        // The new region is put back in its locked look (cloud on, light off) before the reveal.
        newRegion.ShowCloud(true);
        newRegion.ShowLight(false);

        // Order matters: the chapter dialog ends before the cloud animation, which ends before the
        // avatar moves.
        yield return ShowChapterConversation(income);
        yield return newRegion.CloudUnlockAnimation();


        yield return AvatarMoveTo(income);

        IsInMapAnimation = false;

        // Sent only after IsInMapAnimation is cleared, so the tutorial sees the map ready for
        // input.
        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.MainMapAnimation);
    }

    private IEnumerator NewRoleIntroduceAnimation()
    {
        IsInMapAnimation = true;
        IsNewRole = true;

        var region = mapMan.GetCurrentWorldRegion();
        if (!idToRegions.ContainsKey(region.regionid))
            yield break;

        var uiRegion = idToRegions[region.regionid];
        uiRegion.ShowCloud(true);
        uiRegion.ShowLight(false);
        yield return ShowChapterConversation(region);
        yield return uiRegion.CloudUnlockAnimation();

        IsInMapAnimation = false;

        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.MainMapAnimation);
    }

    private IEnumerator ShowChapterConversation(MapRegion region)
    {
        if (region.area.IsWorld)
        {
            // Shows the first conversation whose trigger area equals the region id; the break
            // prevents a second dialog for the same region.
            foreach (var conv in Config.chaptercoversations.Values)
            {
                if (region.regionid == conv.trigger_area_id)
                {
                    Bean<SceneMainMenu>.Instance.HideTopAndBottom();
                    Bean<SceneMainMenu>.Instance.ShowDialogChapter(region.regionid);
                    // Blocks until the tutorial scene reports the chapter UI finished, then
                    // restores the top and bottom bars.
                    yield return Bean<SceneTutorial>.Instance.WaitForAnimationCheckpoint(TutorialPoint.ChapterUIFinish).Wait();
                    Bean<SceneMainMenu>.Instance.ShowTopAndBottom();
                    break;
                }    
            }
        }

        // Makes the coroutine yield at least once even when no conversation matches.
        yield return null;
    }

    public bool IsInMapAnimation { get; private set; }
    public bool IsNewRole { get; private set; }

    public void Init(GUIMainMenu mainmenu)
    {
        uiMainMenu = mainmenu;
    }

    private void Start()
    {
        // Show and Hide call Start directly, so the guard stops a second set-up when Unity later
        // calls it.
        if (started)
            return;
        started = true;
        
        uiMapPanels = mapPanels.GetComponentEx<GUIMapPanels>();
        // Removed again in OnDestroy.
        uiMapPanels.AddContentChangeListener(NotifyContentChange);

        mapMan = Bean<MapMan>.Instance;

        InitRegions();
    }

    private void InitRegions()
    {
        clickToRegionId = new Dictionary<Collider2D, int>();
        idToRegions = new Dictionary<int, GUIWorldMapRegion>();
        var worldRegions = mapMan.GetWorldRegions();
        // Pairs by index and stops at the shorter array; e.g. 5 world regions and 4 widgets leave
        // the fifth without a widget, so it cannot be clicked or animated.
        for (var i = 0; i < worldRegions.Length && i < regions.Length; i++)
        {
            var region = worldRegions[i];
            // Dictionary.Add throws if two widgets share a collider or two world regions share an
            // id.
            clickToRegionId.Add(regions[i].clickCollider, region.id);
            idToRegions.Add(region.id, regions[i]);
        }
    }

    private void OnDestroy()
    {
        if (uiMapPanels != null)
            uiMapPanels.RemoveContentChangeListener(NotifyContentChange);
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();
        InitAvatar();
        uiMainMenu.uiRender3dToTexture.ShowMapAvatar();

        gameObject.SetActiveEx(true);
        isClickEnabled = true;
        RenderContent();

        // A plain Cmd also queues the day-change check; any other command must be one of the
        // special commands.
        if (command is Cmd)
        {
            var gameMainMenu = Bean<GameMan>.Instance.GetState<GameMainMenu>();
            if (gameMainMenu != null)
                queuedCheckSpanDay = gameMainMenu.CheckSpanDayReLogin();
            HandleCommand(command as Cmd);
        }else
        {
            // An empty Cmd is stored first so Command still returns a Cmd when a special command
            // was shown.
            HandleCommand(new Cmd());
            if(HandleSpecialCommand(command) == false)
            {
                LogMan.Warning("GUIWorldMap cannot handle cmd " + command + " (" + command.GetType() + ")");
                Bean<SceneMainMenu>.Instance.NavigatorReturn();
            }
        }
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        switch (anim)
        {
            case UIElemAnimation.ShowPushStack:
            case UIElemAnimation.ShowPopStack:
                yield return AnimationController.Fade.FadeOut(bgRoot);
                NotifyContentChange();
                break;
            case UIElemAnimation.HidePopStack:
            case UIElemAnimation.HidePushStack:
                // Panels are cleared at once, before the background fades.
                uiMapPanels.ClearImmediate();
                yield return AnimationController.Fade.FadeIn(bgRoot);
                break;
        }

        // Queued coroutines run after the fade and are then cleared, so each plays once per show.
        if(queuedCmdAnimation != null)
            yield return queuedCmdAnimation;
        queuedCmdAnimation = null;
        if (queuedCheckSpanDay != null)
            yield return queuedCheckSpanDay;
        queuedCheckSpanDay = null;


        // Tutorial checkpoints come last, after any unlock or intro animation.
        NotifyTutorial();
    }

    public ICollection<Type> GetCommandTypes()
    {
        return new[]
                   {   typeof (Cmd),
                       typeof (GUIMapCmdUnlockRegion),
                       typeof (GUIMapCmdAfterCreateRole),
                   };
    }

    public void Hide()
    {
        Start();
        uiMapPanels.ClearImmediate();
        gameObject.SetActiveEx(false);
    }

    public object Command
    {
        get { return cmd; }
    }

    private void NotifyTutorial()
    {
        var sceneMainMenu = Bean<SceneMainMenu>.Instance;
        sceneMainMenu.NotifyAnimationCheckpoint(TutorialPoint.MapReady);
        sceneMainMenu.NotifyAnimationCheckpoint(TutorialPoint.MapChange);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private void RenderContent()
    {
        // The last widget is lit whenever it is not locked, while the others are lit only while in
        // progress.
        var lastRegion = regions.Last();
        foreach (var region in regions)
        {
            if (region.clickCollider != null)
            {
                region.clickCollider.enabled = true;

                int regionId;
                // TryGetValue leaves regionId at 0 for an unmapped collider, so the > 0 test skips
                // it.
                clickToRegionId.TryGetValue(region.clickCollider, out regionId);

                if (regionId > 0)
                {
                    var regionState = mapMan.GetRegionState(regionId);
                    region.ShowCloud(regionState == MapRegionState.Locked);
                    region.ShowLight(regionState == MapRegionState.InProgress ||
                        (region == lastRegion && (regionState != MapRegionState.Locked)));
                }
            }
        }
    }

    public Transform GetRegionTransform(int regionId)
    {
        if (idToRegions.ContainsKey(regionId))
            return idToRegions[regionId].transform;
        return null;
    }


    public void OnRegionClick(int regionId)
    {
        var regionData = mapMan.GetRegion(regionId);
        if (regionData != null)
            Bean<SceneMainMenu>.Instance.TryNavigatorResetRegionMap(new GUIRegionMap.Cmd(regionData));
    }

    public void SetClickEnabled(bool enable)
    {
        isClickEnabled = enable;
    }

    private void Update()
    {
        if (avatar != null)
            avatar.Update();

        if (mCamera == null)
            mCamera = UICamera.currentCamera;

        // A queued animation blocks clicks even before PlayAnimation starts running it.
        if (isClickEnabled && !IsInMapAnimation && queuedCmdAnimation == null && mCamera != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                regionIdUnderClick = RegionUnderClick();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                int currentRegion = RegionUnderClick();
                // Press and release must land on the same unlocked region; e.g. pressing region 3
                // and releasing on region 4 does nothing.
                if (currentRegion > 0 && currentRegion == regionIdUnderClick
                        && mapMan.GetRegionState(currentRegion) != MapRegionState.Locked)
                {
                    OnRegionClick(currentRegion);                    
                }
                // Reset after every release so a stale press cannot pair with a later one.
                regionIdUnderClick = 0;
            }
        }
    }

    private int RegionUnderClick()
    {
        // A 2D raycast with a zero direction acts as a point test at the pointer.
        var hit = Physics2D.Raycast(mCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null)
        {
            RaycastHit hit3d;
            // A 3D hit along -z at a greater distance than the 2D hit makes the click count as no
            // region.
            if (Physics.Raycast(mCamera.ScreenToWorldPoint(Input.mousePosition), new Vector3(0, 0, -1), out hit3d)
                && hit3d.distance > hit.distance)
            {
                return 0;
            }

            int regionId;
            if (clickToRegionId.TryGetValue(hit.collider, out regionId))
            {
                return regionId;                
            }
        }

        return 0;
    }

    #region FunctionButton

    /// <summary>
    /// Function and option buttons appear only when no map panel is open; the back button only when
    /// one is.
    /// </summary>
    public bool FunctionButtonVisible
    {
        get { return uiMapPanels.Top == null; }
    }

    public string FunctionButtonText
    {
        get { return Locale.L("mainmenu.functionbutton.task"); }
    }

    public int NumOfAwardNew
    {
        get { return Bean<TaskMan>.Instance.NumOfAwardNew(); }
    }

    public void OnFunctionButtonClick()
    {
        Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUITask.Cmd(), null);
    }

    public bool FunctionButtonEnabled
    {
        get { return Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_TASK); }
    }

    #endregion

    #region OptionButton

    public void OnOptionButtonClick()
    {
        Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUIActivityMap.Cmd(), null);
    }

    public string OptionButtonText
    {
        get { return Locale.L("mainmenu.map.switch.activity"); }
    }

    public bool OptionButtonVisible
    {
        get { return uiMapPanels.Top == null; }
    }

    public bool OptionDropdownVisible
    {
        get { return false; }
    }

    public string OptionButtonIcon
    {
        get { return Config.systemicons[SystemIconType.ICON_OPTION_WORLD]; }
    }

    public int OptionButtonNum
    {
        get { return Bean<DungeonMan>.Instance.CountOfNewActivityDungeon(); }
    }

    public bool OptionButtonEnabled
    {
        get { return Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_ACTIVITY); }
    }

    public System.Collections.IList OptionDropdownList()
    {
        return null;
    }

    #endregion

    #region ContentChangeListener

    public void AddOnContentChange(Action action)
    {
        // Adding the same delegate twice has no effect.
        if (!onContentChange.Contains(action))
        {
            onContentChange.Add(action);
        }
    }

    public void RemoveOnContentChange(Action action)
    {
        onContentChange.Remove(action);
    }

    private void NotifyContentChange()
    {
        // Iterates the live list, so a listener that adds or removes listeners during the call
        // makes the enumerator throw.
        foreach (Action action in onContentChange)
        {
            action();
        }
    }

    #endregion

    #region BackButton

    public bool BackButtonVisible
    {
        get { return uiMapPanels.Top != null; }
    }

    public bool AllowTwiceClickBackButton
    {
        get { return false; }
    }

    public string BackButtonText
    {
        get { return Locale.L("mainmenu.backbutton.back"); }
    }

    public void OnBackButtonClick()
    {
        // Starts the pop with Co.Start and notifies the tutorial without waiting for the pop to
        // finish.
        if (uiMapPanels.Top != null)
            Co.Start(uiMapPanels.PopAndReturn());

        NotifyTutorial();
    }

    #endregion

    /// <summary>
    /// Empty marker command for a plain world map show.
    /// </summary>
    public class Cmd
    {
    }
}
