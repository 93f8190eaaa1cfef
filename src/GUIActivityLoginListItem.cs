/*
 * Fills one login award row: it picks an icon and text from the first non-empty reward kind, shows
 * the day title, and sets the claim button or the completed flag from the award state. A click
 * claims the award through ActivityMan unless an award claim is already in progress. After the
 * claim it plays the award, card and item popups, then broadcasts the card change and notifies
 * ActivityMan of the activity data change.
 */
using UnityEngine;
using System.Collections;
using Dravonix;
using Dravonix.Unity;

public class GUIActivityLoginListItem : UIListItem
{
    public GameObject    loginIcon;
    public GameObject    loginCompleteFlag;

    public UILabel       title;
	public UILabel       content;
    public Collider      btnOK;

    private GUICardIcon			uiIcon;
    private bool				started = false;

    /// <summary>
    /// Set by DataUpdate: awardId is sent when claiming, and awardDay goes into the popup tip. A
    /// value of -1 means the row has not been filled yet.
    /// </summary>
    private int					awardId		= 0;
    private int					awardDay	= -1;

    public GUIActivityLoginListItem()
    {
    }
    public override void DataUpdate(object conf)
    {
        // DataUpdate can run before Unity's Start, so it calls Start first to make sure uiIcon and
        // the click handler exist.
        Start();
        DataLoginAward item = conf as DataLoginAward;
        awardDay = item.day;
        ConfItem item_card  = item.ConfItem;
		ConfCard card_item = item.ConfCard;
        awardId = item.id;

        /* 现金 */
        if (item.cash > 0)
        {
            // Only the first positive amount is shown. For example, an award with cash 100 and
            // money 50 shows only the cash line.
            uiIcon.SetAtlasAndSprite(Config.systemicons[SystemIconType.ICON_LARGE_CASH], false);
            content.SetTextEx(Locale.L("mainmenu.role.getaward.coin") + ": " + item.cash);
        }
        /* 货币 */
        else if (item.money > 0)
        {
            uiIcon.SetAtlasAndSprite(Config.systemicons[SystemIconType.ICON_LARGE_MONEY], false);
            content.SetTextEx(Locale.L("mainmenu.role.getaward.money") + ": " + item.money);
        }
        /* 好友积分 */
        else if (item.friendpoint > 0)
        {
            uiIcon.SetAtlasAndSprite(Config.systemicons[SystemIconType.ICON_LARGE_FRIEND_POINT], false);
            content.SetTextEx(Locale.L("mainmenu.role.getaward.friendpoint") + ": " + item.friendpoint);
        }
        /* 奖励道具 */
        else if (item_card != null && item_card.icon != null)
        {
            // The item and card branches each need both the config and its icon; when none of the
            // five cases matches, the icon is set to the null card.
            uiIcon.SetAtlasAndSprite(item_card.icon, false);
            content.SetTextEx(Locale.L(item_card.tips));
        }
        /* 奖励卡片 */
		else if (card_item != null && card_item.icon != null)
		{
			uiIcon.SetAtlasAndSprite(card_item.icon, false);
			content.SetTextEx(card_item.Name);
		}
        else
        {
			uiIcon.SetNullCard();
        }

		title.SetTextEx(Locale.L("mainmenu.activity.login.item.title", item.day));

        // There are three states: claimable shows an enabled button, invalid shows a disabled
        // button, and any other state hides the button and shows the completed flag.
        if (item.type == DataLoginAward.LoginAwardType.AwardValidAndUnGot)
        {
            btnOK.SetActiveEx(true);
            btnOK.SetButtonEnabledEx(true, false);
            loginCompleteFlag.SetActiveEx(false);
        }
        else if (item.type == DataLoginAward.LoginAwardType.AwardInvaild)
        {
            btnOK.SetActiveEx(true);
            btnOK.SetButtonEnabledEx(false, false);
            loginCompleteFlag.SetActiveEx(false);
        }
        else
        {
            btnOK.SetActiveEx(false);
            loginCompleteFlag.SetActiveEx(true);
        }
    }

    void Start()
    {
        if (started) return;
        started = true;

		uiIcon = loginIcon.GetComponentEx<GUICardIcon>(ErrorBehaviour.LogError);
					
		btnOK.OnClick(OnSubmit);
    }

    void OnSubmit()
    {
        // The gift code and sign panels also set ActivtyAwardGoing, so a click here is ignored
        // while any of their claims is running.
        if (!Bean<ActivityMan>.Instance.ActivtyAwardGoing)
        {
            Co.Start(SubmitGotAward(), null);
        }
    }

    IEnumerator SubmitGotAward()
    {
        if (started)
        {
            Bean<ActivityMan>.Instance.ActivtyAwardGoing = true;

            TransferCardPackTracker ct = new TransferCardPackTracker();
            TransferItemPackTracker it = new TransferItemPackTracker();
            AwardTracker at = new AwardTracker();

            yield return Dravonix.Bean<ActivityMan>.Instance.CommitLoginDayAward(awardId).Wait();

            // The row switches to the completed look as soon as the commit finishes, before the
            // popups play.
            btnOK.SetActiveEx(false);
            loginCompleteFlag.SetActiveEx(true);

            string tip = Locale.L("mainmenu.itemshowfly.from.activity.login", awardDay.ToString());
            yield return at.ShowIfAnyAwardGot(tip, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
            yield return ct.ShowNewCardsGot(tip);
            yield return it.ShowNewItemsGot(tip);
            Dravonix.Bean<Dravonix.CardMan>.Instance.BroadCastChangeEvent();
            // Subscribers to ActivityMan's data change event can refresh from this notice. The
            // shared flag is cleared only after all the popups have finished.
            Dravonix.Bean<ActivityMan>.Instance.NotifyActivityDataChange();
            Dravonix.Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
        }
        else
        {
            yield return null;
        }
    }
}
