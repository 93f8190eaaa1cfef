/*
 * Shows one chapter award row: an icon and text for the award kind, a title built from the id, and
 * either a claim button (enabled or disabled) or a completed mark. A click when no other claim is
 * under way sets ActivityMan's shared in-progress flag and commits the award. It then marks the
 * row complete and plays the award, card and item reveals. Last, it broadcasts card and activity
 * changes and clears the flag. DataUpdate runs the one-time setup itself, so it can be called
 * before Unity's Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class GUIActivityChapterListItem : UIListItem {

    public GameObject   chapterIcon;
    public GameObject   chapterCompleteFlag;
    public UILabel      title;
    public UILabel      content;
    public Collider     btnOK;

    private GUICardIcon uiIcon;
    private bool started = false;
    /// <summary>
    /// Both fields take item.id in DataUpdate. awardId is sent with the commit, and awardChapter
    /// goes into the reveal tip text.
    /// </summary>
    private int awardChapter = -1;
    private int awardId = 0;

    public override void DataUpdate(object conf) {
        this.Start();
        DataChapterAwardItem item = conf as DataChapterAwardItem;
        awardChapter = item.id;
        awardId = item.id;
        // Only the first positive reward kind, in the order cash, money, friend points, item,
        // card, sets the icon and text. For example, cash 0 and money 50 shows the money icon and
        // the money label followed by ": 50". If none is positive, the icon and content keep what
        // an earlier entry set.
        if(item.cash > 0) {
            uiIcon.SetAtlasAndSprite(Config.systemicons[SystemIconType.ICON_CASH]);
            content.SetTextEx("mainmenu.role.getaward.coin".L() + ": " + item.cash.ToString());
        } else if(item.money > 0) {
            uiIcon.SetAtlasAndSprite(Config.systemicons[SystemIconType.ICON_MONEY]);
            content.SetTextEx("mainmenu.role.getaward.money".L()+ ": " + item.money.ToString());
        } else if(item.friendpoint > 0) {
            uiIcon.SetAtlasAndSprite(Config.systemicons[SystemIconType.ICON_FRIEND_POINT]);
            content.SetTextEx("mainmenu.role.getaward.friendpoint".L() + ": " + item.friendpoint.ToString());
        } else if(item.itemId > 0) {
            ConfItem confItem = item.ConfItem;
            // A config with no icon shows the empty-card placeholder instead.
            if(confItem.icon == null) {
                uiIcon.SetNullCard();
            } else {
                uiIcon.SetAtlasAndSprite(confItem.icon);
            }
			content.SetTextEx(confItem.tips.L());
        } else if(item.card_id > 0) {
            ConfCard confCard = item.ConfCard;
            if(confCard.icon == null) {
                uiIcon.SetNullCard();
            } else {
                uiIcon.SetAtlasAndSprite(confCard.icon);
            }
			content.SetTextEx(confCard.description.L());
        }
		title.SetTextEx("mainmenu.activity.chapter.item.title".L(item.id));

        // Valid-and-unclaimed shows an enabled button and invalid shows a disabled button. Any
        // other type hides the button and shows the completed flag.
        if(item.type == DataChapterAwardItem.ChapterAwardType.AwardValidAndUnGot) {
            btnOK.SetActiveEx(true);
            btnOK.SetButtonEnabledEx(true, false);
            chapterCompleteFlag.SetActiveEx(false);
        } else if(item.type == DataChapterAwardItem.ChapterAwardType.AwardInvaild) {
            btnOK.SetActiveEx(true);
            btnOK.SetButtonEnabledEx(false, false);
            chapterCompleteFlag.SetActiveEx(false);
        } else {
            btnOK.SetActiveEx(false);
            chapterCompleteFlag.SetActiveEx(true);
        }
    }

    private void Start() {
        if(started) {
            return;
        }
        started = true;

        uiIcon = chapterIcon.GetComponentEx<GUICardIcon>(ErrorBehaviour.LogError);
        btnOK.OnClick(OnSubmit);
    }
    
    private void OnSubmit() {
        // This flag is shared by every chapter row and the collect panel, so only one award claim
        // runs at a time.
        if(!Bean<ActivityMan>.Instance.ActivtyAwardGoing) {
            Co.Start(SubmitGotAward());
        }
    }

    private IEnumerator SubmitGotAward() {
        if(started) {
            Bean<ActivityMan>.Instance.ActivtyAwardGoing = true;
            // The trackers are made before the commit and asked after it which awards, cards and
            // items to reveal.
            TransferCardPackTracker ct = new TransferCardPackTracker();
            TransferItemPackTracker it = new TransferItemPackTracker();
            AwardTracker at = new AwardTracker();
            yield return Bean<ActivityMan>.Instance.CommitChapterAward(awardId).Wait();
            // Marks the row as claimed as soon as the commit wait finishes.
            btnOK.SetActiveEx(false);
            chapterCompleteFlag.SetActiveEx(true);
            string tip = "mainmenu.itemshowfly.from.activity.chapter".L(awardChapter.ToString());
            yield return at.ShowIfAnyAwardGot(tip, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
            yield return ct.ShowNewCardsGot(tip);
            yield return it.ShowNewItemsGot(tip);
            // Change events go out after all reveals finish. The activity change makes any
            // listening GUIActivityChapter rebuild its rows and any listening GUIActivity refresh
            // its badges.
            Bean<CardMan>.Instance.BroadCastChangeEvent();
            Bean<ActivityMan>.Instance.NotifyActivityDataChange();
            // The flag is cleared last, so new claims stay blocked through the whole reveal
            // sequence.
            Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
        } else {
            yield return null;
        }
    }
}
