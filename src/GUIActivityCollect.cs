/*
 * Runs the collection-award panel: a pooled list of card gallery groups with at least one card
 * collected, the chosen group's name, description and member cards, and its award with a claim
 * button. OnEnable does the one-time setup, builds a fresh GalleryGroupList with OnChooseGroup as
 * its choose callback, redraws and subscribes to card pack changes. OnDisable unsubscribes and
 * asks ActivityMan to clear and save the award new-flags. Each redraw runs in a fixed order:
 * refresh group state, rebuild the group rows (which may pick a default group), then the member
 * cards and the award. Claims go through CardMan and share ActivityMan's in-progress flag with the
 * chapter rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;

public class GUIActivityCollect : MonoBehaviour {

    public UILabel      groupName;
    public GameObject   awardCard;
    public GameObject   awardCardNum;
    public UILabel      awardCardNumLabel;
    public Collider     awardButton;
    public GameObject   awardGotFlag;
    public UIScrollBar  listScrollBar;
    public UILabel      groupDesc;
    public GameObject   rootGroupList;
    public GameObject   listGroupItemTemplate;
    /// <summary>
    /// These are fixed member card slots. UpdateGalleryUI fills them in order and hides the slots
    /// left over.
    /// </summary>
    public GameObject[] cardMembers;

    private bool                                    isStarted;
    private GameData                                data;
    private UIGrid                                  uiGroupListGrid;
    private GameObjectPool                          pool;
    private GalleryGroupList                        groupList;
    private GUICardItemSimple                       uiAwardIcon;
    /// <summary>
    /// The chosen group id, where 0 means none is chosen yet. AllocNewGroupUIItems then picks the
    /// first group with any collected card.
    /// </summary>
    private int                                     chooseGroupId;
    private CmdGallery.CardGalleryGroup             curGroup;
    /// <summary>
    /// Passed to each new GalleryGroupList, which is built from it on every enable.
    /// </summary>
    private CmdGallery                              cmd = new CmdGallery();

    private List<GUIGalleryGroupListItem>           uiGroupItems = new List<GUIGalleryGroupListItem>();
    private List<GUIGalleryItemListItem>            uiMemberItems = new List<GUIGalleryItemListItem>();

    private void Start() {
        if(isStarted) {
            return;
        }
        isStarted = true;
        InitNoneUIMember();
        InitUIMember();
        InitEvents();
    }

    private void InitNoneUIMember() {
        if(cmd == null) {
            cmd = new CmdGallery();
        }
        chooseGroupId = 0;
    }

    private void InitUIMember() {
        uiAwardIcon = awardCard.GetComponentEx<GUICardItemSimple>(ErrorBehaviour.LogError);
        int count = cardMembers.Length;
        for(int idx = 0; idx < count; idx++) {
            if(cardMembers[idx] != null) {
    			GUIGalleryItemListItem item = cardMembers[idx].GetComponentEx<GUIGalleryItemListItem>(ErrorBehaviour.LogError);
				uiMemberItems.Add(item);
            }
        }
        uiGroupListGrid = rootGroupList.GetComponentEx<UIGrid>(ErrorBehaviour.LogError);
        if(uiGroupListGrid != null && listGroupItemTemplate != null) {
            pool = new GameObjectPool(listGroupItemTemplate);
        }
        listGroupItemTemplate.SetActiveEx(false);
    }
    
    private void InitEvents() {
        // Clearing earlier handlers before binding leaves exactly one handler for each event.
        awardButton.ResetOnClick();
        awardCard.ResetOnHoldHover();
        awardCard.ResetOnClick();
        awardButton.OnClick(() => { OnSubmit(); });
        // Holding or hovering over the award card shows its tip while true and hides it on false.
        // A click shows it with forClick set.
        awardCard.OnHoldHover((bool v) => { SetAwardTipVisible(v); });
        awardCard.OnClick(() => { SetAwardTipVisible(true, true); });
    }

    protected void OnDestroy() {

    }

    protected void OnEnable() {
        this.Start();
        // A new list on each enable picks up the current gallery data. chooseGroupId is kept
        // across enables, because Start runs only once.
        groupList = new GalleryGroupList(cmd, OnChooseGroup);
        OnUpdateUI();
        Bean<CardMan>.Instance.OnCardPackChange += OnCardPackChange;
    }
    
    protected void OnDisable() {
        Bean<CardMan>.Instance.OnCardPackChange -= OnCardPackChange;
        Bean<ActivityMan>.Instance.ClearAwardFlagNewCountAndSaveIfNeed();
    }

    private void OnChooseGroup(int groupId) {
        // Ids are asserted to run from 1 to Count. Choosing the group that is already chosen
        // returns without a redraw.
        Global.Assert(groupId > 0 && groupId <= groupList.Count);
        if(chooseGroupId == groupId) {
            return;
        }
        chooseGroupId = groupId;
        curGroup = groupList[chooseGroupId] as CmdGallery.CardGalleryGroup;
        OnUpdateUI();
    }

    private void OnCardPackChange() {
        OnUpdateUI();
    }

    private void OnSubmit() {
        if(!Bean<ActivityMan>.Instance.ActivtyAwardGoing) {
            Co.Start(SubmitGotAward());
        }
    }

    private IEnumerator SubmitGotAward() {
        if(isStarted) {
            Bean<ActivityMan>.Instance.ActivtyAwardGoing = true;
            TransferCardPackTracker ct = new TransferCardPackTracker();
            TransferItemPackTracker it = new TransferItemPackTracker();
            AwardTracker at = new AwardTracker();
            // Commits the award for the chosen group. UI changes and reveals run only when the
            // result is accepted, but the in-progress flag is cleared either way.
            WaitResult<CommitResult> commitResult = Bean<CardMan>.Instance.CommitGalleryAward(chooseGroupId, null);
            yield return commitResult.Wait();
            if(commitResult.Result.IsAccpeted) {
                // 更新UI和数据
                awardGotFlag.SetActiveEx(true);
                // The got flag is shown and its ThrowCurve animation finishes before the claim
                // button is hidden.
                yield return AnimationController.Transform.ThrowCurve(awardGotFlag, Vector3.zero, 3f, Vector3.zero, Vector3.zero, 1f, 0.3f);
                awardButton.SetActiveEx(false);
                yield return at.ShowIfAnyAwardGot(string.Empty, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
                yield return ct.ShowNewCardsGot(string.Empty);
                yield return it.ShowNewItemsGot(string.Empty);
                Bean<CardMan>.Instance.BroadCastChangeEvent();
                Bean<ActivityMan>.Instance.NotifyActivityDataChange();
            }
            Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
        } else {
            yield return null;
        }
    }

    private void OnUpdateUI() {
        // Nothing is drawn until OnEnable has built groupList; an event that arrives earlier
        // returns here.
        if(groupList == null) {
            return;
        }
        RefreshGroupItemState();
        UpdateGroupUI();
        UpdateGalleryUI();
        UpdateAwardUI();
    }

    private void RefreshGroupItemState() {
        groupList.RefreshSelf(chooseGroupId);
    }

    /// <summary>
    /// The row rebuild must run before AssignCurGroup, because AllocNewGroupUIItems can set
    /// chooseGroupId to a default. The name and description then read the group just assigned.
    /// </summary>
    private void UpdateGroupUI() {
        if(this.rootGroupList == null || this.listGroupItemTemplate == null) {
            return;
        }
        // 重置列表
        DeallocOldGroupUIItems();
        // 重新填充
        AllocNewGroupUIItems();
        // 重置滑动条
        ResetGroupScrollBarIfNull();
        // 对应组
        AssignCurGroup();
        // 更新组名、描述
        UpdateGroupNameAndDesc();
    }

    private void UpdateGroupNameAndDesc() {
        if(curGroup != null) {
            this.groupName.SetTextEx(curGroup.GroupName());
            this.groupDesc.SetTextEx(curGroup.GroupDesc());
        } else {
            this.groupName.SetTextEx(string.Empty);
            this.groupDesc.SetTextEx(string.Empty);
        }
    }

    private void UpdateGalleryUI() {
        if(curGroup != null) {
            // Walks the group's cards alongside the slots. With 3 cards and 5 slots, slots 1 to 3
            // show cards and slots 4 and 5 are hidden; cards beyond the slot count are not shown.
            IEnumerator<CmdGallery.CardGalleryItem> cardGroup = curGroup.GetGalleryData().GetEnumerator();
            bool next = cardGroup.MoveNext();
            foreach(GUIGalleryItemListItem item in this.uiMemberItems) {
                if(next) {
					item.gameObject.SetActive(true);
                    item.SetIcon(cardGroup.Current);
                    next = cardGroup.MoveNext();
                } else {
                    item.gameObject.SetActive(false);
                }
            }
        } else {
            foreach(GUIGalleryItemListItem item in this.uiMemberItems) {
                item.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateAwardUI() {
        if(curGroup != null) {
            string tipNum = string.Empty;
            // AwardIcon returns the icon and writes the count text into tipNum.
            uiAwardIcon.SetIcon(curGroup.AwardIcon(out tipNum), true);
            awardCardNumLabel.SetTextEx(tipNum);
            // The claim button shows only for an unclaimed award when every card in the group is
            // collected, so 6 of 6 shows it and 5 of 6 does not. The got flag shows only for a
            // claimed award.
            awardButton.SetActiveEx((curGroup.GetAwardState() == DataCardGallery.CardGalleryAwardState.UnGot) && (curGroup.GroupGotCount() == curGroup.GroupMaxCount()));
            awardGotFlag.SetActiveEx(curGroup.GetAwardState() == DataCardGallery.CardGalleryAwardState.Got);
        } else {
            uiAwardIcon.SetEmpty();
            awardCardNumLabel.SetTextEx(string.Empty);
            awardButton.SetActiveEx(false);
            awardGotFlag.SetActiveEx(false);
        }
    }

    private void DeallocOldGroupUIItems() {
        int oldCount = uiGroupItems.Count;
        for(int idx = oldCount - 1; idx >= 0; idx--) {
            if(uiGroupItems[idx] != null) {
                uiGroupItems[idx].gameObject.SetActive(false);
                pool.Dealloc(uiGroupItems[idx].gameObject);
                uiGroupItems[idx] = null;
            }
        }
    }

    private void AllocNewGroupUIItems() {
        bool firstGroup = true;
        foreach(CmdGallery.CardGalleryGroup group in groupList) {
            // A group with no collected card gets no row and cannot become the default.
            if(group.GroupGotCount() < 1) {
                continue;
            }
            if(firstGroup) {
                // At the first qualifying group, if nothing is chosen yet, its id becomes the
                // choice and its entry is refreshed with that id.
                if(chooseGroupId < 1) {
                    chooseGroupId = group.Conf.id;
                    ((CmdGallery.CardGalleryGroup)groupList[chooseGroupId]).Refresh(chooseGroupId);
                }
                firstGroup = false;
            }
            GameObject itemObj = pool.Alloc();
            itemObj.SetActiveEx(false);
            if(itemObj != null) {
                GUIGalleryGroupListItem item = itemObj.GetComponentEx<GUIGalleryGroupListItem>(ErrorBehaviour.LogError);
                if(item != null) {
                    item.DataUpdate(group);
                    uiGroupItems.Add(item);
                    rootGroupList.AddChild(itemObj);
                    itemObj.SetActive(true);
                }
            }
        }
    }

    private void ResetGroupScrollBarIfNull() {
        if(curGroup == null) {
            // With no group chosen, the scroll bar is set to a fixed position. The grid is
            // repositioned in every case.
            listScrollBar.scrollValue = 0.02f;
        }
        uiGroupListGrid.repositionNow = true;
    }

    private void AssignCurGroup() {
        // With id 0, curGroup keeps its previous value, which starts as null.
        if(chooseGroupId > 0) {
            curGroup = groupList[chooseGroupId] as CmdGallery.CardGalleryGroup;
        }
    }

    /// <summary>
    /// The tip follows the group's award config. It shows an item tip if item_id is set, otherwise
    /// a card tip if card_id is set, otherwise a combined cash, money and friend point tip. No tip
    /// shows without a chosen group.
    /// </summary>
    private void SetAwardTipVisible(bool isVisible, bool forClick = false) {
        if (isVisible) {
            if (curGroup != null) {
                if (curGroup.Conf.item_id > 0) {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(Config.Get<ConfItem>(curGroup.Conf.item_id, true), curGroup.Conf.item_count), forClick, forClick, UIFollowTouchPosition.Direction.All);
                } else if (curGroup.Conf.card_id > 0) {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(Config.Get<ConfCard>(curGroup.Conf.card_id, true), curGroup.Conf.card_level), forClick, forClick, UIFollowTouchPosition.Direction.All);
                } else {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(curGroup.Conf.cash, curGroup.Conf.money, curGroup.Conf.friendpoint, 0 , 0, 0), forClick, false, UIFollowTouchPosition.Direction.All);
                }
            }
        } else {
            Bean<UITipMan>.Instance.HideIconTip();
        }
    }
}
