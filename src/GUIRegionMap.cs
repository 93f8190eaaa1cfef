/*
 * Shows one world region's dungeons as a vertically scrolling list of map pages, and lets the
 * player swipe sideways to the previous or next unlocked region. Show takes a Cmd or a
 * dungeon-details command, builds pages with CreatePages, binds them to pageList and scrolls to a
 * saved position or the newest dungeon; PlayAnimation later runs any queued cleared or new dungeon
 * animation. A horizontal drag builds the neighbour region into animPageList and slides both list
 * parents, and ResetAnim then swaps lists and data so pageList and currentData always describe the
 * visible region. Start must run before the lists or panels are used, so Show and GetMapPanels
 * call it themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using UnityEngine;
using MathUtil = Dravonix.UI.MathUtil;

public class GUIRegionMap : MonoBehaviour, IUIElem, IUIBackButton, IUIDynamicElem, IUIOptionButton, IUITitle {
    /// <summary>
    /// Listeners called by NotifyContentChange; AddOnContentChange skips an action that is already
    /// registered.
    /// </summary>
    private readonly List<Action> onContentChange = new List<Action>();

    /// <summary>
    /// Navigation command naming the region to show and the dungeons to animate; it also keeps the
    /// vertical scroll so the same list position is restored when the screen is shown again.
    /// </summary>
    public class Cmd {
        public MapRegion region;
        public int newDungeon = 0;
        public int clearedDungeon = 0;
        public int clearedOldStar = 0;
        public int clearedNewStar = 0;
        /// <summary>
        /// -1 means no saved scroll, so InitContent scrolls to the newest dungeon instead.
        /// </summary>
        public int scroll = -1;

        public Cmd(MapRegion region, int newDungeon = 0, int clearedDungeon = 0, DungeonStarsTracker starTracker = null) {
            this.region = region;
            this.newDungeon = newDungeon;
            this.clearedDungeon = clearedDungeon;
            // Star counts from before and after the clear, passed on to the page's cleared-dungeon
            // animation.
            if (starTracker != null) {
                this.clearedOldStar = DungeonStatusHelper.CountStar(starTracker.OldStatus);
                this.clearedNewStar = DungeonStatusHelper.CountStar(starTracker.NewStatus);
            }
        }

        /// <summary>
        /// Resets everything except region.
        /// </summary>
        public void Clear() {
            this.newDungeon = 0;
            this.clearedDungeon = 0;
            this.clearedOldStar = 0;
            this.clearedNewStar = 0;
            this.scroll = -1;
        }
    }

    /// <summary>
    /// One list entry. Content pages get up to PAGE_SIZE dungeon ids and are numbered from 1;
    /// filler pages made with the map constructor get an empty id array.
    /// </summary>
    public class Page {
        public int[] dungeonIds;
        public GameObject map;
        public int index;
        public int newDungeon;

        public Page(int index) {
            this.index = index;
            this.dungeonIds = null;
            this.map = null;
        }

        public Page(int index, GameObject map) : this(index) {
            this.map = map;
            this.dungeonIds = new int[] { };
        }
    }

    /// <summary>
    /// Pages in list order plus how many of them are blank filler pages.
    /// </summary>
    private struct MapListData {
        public Page[] pages;
        public int emptyPageCount;     // 用与补全地图底下的空白部分

        public int PageCount {
            // Counts only content pages: with 8 dungeons there are 2 content pages plus 1 or 2
            // fillers, so PageCount is 2 either way.
            get { return pages == null ? 0 : pages.Length - emptyPageCount; }
        }
    }

    /// <summary>
    /// Both the overscroll allowed past the last region and the per-frame step, in pixels, of the
    /// sliding animations.
    /// </summary>
    private const int EMPTY_PAGE_SPACE = 50;
    public const int PAGE_SIZE = 6;
    private const int SCREEN_WIDTH = 650;
    /// <summary>
    /// Default only; Start replaces it with the height of the list item's BoxCollider.
    /// </summary>
    private int pageHeight = 960;
    private const int bottomListBoundary = 100;    //列表离底部的距离
    private int topListBoundary = 450;    //列表翻到最顶时的偏移（半个地图图片）

    public UIList pageList;
    public UIList animPageList;
    [HasComponent(typeof(GUIRegionMapPagePos))]
    public GameObject[] maps;
    [HasComponent(typeof(GUIMapPanels))]
    public GameObject mapPanels;
    [HasComponent(typeof(GUIRegionMapIcon))]
    public GameObject regionMapNormal;
    [HasComponent(typeof(GUIRegionMapIcon))]
    public GameObject regionMapStar;
    [HasComponent(typeof(GUIRegionMapIcon))]
    public GameObject regionMapNew;

    public Collider btnTask;
    public Collider btnPrev;
    public Collider btnNext;
    public GUINewIndicator taskIndicator;

    public bool IsInMapAnimation {
        get; private set;
    }
    private bool inAutomaticAnim = false;
    /// <summary>
    /// Set by HandleCommand or HandleSpecialCommand, run and then cleared by PlayAnimation.
    /// </summary>
    private IEnumerator queuedCmdAnimation;
    /// <summary>
    /// Id of a newly opened dungeon while its appear animation is pending, 0 otherwise.
    /// </summary>
    private int hiddenDungeonId;
    public int HiddenDungeonId {
        get { return this.hiddenDungeonId; }
    }

    private bool started = false;
    private bool initLayout = false;

    private Cmd cmd;
    private int screenHeight;
    private GUIMapPanels uiMapPanels;

    #region Horizontal-Drag-Map

    private Transform pageListParent;
    private Transform animPageListParent;
    private bool inHorizontalAnim = false;
    /// <summary>
    /// Coroutine from the main menu state, run by PlayAnimation after any dungeon animation.
    /// </summary>
    private IEnumerator queuedCheckSpanDay;

    /// <summary>
    /// currentData belongs to pageList and animData to animPageList; prevData and nextData are
    /// built lazily during a drag, and building one clears the other.
    /// </summary>
    private MapListData currentData;
    private MapListData animData;       //暂时滚动产生的新列表
    private MapListData prevData;
    private MapListData nextData;

    /// <summary>
    /// Called only on a fresh Show, not when returning with a result, so the animations play once.
    /// </summary>
    private void HandleCommand() {
        hiddenDungeonId = 0;
        if (cmd.clearedDungeon > 0 || cmd.newDungeon > 0) {
            queuedCmdAnimation = ShowClearedAndNewDungeonAnim();
        }
    }

    /// <summary>
    /// Returns true for a details command even when its dungeon has no region; in that case it
    /// navigates back instead of showing anything.
    /// </summary>
    private bool HandleSpecialCommand(object special) {
        //Detail 页的命令为显示上一次的地图列表和地图细节(发生在战斗返回)
        if (special is GUIMapCmdShowWorldDungeonDetails) {
            var mapCmd = special as GUIMapCmdShowWorldDungeonDetails;
            var region = Bean<MapMan>.Instance.GetRegionByDungeon(mapCmd.dungeon.dungeonid);
            if (region != null) {
                this.cmd = new Cmd(region);
                queuedCmdAnimation = ShowDungeonDetailsAnimation(mapCmd.dungeon);
            } else {
                OnBackButtonClick();
            }
            return true;
        }
        return false;
    }

    private IEnumerator ShowDungeonDetailsAnimation(MapDungeon dungeon) {
        yield return uiMapPanels.ShowDungeonDetails(dungeon, false);
    }

    /// <summary>
    /// The clear animation scrolls to the new dungeon when there is one, otherwise to the cleared
    /// one, so the view already rests where the new dungeon will appear before its own animation
    /// runs.
    /// </summary>
    private IEnumerator ShowClearedAndNewDungeonAnim() {
        if (cmd.newDungeon > 0) {
            // (只会至多出现一个新副本，大旱地图开启的情况除外)
            this.hiddenDungeonId = cmd.newDungeon;
        }

        // show clear dungeon anim
        yield return ShowDungeonSpotAnim(cmd.clearedDungeon,
            cmd.newDungeon > 0 ? cmd.newDungeon : cmd.clearedDungeon,
            clearAnim: true);
        // show new dungeon anim
        yield return ShowDungeonSpotAnim(cmd.newDungeon, cmd.newDungeon, clearAnim: false);

        this.hiddenDungeonId = 0;
    }

    /// <summary>
    /// A dungeon id of 0 or less means there is nothing to animate.
    /// </summary>
    private IEnumerator ShowDungeonSpotAnim(int dungeonId, int scrollToDungeon, bool clearAnim) {
        if (dungeonId <= 0) {
            yield break;
        }

        if (scrollToDungeon > 0) {
            ScrollToDungeon(scrollToDungeon);
        }

        //等地图移动动画完毕
        yield return new WaitForSeconds(0.1f);

        int indexInPage;
        // The page index is 1-based to match the numbering in CreatePages; if the page is not
        // active in pageList, no animation is shown.
        int pageIndex = FindPageIndexOfDungeon(dungeonId, out indexInPage);
        var uiPage = FindPageOfIndex(pageIndex);
        if (uiPage != null) {
            if (clearAnim) {
                yield return uiPage.ShowClearedDungeonAnim(indexInPage, cmd.clearedOldStar, cmd.clearedNewStar);
            } else {
                yield return new WaitForSeconds(0.5f);
                yield return uiPage.ShowNewDungeonAnim(indexInPage);
            }
        }
    }

    /// <summary>
    /// 按照切换区域通知客户端水平拖动了地图关卡列表
    /// </summary>
    /// <param name="distance">Distance.</param>
    public void DragMapHorizontally(float distance) {
        // Drags are ignored while ResetAnim is sliding the lists.
        if (inHorizontalAnim)
            return;

        int animPageListTopMargin = 0;
        bool needUpdateAnimData = false;

        // Positive distance reveals the previous region, negative the next. The neighbour's pages
        // are built only once per drag, and the other side's data is dropped, so reversing
        // direction rebuilds it.
        if (distance > 0 && prevData.pages == null) {
            var prevRegion = PrevOpenRegion;
            if (prevRegion != null) {
                CreatePages(prevRegion, out animPageListTopMargin, ref prevData);
                nextData.pages = null;
                needUpdateAnimData = true;
            }
        } else if (distance < 0 && nextData.pages == null) {
            var nextRegion = NextOpenRegion;
            if (nextRegion != null) {
                CreatePages(nextRegion, out animPageListTopMargin, ref nextData);
                prevData.pages = null;
                needUpdateAnimData = true;
            }
        }

        float curListOffset = 0;
        float animListOffset = -SCREEN_WIDTH;

        // Example: distance 200 with a previous region puts the current list at x 200 and the
        // neighbour at 200 - 650 = -450, so the two stay side by side.
        if (distance > 0) {
            if (prevData.pages == null) {
                // 到最左边边界
                distance = Math.Min(EMPTY_PAGE_SPACE, distance);
            } else if (prevData.pages != null) {
                if (needUpdateAnimData) {
                    animData = prevData;
                    animPageList.SetData(new ListProvider(animData.pages));
                    SetListTopBoundary(animPageList, animPageListTopMargin);
                    ScrollToNewestDungeon(animPageList, animData, this.PrevOpenRegion);
                    animPageList.SetNeedToUpdateLayout();
                }
                animListOffset = distance - SCREEN_WIDTH;
            }
            curListOffset = distance;
        } else if (distance < 0) {
            if (nextData.pages == null) {
                // 到最右边边界
                distance = Math.Max(-EMPTY_PAGE_SPACE, distance);
            } else if (nextData.pages != null) {
                if (needUpdateAnimData) {
                    animData = nextData;
                    animPageList.SetData(new ListProvider(animData.pages));
                    SetListTopBoundary(animPageList, animPageListTopMargin);
                    ScrollToNewestDungeon(animPageList, animData, this.NextOpenRegion);
                    animPageList.SetNeedToUpdateLayout();
                }
                animListOffset = SCREEN_WIDTH + distance;
            }
            curListOffset = distance;
        }

        // On the call that builds the neighbour list, positions are left unchanged; they move from
        // the next call on.
        if (!needUpdateAnimData) {
            this.pageListParent.localPosition = new Vector3(curListOffset, 0, 0);
            this.animPageListParent.localPosition = new Vector3(animListOffset, 0, 0);
        }
    }

    /// <summary>
    /// change commits the switch to the neighbour region. With no neighbour the list snaps back
    /// toward 0 from the side it was pulled to; without change it returns toward the side it came
    /// from.
    /// </summary>
    public void ReleaseDragMapHorizontally(bool change) {
        bool toRight = false;
        MapRegion newRegion = null;

        if (prevData.pages == null && nextData.pages == null) {
            change = false;

            var curPos = pageListParent.localPosition;
            toRight = curPos.x < 0;
        } else if (change) {
            if (prevData.pages != null) {
                newRegion = Bean<MapMan>.Instance.GetRegion(PrevOpenRegion.id);
                toRight = true;
            } else if (nextData.pages != null) {
                newRegion = Bean<MapMan>.Instance.GetRegion(NextOpenRegion.id);
                toRight = false;
            }
        } else {
            toRight = !(nextData.pages == null);
        }

        Co.Start(ResetAnim(toRight, change, prevData.pages == null && nextData.pages == null, newRegion));

        // Clearing both neighbours makes the next drag build its region again.
        prevData.pages = null;
        nextData.pages = null;
    }

    /// <summary>
    /// Slides the main list at most 50 px per frame to its target, keeping the other list at a
    /// fixed offset. On change the main list leaves the screen (±650) while the other arrives at 0,
    /// since otherOffset is the opposite sign.
    /// </summary>
    private IEnumerator ResetAnim(bool toRight, bool change, bool onlyMainList, MapRegion newRegion) {
        // A second call while one is running is dropped.
        if (inHorizontalAnim)
            yield break;

        inHorizontalAnim = true;
        try {
            Vector3 mainPos = pageListParent.localPosition;
            Vector3 otherPos = animPageListParent.localPosition;

            float mainTarget;
            float otherOffset;

            if (change) {
                mainTarget = toRight ? SCREEN_WIDTH : -SCREEN_WIDTH;
                otherOffset = toRight ? -SCREEN_WIDTH : SCREEN_WIDTH;

            } else {
                mainTarget = 0;
                otherOffset = toRight ? SCREEN_WIDTH : -SCREEN_WIDTH;
            }

            while (toRight && mainPos.x < mainTarget || !toRight && mainPos.x > mainTarget) {

                if (toRight) {
                    mainPos.x += Math.Min(EMPTY_PAGE_SPACE, mainTarget - mainPos.x);

                } else {
                    mainPos.x -= Math.Min(EMPTY_PAGE_SPACE, mainPos.x - mainTarget);
                }

                otherPos.x = mainPos.x + otherOffset;
                pageListParent.localPosition = mainPos;
                if (!onlyMainList)
                    animPageListParent.localPosition = otherPos;
                yield return null;
            }

        } finally {
            inHorizontalAnim = false;

            // After a switch the lists, their parents and their data are swapped so pageList again
            // means the visible list, and cmd.region moves to the new region, which also shifts
            // PrevOpenRegion and NextOpenRegion.
            if (change && newRegion != null) {
                cmd.region = newRegion;

                var tmp = this.pageList;
                this.pageList = this.animPageList;
                this.animPageList = tmp;

                var tmpParent = this.pageListParent;
                this.pageListParent = this.animPageListParent;
                this.animPageListParent = tmpParent;

                var tmpData = currentData;
                currentData = animData;
                animData = tmpData;
            }

            // Resting layout: main list centred, other list parked one screen width to the left.
            pageListParent.localPosition = new Vector3(0, 0, 0);
            animPageListParent.localPosition = new Vector3(-SCREEN_WIDTH, 0, 0);
            NotifyContentChange();


            UpdateArrowButtonStatus();
        }
    }

    /// <summary>
    /// Feeds growing distances to DragMapHorizontally one frame at a time and then commits. For
    /// 640: 50, 100, … 600, then 640. The first call only builds the neighbour list, and ResetAnim
    /// covers the last 10 px up to 650.
    /// </summary>
    private IEnumerator DragAutomatically(int distance) {
        inAutomaticAnim = true;
        int step = EMPTY_PAGE_SPACE;
        int direction = distance > 0 ? 1 : -1;
        int current = 0;
        distance = Math.Abs(distance);

        while (current < distance) {
            step = Math.Min(step, distance - current);
            current += step;
            DragMapHorizontally(current * direction);
            yield return null;
        }

        ReleaseDragMapHorizontally(true);
        inAutomaticAnim = false;
    }

    /// <summary>
    /// The region just before the current one in the world list, or null if there is none or it is
    /// locked.
    /// </summary>
    private Dravonix.ConfRegion PrevOpenRegion {
        get {
            var regions = Bean<MapMan>.Instance.GetWorldRegions();
            var prev = (cmd.region.regionIndex - 1 >= 0) ? regions[cmd.region.regionIndex - 1] : null;
            return prev == null || Bean<MapMan>.Instance.GetRegionState(prev.id) == MapRegionState.Locked ? null : prev;
        }
    }
    /// <summary>
    /// The region just after the current one, or null if there is none or it is locked.
    /// </summary>
    private Dravonix.ConfRegion NextOpenRegion {
        get {
            var regions = Bean<MapMan>.Instance.GetWorldRegions();
            var next = (cmd.region.regionIndex + 1 < regions.Length) ? regions[cmd.region.regionIndex + 1] : null;
            return next == null || Bean<MapMan>.Instance.GetRegionState(next.id) == MapRegionState.Locked ? null : next;
        }
    }

    private void GotoPrevPage() {
        if (PrevOpenRegion != null && !inAutomaticAnim)
            Co.Start(DragAutomatically(640));
    }

    private void GotoNextPage() {
        if (NextOpenRegion != null && !inAutomaticAnim)
            Co.Start(DragAutomatically(-640));
    }

    private void UpdateArrowButtonStatus() {
        btnPrev.SetActiveEx(PrevOpenRegion != null);
        btnNext.SetActiveEx(NextOpenRegion != null);
    }

    #endregion Horizontal-Drag-Map

    /// <summary>
    /// Show and GetMapPanels may call this before Unity does, so the flag makes it run only once.
    /// </summary>
    private void Start() {
        if (started)
            return;
        started = true;

        var pageCollider = pageList.item.GetComponent<BoxCollider>();
        if (pageCollider != null) {
            pageHeight = (int)pageCollider.size.y;
            // Negative bottom padding, for example 100 - 960 = -860, so the list can scroll until
            // only 100 px of the last page remains on screen.
            pageList.padding = new Margin(0, 0, 0, bottomListBoundary - pageHeight);
        }
        // Half a page, so ScrollToDungeonIndex leaves a target dungeon half a page below the top.
        topListBoundary = pageHeight / 2;

        uiMapPanels = mapPanels.GetComponentEx<GUIMapPanels>();
        uiMapPanels.AddContentChangeListener(NotifyContentChange);

        var fillWidth = NGUITools.FindInParents<UIRootFillWidth>(gameObject);
        screenHeight = (int)OULayoutUtils.GetUIRootFillWidth(fillWidth).height;

        pageListParent = pageList.transform.parent;
        pageListParent.localPosition = new Vector3(0, 0, 0);
        animPageListParent = animPageList.transform.parent;
        animPageListParent.localPosition = new Vector3(-SCREEN_WIDTH, 0, 0);

        UIEventUtils.OnSelect(btnTask, () => {
            Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUITask.Cmd());
        });
        UIEventUtils.OnClick(btnPrev, GotoPrevPage);
        UIEventUtils.OnClick(btnNext, GotoNextPage);
    }

    public void Show(object command, UIStack stack, object lastResult) {
        Start();

        if (command is Cmd) {
            var gameMainMenu = Bean<GameMan>.Instance.GetState<GameMainMenu>();
            if (gameMainMenu != null) {
                queuedCheckSpanDay = gameMainMenu.CheckSpanDayReLogin();
            }
            cmd = command as Cmd;
            // A non-null lastResult means returning from a pushed screen, so the cleared and new
            // animations are not queued again.
            if (lastResult == null) {
                HandleCommand();
            }

        } else {
            if (HandleSpecialCommand(command)) {
                // handled
            } else {
                // Unknown commands are logged and the navigator leaves this screen.
                LogMan.Warning("GUIRegionMap cannot handle cmd " + command + " (" + command.GetType() + ")");
                Bean<SceneMainMenu>.Instance.NavigatorReturn();
            }
        }

        UIMapCommand.SetCurrentRegionCmd(cmd);
        // Parks the list off-screen to the right; ShowListWithDelay moves it back to 0 after 0.2
        // s.
        pageListParent.localPosition = new Vector3(SCREEN_WIDTH, 0, 0);
        this.SetActiveEx(true);

        InitContent();

        Co.DeferredCall(ShowListWithDelay, 0.2f);
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim) {
        IsInMapAnimation = true;
        // Drag scrolling stays off until the queued animations finish.
        pageList.DragScrollDisabled = true;
        switch (anim) {
            case UIElemAnimation.ShowPushStack:
            case UIElemAnimation.ShowPopStack:
                NotifyContentChange();
                break;

            case UIElemAnimation.HidePushStack:
                // Saves the scroll into cmd so InitContent restores it when this screen is shown
                // again.
                cmd.scroll = pageList.Scroll;
                uiMapPanels.ClearImmediate();
                break;

            case UIElemAnimation.HidePopStack:
                UIMapCommand.SetCurrentRegionCmd(null);
                uiMapPanels.ClearImmediate();
                break;
        }

        // 地图副本关卡动画
        var hideClearAnim = anim == UIElemAnimation.ShowPopStack
                                && ((this.cmd.clearedDungeon > 0 || this.cmd.newDungeon > 0));    // 取消动画

        // When popping back to this screen with a pending cleared or new dungeon, the queued
        // animation is dropped without playing.
        if (queuedCmdAnimation != null && !hideClearAnim) {
            yield return queuedCmdAnimation;
        }
        queuedCmdAnimation = null;

        if (queuedCheckSpanDay != null) {
            yield return queuedCheckSpanDay;
        }
        queuedCheckSpanDay = null;

        IsInMapAnimation = false;
        pageList.DragScrollDisabled = false;

        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.RegionMap);
        Bean<TutorialMan>.Instance.TriggerOpenRegionMap(this.cmd.region);
    }

    /// <summary>
    /// The two types handled by the two branches of Show.
    /// </summary>
    public ICollection<Type> GetCommandTypes() {
        return new Type[] { typeof(Cmd), typeof(GUIMapCmdShowWorldDungeonDetails) };
    }

    public void Hide() {
        this.SetActiveEx(false);
    }

    public object Command {
        get { return cmd; }
    }

    public GUIMapPanels GetMapPanels() {
        Start();
        return uiMapPanels;
    }

    public void ShowDungeonDetails(int dungeonId) {
        Co.Start(uiMapPanels.ShowDungeonDetails(Bean<MapMan>.Instance.GetMapDungeon(dungeonId), false));
    }

    /// <summary>
    /// Returns null when the dungeon is not in the region or its page is not active in the list.
    /// </summary>
    public Transform GetDungeonPosTransform(int dungeonId) {
        int indexInPage;
        int pageIndex = FindPageIndexOfDungeon(dungeonId, out indexInPage);
        var uiPage = FindPageOfIndex(pageIndex);
        if (uiPage != null) {
            var uiIcon = uiPage.GetRegionMapIconOfIndex(indexInPage);
            if (uiIcon != null) {
                return uiIcon.transform;
            }
        }
        return null;
    }

    public void ScrollToDungeon(int dungeonId) {
        // An id that is not found gives -1, which ScrollToDungeonIndex treats as the first
        // dungeon.
        int dungeonIndex = cmd.region.Conf.dungeon_ids.FindIndex(
                id => id == dungeonId);
        ScrollToDungeonIndex(pageList, currentData, dungeonIndex);
    }

    private void InitContent() {
        int topMargin;
        CreatePages(cmd.region.Conf, out topMargin, ref currentData);

        pageList.SetData(new ListProvider(currentData.pages));
        SetListTopBoundary(pageList, topMargin);
        pageList.SetNeedToUpdateLayout();

        // Restore the scroll saved by PlayAnimation if there is one; otherwise scroll to the
        // newest dungeon.
        if (cmd.scroll >= 0) {
            pageList.Scroll = cmd.scroll;

        } else {
            ScrollToNewestDungeon(pageList, currentData, cmd.region.Conf);
        }

        // The task button is always shown but only enabled when its module is open.
        btnTask.SetActiveEx(true);
        btnTask.SetEnabledEx(Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_TASK));
        
        if (taskIndicator != null) {
            taskIndicator.SetNum(Bean<TaskMan>.Instance.NumOfAwardNew());
        }

        UpdateArrowButtonStatus();
    }

    private void ShowListWithDelay() {
        pageListParent.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Example: dungeon position 8 in the region gives page 8 / 6 + 1 = 2 and slot 8 % 6 = 2.
    /// Returns -1 with slot 0 when the id is absent.
    /// </summary>
    private int FindPageIndexOfDungeon(int dungeonId, out int indexInPage) {
        indexInPage = 0;
        var index = cmd.region.Conf.dungeon_ids.FindIndex(id => id == dungeonId);
        if (index >= 0) {
            indexInPage = index % PAGE_SIZE;
            return index / PAGE_SIZE + 1;
        }
        return -1;
    }

    /// <summary>
    /// Only active page objects with a matching PageIndex count; indexes of 0 or less return null.
    /// </summary>
    private GUIRegionMapPage FindPageOfIndex(int pageIndex) {
        if (pageIndex > 0) {
            foreach (var item in pageList.GetComponentsInChildren<GUIRegionMapPage>()) {
                if (item.gameObject.activeSelf && item.PageIndex == pageIndex)
                    return item;
            }
        }
        return null;
    }

    #region List-Scroll-Control

    /// <summary>
    /// Negative top padding equal to topMargin limits how far the list can scroll toward the top.
    /// </summary>
    private void SetListTopBoundary(UIList list, int topMargin) {
        list.padding = new Margin(0, -topMargin, 0, bottomListBoundary - pageHeight);
    }

    /// <summary>
    /// 滚动到对应指定关卡的位置(只滚动到最高点)
    /// </summary>
    /// <param name="list">Page list.</param>
    /// <param name="mapList">Map list.</param>
    /// <param name="dungeonIndex">Dungeon index.</param>
    private void ScrollToDungeonIndex(UIList list, MapListData mapList, int dungeonIndex) {
        dungeonIndex = Math.Max(dungeonIndex, 0);
        var pageIndex = Math.Min(mapList.PageCount - 1, dungeonIndex / PAGE_SIZE);
        var indexInPage = dungeonIndex % PAGE_SIZE;

        // Slot positions come from the first page's map; CreatePages gives every page the same
        // map.
        var posInfo = mapList.pages[0].map.GetComponentEx<GUIRegionMapPagePos>();
        var dungeonOffset = (int)(pageHeight / 2f - posInfo.positions[indexInPage].transform.localPosition.y)
            + (mapList.PageCount - pageIndex - 1) * pageHeight;

        dungeonOffset -= topListBoundary;

        int maxOffset = (mapList.PageCount - pageIndex + mapList.emptyPageCount) * pageHeight
                        - screenHeight
                        + (int)list.padding.top + (int)list.padding.bottom;

        list.Scroll = MathUtil.Clamp(Math.Min(dungeonOffset, maxOffset), 0, list.ScrollMax);
    }

    /// <summary>
    /// Scrolls so the region's newest dungeon, as reported by MapMan, sits near the top.
    /// </summary>
    private void ScrollToNewestDungeon(UIList list, MapListData mapList, Dravonix.ConfRegion conf) {
        var dungeonId = Bean<MapMan>.Instance.GetNewestDungeonOfRegion(conf);
        int dungeonIndex = conf.dungeon_ids.FindIndex(Id => Id == dungeonId);
        ScrollToDungeonIndex(list, mapList, dungeonIndex);
    }

    #endregion List-Scroll-Control

    /// <summary>
    /// 创建页，带麦当劳汉堡效果 Begin
    /// </summary>
    /// <param name="confRegion"></param>产生地图页面的区域
    /// <param name="topMargin"></param>返回需要顶出的长度
    /// <param name="mapList"></param>返回地图列表数据
    private void CreatePages(Dravonix.ConfRegion confRegion, out int topMargin, ref MapListData mapList) {
        var ids = confRegion.dungeon_ids.Where(id => Bean<DungeonMan>.Instance.IsAccessible(id)).ToList();
        var map = GetMap(confRegion);

        //为了产生上面的部分
        var pages = new List<Page> {
            new Page(0, map)
        };

        int set = 0;
        while (set < ids.Count) {
            int setLength = Math.Min(PAGE_SIZE, ids.Count - set);
            var page = new Page(pages.Count) {
                map = map,
                dungeonIds = ids.GetRange(set, setLength).ToArray()
            };
            set += setLength;
            pages.Add(page);
        }

        // Slot of the last dungeon on its page: 8 dungeons give 7 % 6 = 1.
        int lastPageCount = (ids.Count - 1) % 6;  //最后一页
        var mapPageInfo = map.GetComponentEx<GUIRegionMapPagePos>();
        // Distance from the page top to that last slot, which decides how much padding is needed.
        // Example: slot y -200 with pageHeight 960 gives 480 + 200 = 680.
        int bottomOffset = pageHeight / 2 - (int)mapPageInfo.positions[lastPageCount].transform.localPosition.y;

        // Example: 680 > 480 with at most 6 dungeons uses two fillers and topMargin 1920 -
        // screenHeight + 100. With more dungeons it falls to the last branch: one filler and
        // topMargin 200. A slot at y 100 gives 380 ≤ 480: two fillers and topMargin 960 + 380 -
        // 480 = 860.
        if (ids.Count <= 6 && bottomOffset > topListBoundary) { //只有一个page的，强制要求有两个空白地图以填满屏
            mapList.emptyPageCount = 2;
            topMargin = 2 * pageHeight - screenHeight + bottomListBoundary;

        } else if (bottomOffset <= topListBoundary) {   //最后一页如果刚好只装下一行，那么允许它自然顶到底部
            mapList.emptyPageCount = 2;
            topMargin = pageHeight + bottomOffset - topListBoundary;

        } else {
            mapList.emptyPageCount = 1;
            topMargin = bottomOffset - topListBoundary;
        }

        if (mapList.emptyPageCount == 2) {
            pages.Add(new Page(pages.Count, map));
        }

        pages.Reverse();
        mapList.pages = pages.ToArray();
    }

    /// <summary>
    /// Picks the map whose name equals the region's background, falling back to the first non-null
    /// map.
    /// </summary>
    private GameObject GetMap(Dravonix.ConfRegion confRegion) {
        GameObject map = null;

        if (!string.IsNullOrEmpty(confRegion.background)) {
            map = maps.FirstOrDefault(m => m != null && m.name == confRegion.background);
        }

        if (map == null) {
            map = maps.FirstOrDefault(m => m != null);
        }

        return map;
    }

    #region Map Content

    public void AddOnContentChange(Action action) {
        if (!onContentChange.Contains(action)) {
            onContentChange.Add(action);
        }
    }

    public void RemoveOnContentChange(Action action) {
        onContentChange.Remove(action);
    }

    private void NotifyContentChange() {
        foreach (var item in onContentChange) {
            item();
        }
    }

    #endregion Map Content

    #region IUIBackButton

    public bool BackButtonVisible {
        get { return true; }
    }

    public bool AllowTwiceClickBackButton {
        get { return false; }
    }

    public string BackButtonText {
        get { return Locale.L("mainmenu.backbutton.back"); }
    }

    /// <summary>
    /// Closes the top panel if one is open; otherwise it goes back to the global map.
    /// </summary>
    public void OnBackButtonClick() {
        if (uiMapPanels.Top != null) {
            Co.Start(uiMapPanels.PopAndReturn());
        } else {
            Bean<SceneMainMenu>.Instance.TryNavigatorResetGlobalMap();
        }
    }

    #endregion IUIBackButton

    #region IUITitle

    /// <summary>
    /// An open panel's title takes priority over the region name.
    /// </summary>
    public string Title {
        get {
            var topTitle = uiMapPanels.TopUITitle;
            if (topTitle != null) {
                return topTitle.Title;
            } else if (cmd != null && cmd.region != null) {
                return cmd.region.Conf.Name;
            }
            return null;
        }
    }

    #endregion IUITitle

    #region IUIOptionButton

    public void OnOptionButtonClick() {
        Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUIActivityMap.Cmd());
    }

    public string OptionButtonText {
        get { return Locale.L("mainmenu.map.switch.activity"); }
    }

    public bool OptionButtonVisible {
        // Hidden while any panel is open on top of the map.
        get { return uiMapPanels.Top == null; }
    }

    public bool OptionDropdownVisible {
        get { return false; }
    }

    public string OptionButtonIcon {
        get { return Config.systemicons[SystemIconType.ICON_OPTION_WORLD]; }
    }

    public int OptionButtonNum {
        get { return Bean<DungeonMan>.Instance.CountOfNewActivityDungeon(); }
    }

    public bool OptionButtonEnabled {
        get { return Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_ACTIVITY); }
    }

    public System.Collections.IList OptionDropdownList() {
        return null;
    }

    #endregion IUIOptionButton
}
