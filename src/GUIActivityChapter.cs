/*
 * Lists the chapter awards from GameData in a pooled UIGrid and rebuilds the whole list each time
 * ActivityMan reports a data change while the panel is enabled. OnEnable runs the one-time setup,
 * rebuilds and then subscribes; OnDisable unsubscribes. After each rebuild, the next LateUpdate
 * moves the scroll bar to the position the chapter award data gives and asks the grid to
 * reposition.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;

public class GUIActivityChapter : MonoBehaviour {

    public GameObject rootChapterList;
    public GameObject listItemTemplate;
    public UIScrollBar listScrollBar;

    private bool isStarted;
    private UIGrid uiChapterItemGrid;
    private GameObjectPool pool;
    private bool hasSetDefaultMove;
    private GameData data;

    private List<GUIActivityChapterListItem> chapterItems = new List<GUIActivityChapterListItem>();

    private void Start() {
        if(isStarted) {
            return;
        }
        isStarted = true;

        data = Bean<GameData>.Instance;

        uiChapterItemGrid = rootChapterList.GetComponentEx<UIGrid>(ErrorBehaviour.LogError);
        if(uiChapterItemGrid != null && listItemTemplate != null) {
            // The pool copies the template, which is then hidden so that only pooled copies show
            // in the list.
            pool = new GameObjectPool(listItemTemplate);
        }
        listItemTemplate.SetActiveEx(false);
    }

    protected void OnDestroy() {}

    protected void OnEnable() {
        this.Start();
        // Rebuilding before subscribing makes the list current on every enable, not only after the
        // next data change.
        OnActivityChanged();
        Bean<ActivityMan>.Instance.OnActivityDataChange += OnActivityChanged;
    }

    protected void OnDisable() {
        Bean<ActivityMan>.Instance.OnActivityDataChange -= OnActivityChanged;
    }

    void LateUpdate() {
        // The scroll position is applied once per rebuild. OnActivityChanged clears
        // hasSetDefaultMove and this sets it again, after the rebuilt items exist.
        if(listScrollBar != null && !hasSetDefaultMove) {
            listScrollBar.scrollValue = data.net.chapterawards.GetScrollBarPos();
            hasSetDefaultMove = true;
            uiChapterItemGrid.repositionNow = true;
        }
    }
    
    private void OnActivityChanged() {
        hasSetDefaultMove = false;
        if(rootChapterList == null || uiChapterItemGrid == null) {
            return;
        }
        // 重置列表
        int oldCount = chapterItems.Count;
        // Returns every live row to the pool in reverse order, deactivating each row first. Slots
        // set to null are skipped on later passes.
        for(int idx = oldCount - 1; idx >= 0; idx--) {
            if(chapterItems[idx] != null) {
                chapterItems[idx].gameObject.SetActive(false);
                pool.Dealloc(chapterItems[idx].gameObject);
                chapterItems[idx] = null;
            }
        }
        // 重新填充
        foreach(DataChapterAwardItem awardItem in data.net.chapterawards.All) {
            GameObject itemObj = pool.Alloc();
            itemObj.SetActiveEx(false);
            if(itemObj != null) {
                GUIActivityChapterListItem item = itemObj.GetComponentEx<GUIActivityChapterListItem>(ErrorBehaviour.LogError);
                if(item != null) {
                    item.DataUpdate(awardItem);
                    chapterItems.Add(item);
                    rootChapterList.AddChild(itemObj);
                    itemObj.SetActive(true);
                }
            }
        }
        uiChapterItemGrid.repositionNow = true;
    }
}
