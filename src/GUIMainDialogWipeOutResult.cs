/*
 * Shows the rewards of a dungeon wipe-out as an element of a UI stack. Show runs the one-time
 * Start, which caches the drop icons and wires the OK button, then stores the command and stack,
 * activates the object, starts the result coroutine with its breaker and registers for escape
 * handling. The coroutine fills the labels and drop icons and then breaks its own breaker. OK, the
 * cancel collider and escape all lead to OnCancelClick, which pops the stack only after that
 * breaker is broken. Hide clears the stored state and unregisters from escape handling.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class GUIMainDialogWipeOutResult : MonoBehaviour,IUIEscapeReceivor,IUIElem {

    public UILabel txtExtraMoney;
    public UILabel txtExtraFriendPoint;
    public UILabel txtExp ;
    public UILabel txtMoney;

    public Collider cancelCollider;
    public Collider btnOk;
    public UIStatus dropStatus;
    public GameObject listRoot;

    /// <summary>
    /// Null entries are skipped when components are cached, so the slot list can be shorter than
    /// this array.
    /// </summary>
    [HasComponent(typeof(GUICardItemBag))]
    public GameObject[] dropList;



	private WaitResult<bool> wait;

    private readonly List<GUICardItemBag> uiGainAwards = new List<GUICardItemBag>();

    #region data
    private bool isStarted = false;
    private GUIMainDialogWipeOutResult.Cmd cmd;
    #endregion
    
    #region init
    private void Start() {
        if (isStarted) {
            return;
        }
        isStarted = true;

        ExtractComponents();
        InitEvents();
    }

    private void ExtractComponents() {
        int itemCount = dropList.Length;
        for (int i = 0; i < itemCount; i++) {
            if (dropList[i] != null) {
                GUICardItemBag gUICardItemBag = dropList[i].GetComponentEx<GUICardItemBag>();
                uiGainAwards.Add(gUICardItemBag);
            }
        }
    }

    private void InitEvents() {
        btnOk.ResetOnClick();
        btnOk.OnClick(OnBtnOk);
    }

    private void OnBtnOk() {
        OnCancelClick();
    }
    #endregion

    #region is receive escape
    public bool OnEscape() {
        OnCancelClick();
        return true;
    }
    #endregion

    #region mono
    /// <summary>
    /// Rewires the cancel collider each time the object is enabled; on disable, any tip opened from
    /// the drop icons is hidden.
    /// </summary>
    protected void OnEnable() {
        RefreshCommonColliderClick();
    }
    protected void OnDisable() {
        Bean<UITipMan>.Instance.HideIconTip();
    }

    private void RefreshCommonColliderClick() {
        cancelCollider.ResetOnClick();
        cancelCollider.OnClick( OnCancelClick);
    }
    #endregion

    #region cancel
    private void OnCancelClick() {
        // Clicks and escape are ignored while the result coroutine still runs. With no breaker at
        // all, the dialog can close.
        if( wipeOutBreaker != null && !wipeOutBreaker.isBroken ){
            return;
        }


        // The stack is null before Show and after Hide, and then nothing is popped.
        if (stack != null) {
            stack.PopAndReturn();
        }
    }
    #endregion

    private readonly static Type[] COMMAND_TYPES = new Type[] { typeof(Cmd) };
	private UIStack stack;
    private Co.Breaker wipeOutBreaker;
    
    public void Show(System.Object command, UIStack stack, System.Object lastResult) {
        Start();
        cmd = command as Cmd;
        this.stack = stack;

        gameObject.SetActiveEx(true);

        Co.Start(PlayWipeOutResultAnimation(), out wipeOutBreaker);

        Singleton<UIEscapeMan>.Instance.Push(this);
    }

    public System.Collections.IEnumerator PlayAnimation(UIElemAnimation anim) {
        yield break;
    }

    public ICollection<Type> GetCommandTypes() {
        return COMMAND_TYPES;
    }

    public void Hide() {
        gameObject.SetActiveEx(false);
        stack = null;
        cmd = null;
        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public System.Object Command {
        get {
            return cmd;
        }

    }



    /// <summary>
    /// Each amount is prefixed with "X", and extra money is card_exp times 5, so a card_exp of 12
    /// shows "X60". Breaking the breaker at the end is what lets OnCancelClick close the dialog.
    /// </summary>
    public IEnumerator PlayWipeOutResultAnimation() {
		Start();
        txtExp.SetTextEx("X" + cmd.dataDungeon.award.exp);
        txtMoney.SetTextEx("X" + cmd.dataDungeon.award.money);
        RefreshDropsIcons();
        txtExtraMoney.SetTextEx("X" + cmd.dataDungeon.award.card_exp*5);
        txtExtraFriendPoint.SetTextEx("X" + cmd.dataDungeon.award.friendpoint);

		if (wipeOutBreaker != null) {
			wipeOutBreaker.Break();
		}

        yield return null;
    }
    /// <summary>
    /// A drop counts as a card when cardId is positive, otherwise as an item when both id and count
    /// are positive. dropStatus gets the total capped at 5, so 7 drops give 5. Cards fill the first
    /// slots, items follow and the remaining slots are emptied. For example, 4 slots, 1 card and 2
    /// items give card, item, item, empty. Awards beyond the slot count are not shown.
    /// </summary>
    private void RefreshDropsIcons() {

        List<DataCard> cardAwards = new List<DataCard>();
        List<DataItem> itemAwards = new List<DataItem>();
        foreach (DataDungeon.BattleAndDrop battleDrop in cmd.dataDungeon.battleAndDrops) {
            if (battleDrop.drop != null) {
                if (battleDrop.drop.cardId > 0) {
                    cardAwards.Add(new DataCard(0, battleDrop.drop.cardId, battleDrop.drop.cardLevel));
                }else if (battleDrop.drop.itemId > 0 && battleDrop.drop.itemCount > 0) {
                    itemAwards.Add(new DataItem(battleDrop.drop.itemId,battleDrop.drop.itemCount));
                }
            }
        }
        int glen = uiGainAwards.Count;
        int clen = cardAwards.Count;
        int ilen = itemAwards.Count;

        int gainAwardListLen = clen + ilen;
        dropStatus.CurrentStatus = (gainAwardListLen < 6 ? gainAwardListLen : 5);
        int uiGainCardsPos = 0;
        for (; uiGainCardsPos < glen;  ) {
            if (uiGainCardsPos < clen) {
                // A fresh local per iteration gives each click and hover closure its own card; a
                // click opens a tip with true as its first flag, and a hover opens or clears it
                // with null.
                DataCard cardAward = cardAwards[uiGainCardsPos];
                uiGainAwards[uiGainCardsPos].SetIcon(IconUtils.ToDisplayIconEx(cardAwards[uiGainCardsPos]));
                uiGainAwards[uiGainCardsPos].ResetOnClick();
                uiGainAwards[uiGainCardsPos].OnClick(() =>
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(cardAward), true, false, UIFollowTouchPosition.Direction.All);
                });
                uiGainAwards[uiGainCardsPos].ResetOnHoldHover();
                uiGainAwards[uiGainCardsPos].OnHoldHover((b =>
                {
                    Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.CardIconTip(cardAward) : null, false, false, UIFollowTouchPosition.Direction.All);
                }));
            } else {
                // The loop stops here, leaving uiGainCardsPos at the card count, and the item loop
                // starts from that slot.
                break;
            }
            uiGainCardsPos += 1;
        }

        int uiGainItemPos = 0;
        for (; uiGainCardsPos < glen; uiGainItemPos++, uiGainCardsPos++) {
            if (uiGainItemPos < ilen) {
                DataItem itemAward = itemAwards[uiGainItemPos];
                uiGainAwards[uiGainCardsPos].SetIcon(IconUtils.ToDisplayIconEx(itemAwards[uiGainItemPos]));
                uiGainAwards[uiGainCardsPos].ResetOnClick();
                uiGainAwards[uiGainCardsPos].OnClick(() =>
                {
                    Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(itemAward), true, false, UIFollowTouchPosition.Direction.All);
                });
                uiGainAwards[uiGainCardsPos].ResetOnHoldHover();
                uiGainAwards[uiGainCardsPos].OnHoldHover((b =>
                {
                    Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.ItemIconTip(itemAward) : null, false, false, UIFollowTouchPosition.Direction.All);
                }));
            }else {
                break;
            }

        }
        // Slots left after cards and items are cleared so a reused dialog shows no old drops.
        for (; uiGainCardsPos < glen; uiGainCardsPos++ ) {
            uiGainAwards[uiGainCardsPos].SetEmpty();
        }


        
    }

    /// <summary>
    /// Command that Show accepts; its DataDungeon supplies the award amounts and the per-battle
    /// drops shown in the dialog.
    /// </summary>
    public class Cmd {
        public DataDungeon dataDungeon;

        public Cmd(DataDungeon dataDungeon) {
            this.dataDungeon = dataDungeon;
        }
    }
}
