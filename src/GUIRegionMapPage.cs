/*
 * Fills one page of a paged region map from a GUIRegionMap.Page item. DataUpdate swaps in the
 * page's map prefab when the names differ and grows a reusable list of icon wrappers to match the
 * prefab's anchor positions. UpdatePosIcons then places, configures and shows one icon per dungeon
 * id. Presses and drags on the page or on any icon go through startDragPos and startDragging,
 * which decide whether a gesture is a horizontal swipe; a swipe turns off the page list's own
 * scrolling and drives the parent map instead. Icon drags and presses are also forwarded to the
 * parent's pageList by SendMessage.
 */
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIRegionMapPage : UIListItem
{
    /// <summary>
    /// Instance of the current page's map prefab, parented under this page; DataUpdate compares its
    /// name with page.map.name to decide whether to replace it.
    /// </summary>
    [HasComponent(typeof(GUIRegionMapPagePos))]
    public GameObject pagePos;

    public int PageIndex { get; private set; }

    private bool isStarted;
    private GUIRegionMap uiRegionMap;

    /// <summary>
    /// Icon wrappers indexed like the prefab's anchor positions; the list only grows, so wrappers
    /// beyond the current page's dungeon count stay alive and UpdatePosIcons hides them.
    /// </summary>
    private System.Collections.Generic.List<UIRegionMapIconWraper> locations;

    /// <summary>
    /// True once the current gesture has been recognised as a horizontal swipe; cleared on release.
    /// </summary>
    private bool startDragging;
    /// <summary>
    /// Touch position at press, re-anchored to the point where the swipe was recognised.
    /// </summary>
    private Vector2 startDragPos;

    private void Start()
    {
        // The guard lets DataUpdate call Start directly without registering the page handlers
        // twice, so uiRegionMap is set even if DataUpdate runs before Unity calls Start.
        if (isStarted)
            return;
        isStarted = true;
        uiRegionMap = NGUITools.FindInParents<GUIRegionMap>(gameObject);
        UIEventUtils.OnDrag(gameObject, OnPageDrag);
        UIEventUtils.OnPress(gameObject, OnPagePress);
    }

    public override void DataUpdate(object item)
    {
        Start();
        var page = item as GUIRegionMap.Page;
        if (page == null)
            return;

        // update page index
        PageIndex = page.index;

        // update page prefab
        if (pagePos == null || pagePos.name != page.map.name)
        {
            if(pagePos!=null){
                Destroy(pagePos);
                pagePos=null;
            }
            pagePos = Instantiate(page.map) as GameObject;
            if (pagePos != null)
                GameObjectUtil.SetParent(pagePos, transform, false);
        }
        var pos = pagePos.GetComponentEx<GUIRegionMapPagePos>(ErrorBehaviour.LogError);

        // lazy create location
        if (locations == null)
            locations = new System.Collections.Generic.List<UIRegionMapIconWraper>();
        // Each dungeon needs an anchor; extra anchors are allowed and their icons are hidden.
        Global.Assert(page.dungeonIds.Length <= pos.positions.Length);
        // Starts at the current count so only missing wrappers are created; e.g. 3 existing
        // wrappers and 5 positions add 2.
        for (var i = locations.Count; i < pos.positions.Length; i++)
            locations.Add(new UIRegionMapIconWraper(transform, uiRegionMap));

        // update icon
        UpdatePosIcons(page.dungeonIds, pos.positions);
    }

    /// <summary>
    /// Returns null for an index past the wrappers created so far.
    /// </summary>
    public GUIRegionMapIcon GetRegionMapIconOfIndex(int index)
    {
        return index < locations.Count ? locations[index].GetDefaultIcon() : null;
    }

    /// <summary>
    /// Ends at once for an out-of-range index, otherwise waits for the wrapper's cleared animation
    /// to finish.
    /// </summary>
    public IEnumerator ShowClearedDungeonAnim(int index, int oldStar, int newStar)
    {
        if (index >= locations.Count)
            yield break;
        var wraper = locations[index];
        yield return wraper.ShowClearedAnim(oldStar, newStar);
    }

    public IEnumerator ShowNewDungeonAnim(int index)
    {
        if (index >= locations.Count)
            yield break;
        var wraper = locations[index];
        yield return wraper.ShowNewAnim();
    }

    private void UpdatePosIcons(int[] dungeonIds, GameObject[] positions)
    {
        // Walks every wrapper, not just the dungeon ids, so leftovers from a page with more
        // dungeons are hidden.
        for (var i = 0; i < locations.Count; i++)
        {
            locations[i].GetDefaultIcon().SetActiveEx(i < dungeonIds.Length);
            if ((locations[i] != null && i < dungeonIds.Length))
            {
                locations[i].GetDefaultIcon().transform.localPosition = positions[i].transform.localPosition;

                var conf = Config.Get<ConfDungeon>(dungeonIds[i]);
                if(conf != null)
                {
                    locations[i].Conf = conf;
                    SetIconEvents( locations[i].GetDefaultIcon(),  conf);

                    // A dungeon matching the parent's HiddenDungeonId keeps its config and events,
                    // but its icon is deactivated after the visibility set above.
                    if (dungeonIds[i] == uiRegionMap.HiddenDungeonId)
                    {
                        locations[i].GetDefaultIcon().SetActiveEx(false);
                    }
                }

                // Runs even when no config was found, in which case the wrapper keeps whatever
                // Conf it had before.
                locations[i].UpdateIcon();
            }
        }
    }

    private void SetIconEvents(GUIRegionMapIcon mapIcon, ConfDungeon conf)
    {
        // Icons are reused across DataUpdate calls, so old handlers are cleared first; otherwise
        // each update would add another click handler.
        UIEventUtils.ResetOnClick(mapIcon);
        UIEventUtils.ResetOnDrag(mapIcon);
        UIEventUtils.ResetOnPress(mapIcon);

        UIEventUtils.OnClick(mapIcon, delegate {
            OnClickDungeon(conf);
        });

        // The drag delta goes both to the page list, so it can still scroll, and to this page's
        // own swipe detection.
        UIEventUtils.OnDrag(mapIcon, delegate(Vector2 delta) {
            uiRegionMap.pageList.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
            OnPageDrag(delta);
        });
        UIEventUtils.OnPress(mapIcon, delegate(bool press) {
            uiRegionMap.pageList.SendMessage("OnPress", press, SendMessageOptions.DontRequireReceiver);
            OnPagePress(press);
        });
    }

    private void OnClickDungeon(ConfDungeon dungeon)
    {
        // Access is checked before level, so a dungeon failing both only shows the not-accessible
        // message.
        if (!Bean<DungeonMan>.Instance.IsAccessible(dungeon))
        {
            Bean<UITipMan>.Instance.ShowFloatMessage(Result.DungeonNotAccessible);
            return;
        }
        
        if (!Bean<DungeonMan>.Instance.IsAchieveLevel(dungeon))
        {
            Bean<UITipMan>.Instance.ShowFloatMessage(Result.DungeonNeedHigherLevel, dungeon.enter_level.ToString());
            return;
        }

        uiRegionMap.ShowDungeonDetails(dungeon.id);
    }

    private void OnPagePress(bool press)
    {
        // Presses and releases are ignored while the parent plays a map animation.
        if (uiRegionMap.IsInMapAnimation)
            return;
        if (press)
        {
            startDragPos = UICamera.lastTouchPosition;
        }
        else
        {
            if (startDragging)
            {
                uiRegionMap.pageList.DragScrollDisabled = false;
                // The parent gets true when the release lies more than 200 from the re-anchored
                // start along x; e.g. start x=500, release x=250 gives 250 > 200, so true.
                uiRegionMap.ReleaseDragMapHorizontally(Mathf.Abs(startDragPos.x - UICamera.lastTouchPosition.x) > 200);
            }
            // Cleared on every release so the next press starts a new gesture.
            startDragging = false;
        }
    }

    private void OnPageDrag(Vector2 delta)
    {
        if (uiRegionMap.IsInMapAnimation)
            return;

        var pos = UICamera.lastTouchPosition;
        // Becomes a swipe once the x distance exceeds the y distance capped at 100: e.g. dx=60,
        // dy=40 triggers (60 > 40); dx=120, dy=300 also triggers, since the bound is min(100, 300)
        // = 100.
        if (!startDragging && Mathf.Abs(pos.x - startDragPos.x) > Mathf.Min(100f, Mathf.Abs(pos.y - startDragPos.y)))
        {
            startDragging = true;
            // Re-anchoring here makes the map start from zero offset instead of jumping by the
            // distance already travelled.
            startDragPos = pos;
            // Stops the page list from scrolling while the map is dragged sideways; restored on
            // release.
            uiRegionMap.pageList.DragScrollDisabled = true;
        }
        if (startDragging)
        {
            // The offset is measured from the re-anchored start, not the last frame, so the parent
            // gets the total swipe distance.
            uiRegionMap.DragMapHorizontally(pos.x - startDragPos.x);
        }
    }
}
