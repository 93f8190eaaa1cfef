/*
 * Shows a dialog that links a card, a soul stone or an equipment item to the dungeons it can be
 * obtained from. Show receives a command and passes it to HandleCommand, first converting either
 * of the two scene command types into a Cmd through HandleSpecialCommand. HandleCommand then picks
 * one of three refresh routines by Cmd.state. Each refresh resets the widgets to an empty state:
 * the list is hidden, the placeholder is shown and the name reads "Unknown". It then fills in the
 * name, icon, soul stone progress and dungeon list from config. The UIStack given to Show is kept
 * until Hide so that cancel, OK and icon clicks can pop or clear it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;

public class GUIMainDialogCardLink : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    /// <summary>
    /// Request for one display; state picks the mode and which fields are read: cardId, stoneNow
    /// and stoneNeed in the by-card mode, stoneId in the by-stone mode, itemId in the equipment
    /// mode.
    /// </summary>
    public class Cmd
    {
        public SHOW_STATE state;
        public int cardId;
        public int itemId;
        public int stoneId;
        public int stoneNow;
        public int stoneNeed;
    }

    public class Result
    {
        public bool success;
    }

    public UILabel title;
    public UILabel cardname;
    public GameObject cardicon;
    public UILabel chipbar;

    /// <summary>
    /// Placeholder panel shown when no dungeon list is available; nulllabel inside it carries the
    /// extra source text from the suite or item.
    /// </summary>
    public GameObject nullinfo;
    public UILabel nulllabel;

    public UIList uidungeonlist;

    public Collider btnOK;
    public Collider cancelCollider;

    public UISlider bar_count;

    public enum SHOW_STATE
    {
        STATE_CARD_STONE_LINK_BY_CARD_ID,
        STATE_CARD_STONE_LINK_BY_STONE_ID,
        STATE_EQUIP_STONE_LINK
    }

    /// <summary>
    /// Guards Start, which Show also calls directly, so the icon lookup and click bindings happen
    /// once even when Unity later runs Start itself.
    /// </summary>
    private bool started;
    private Cmd cmd;
    private UIStack stack;
    private GUICardItemNormal uiIcon;

    void Start()
    {
        if (started)
        {
            return;
        }

        started = true;

        // Show calls Start before handling a command, so uiIcon is resolved before any refresh
        // uses it, even if Unity has not yet run Start.
        uiIcon = this.cardicon.GetComponentEx<GUICardItemNormal>();

        // Clears the dungeon list; the OK button is bound to the same handler as cancel, so both
        // close the dialog with a null result.
        uidungeonlist.SetData(null);
        UIEventUtils.OnClick(cancelCollider, this.OnCancelClick);
        UIEventUtils.OnClick(btnOK, this.OnCancelClick);
    }

    #region UI event
    public bool OnEscape()
    {
        OnCancelClick();
        return true;
    }

    protected void OnEnable()
    {
        // Resetting before binding keeps a single cancel handler even though Start also binds it
        // and the dialog may be enabled many times.
        this.RefreshCommonColliderClick();
    }

    protected void OnDisable()
    {
        // Closes any icon tip still shown when the dialog is disabled.
        Bean<UITipMan>.Instance.HideIconTip();
    }
    #endregion

    private void RefreshCommonColliderClick()
    {
        UIEventUtils.ResetOnClick(this.cancelCollider);
        UIEventUtils.OnClick(this.cancelCollider, this.OnCancelClick);
    }

    private void OnCancelClick()
    {
        // After Hide the stack is null, so a late click has no effect instead of popping another
        // element.
        if (null != stack)
        {
            stack.PopAndReturn(null);
        }
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();

        this.stack = stack;

        this.gameObject.SetActiveEx(true);
        // Registered here and removed in Hide, so escape reaches OnEscape only while the dialog is
        // shown.
        Singleton<UIEscapeMan>.Instance.Push(this);

        // A Cmd is used directly and the two scene command types are converted first; anything
        // else is logged and the main menu navigator goes back, leaving this dialog without
        // content.
        if (command is Cmd)
        {
            HandleCommand(command as Cmd);
        }
        else if (!HandleSpecialCommand(command))
        {
            LogMan.Warning("GUIMainDialogCardLink cannot handle cmd " + command + " (" + command.GetType() + ")");

            Bean<SceneMainMenu>.Instance.NavigatorReturn();
        }
    }

    public void OnClickItem()
    {

    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    public ICollection<Type> GetCommandTypes()
    {
        // Command types the UI stack may route here; the two non-Cmd types must match the branches
        // in HandleSpecialCommand.
        return new Type[]{ typeof(Cmd), typeof(GUIDialogCardLinkShowCardStoneLink), typeof(GUIDialogCardLinkShowEquipStoneLink) };
    }

    public void Hide()
    {
        this.gameObject.SetActiveEx(false);
        // Clearing stack and cmd makes Command return null and stops the click handlers from
        // touching the stack.
        stack = null;

        this.cmd = null;

        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public object Command
    {
        get
        {
            return cmd;
        }
    }

    private bool HandleSpecialCommand(object special)
    {
        if (special is GUIDialogCardLinkShowCardStoneLink)
        {
            var scene = special as GUIDialogCardLinkShowCardStoneLink;
            HandleCommand(UIDialogCardLinkCmd.FormatShowCardStoneLink(scene));
            return true;
        }
        else if (special is GUIDialogCardLinkShowEquipStoneLink)
        {
            var scene = special as GUIDialogCardLinkShowEquipStoneLink;
            HandleCommand(UIDialogCardLinkCmd.FormatShowEquipStoneLink(scene));
            return true;
        }

        // Any unrecognised type returns false, which makes Show log a warning and navigate back.
        return false;
    }

    private void HandleCommand(Cmd cmd)
    {
        // Stored before the refresh because every refresh routine reads this.cmd instead of taking
        // a parameter; an unknown state stores the command but changes no widget.
        this.cmd = cmd;

        switch (cmd.state)
        {
            case SHOW_STATE.STATE_CARD_STONE_LINK_BY_CARD_ID:
                {
                    RefreshCardStoneLinkShowByCardId();
                }
                break;
            case SHOW_STATE.STATE_CARD_STONE_LINK_BY_STONE_ID:
                {
                    RefreshCardStoneLinkShowByStoneId();
                }
                break;
            case SHOW_STATE.STATE_EQUIP_STONE_LINK:
                {
                    RefreshEquipStoneLinkShow();
                }
                break;
            default:
                break;
        }
    }

    private void RefreshCardStoneLinkShowByCardId()
    {
        bar_count.SetActiveEx(true);
        // Progress comes straight from the command. A need of zero or less shows the max-star
        // text, and the slider is 1 for a need of zero, which also avoids dividing by zero.
        // Multiplying by 1f makes the division floating point, so 3 of 10 gives 0.3 instead of the
        // integer 0.
        this.chipbar.SetTextEx(cmd.stoneNeed <= 0 ? Locale.L("mainmenu.cardevolve.maxstar") : cmd.stoneNow + "/" + cmd.stoneNeed);
        this.bar_count.sliderValue = cmd.stoneNeed == 0 ? 1f : 1f * cmd.stoneNow / cmd.stoneNeed;
        // Reset to the empty state first; later steps overwrite these values only when config data
        // is found.
        uidungeonlist.SetActiveEx(false);
        this.nullinfo.SetActiveEx(true);
        this.cardname.SetTextEx("Unknown");
        ConfCard confCard = Config.Get<ConfCard>(cmd.cardId);

        if (null != confCard)
        {
            cardname.SetTextEx(confCard.Name);

            // A temporary DataCard for the configured card id, used only to build the icon and as
            // the target of the card view navigation.
            DataCard card = new DataCard(0, cmd.cardId, 1, 0, 0, 0, 0, 0, 0);

            // Both callbacks clear the whole UI stack at once and open the card view for this
            // card; the second one also returns true.
            uiIcon.SetIcon(IconUtils.ToDisplayIconEx(card, null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, delegate
            {
                if (null != stack)
                {
                    stack.ClearImmediate();
                }

                Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(card);

            }, () =>
            {
                if (null != stack)
                {
                    stack.ClearImmediate();
                }

                Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(card);

                return true;
            }, null));

            // Without a suite the placeholder stays visible with whatever text nulllabel already
            // had.
            ConfCardSuite cardSuite = Bean<CardMan>.Instance.GetCardSuite(confCard.id);
            if (null != cardSuite)
            {
                this.nulllabel.SetTextEx(Locale.L(cardSuite.extra_source_text));

                List<ConfDungeon> source = cardSuite.GetSourceDungeons();
                // With dungeons, the list replaces the placeholder and scrolls to the top, each
                // item holding its ConfDungeon and OnClickItem as action. With none, the
                // placeholder stays visible unless the user is in block mode, where both the list
                // and the placeholder are hidden.
                if (source.Count() > 0)
                {
                    this.uidungeonlist.SetData(new ListProvider(source.Select(o => new GUIDungeonLink.Item()
                    {
                        confdungeon = o,
                        action = new Action(OnClickItem)
                    }).ToList(), null));
                    this.uidungeonlist.SetActiveEx(true);
                    this.uidungeonlist.Scroll = 0;
                    this.nullinfo.SetActiveEx(false);
                }
                else
                {
                    if (Bean<UserMan>.Instance.IsInBlockMode)
                    {
                        this.nullinfo.SetActiveEx(false);
                    }
                }
            }
        }
        else
        {
            // An unknown card id leaves the icon empty and the name "Unknown".
            uiIcon.SetEmpty();
        }
    }

    /// <summary>
    /// Same display as the by-card mode but starting from a soul stone id: the suite is found by
    /// stone, and progress is counted from items held instead of being taken from the command.
    /// </summary>
    private void RefreshCardStoneLinkShowByStoneId()
    {
        this.bar_count.SetActiveEx(true);
        chipbar.SetTextEx(string.Empty);
        this.uidungeonlist.SetActiveEx(false);
        this.nullinfo.SetActiveEx(true);
        cardname.SetTextEx("Unknown");
        ConfCardSuite cardSuite = Bean<CardMan>.Instance.GetCardSuiteBySoulStoneID(cmd.stoneId);
        // If no suite matches the stone id, only the reset values above remain.
        if (null != cardSuite)
        {
            // Prefers the suite's card found in the card bag. If that returns 0, it falls back to
            // the suite's first card, or to 0 when the suite lists no cards; 0 then fails the
            // config lookup below and leaves the icon empty.
            int confCardID = Bean<CardMan>.Instance.GetSuiteRelatedNowCardIDInCardBag(cardSuite);
            if (0 == confCardID)
            {
                confCardID = cardSuite.cards.Count() > 0 ? cardSuite.cards[0] : 0;
            }
            int soulStoneCount = Bean<ItemMan>.Instance.CountItem(cardSuite.soul_stone_item_id);
            int soulStoneTotal = Bean<CardMan>.Instance.GetEvolveSoulStoneCount(cardSuite, Bean<CardMan>.Instance.GetSuiteRelatedNowCardIDInCardBag(cardSuite));

            // Same zero handling as the by-card mode: 4 held against 8 needed shows "4/8" and a
            // slider of 0.5, and a total of 0 shows the max-star text with a full slider.
            chipbar.SetTextEx(soulStoneTotal <= 0 ? Locale.L("mainmenu.cardevolve.maxstar") : soulStoneCount + "/" + soulStoneTotal);
            this.bar_count.sliderValue = soulStoneTotal == 0 ? 1f : 1f * soulStoneCount / soulStoneTotal;

            ConfCard confCard = Config.Get<ConfCard>(confCardID);
            if (null != confCard)
            {
                cardname.SetTextEx(confCard.Name);
                DataCard card = new DataCard(0, confCardID, 1, 0, 0, 0, 0, 0, 0);

                uiIcon.SetIcon(IconUtils.ToDisplayIconEx(card, null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, delegate
                {
                    if (null != stack)
                    {
                        stack.ClearImmediate();
                    }

                    Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(card);

                }, () =>
                {
                    if (null != stack)
                    {
                        stack.ClearImmediate();
                    }

                    Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(card);

                    return true;
                }, null));

                this.nulllabel.SetTextEx(Locale.L(cardSuite.extra_source_text));

                List<ConfDungeon> source = cardSuite.GetSourceDungeons();
                if (source.Count() > 0)
                {
                    this.uidungeonlist.SetData(new ListProvider(source.Select(o => new GUIDungeonLink.Item()
                    {
                        confdungeon = o,
                        action = new Action(OnClickItem)
                    }).ToList(), null));
                    this.uidungeonlist.SetActiveEx(true);
                    this.uidungeonlist.Scroll = 0;
                    this.nullinfo.SetActiveEx(false);
                }
                else
                {
                    if (Bean<UserMan>.Instance.IsInBlockMode)
                    {
                        this.nullinfo.SetActiveEx(false);
                    }
                }
            }
            else
            {
                uiIcon.SetEmpty();
            }
        }
    }

    /// <summary>
    /// Equipment mode: the progress bar is hidden, and the name, icon and source dungeons come from
    /// the item config.
    /// </summary>
    private void RefreshEquipStoneLinkShow()
    {
        this.bar_count.SetActiveEx(false);
        chipbar.SetTextEx(string.Empty);
        this.uidungeonlist.SetActiveEx(false);
        this.nullinfo.SetActiveEx(true);
        cardname.SetTextEx("Unknown");
        ConfItem probeItem = Config.Get<ConfItem>(cmd.itemId, false);

        if (null != probeItem)
        {
            cardname.SetTextEx(probeItem.Name);
            DataItem dataItem = new DataItem(cmd.itemId, 1);
            // The item icon gets no click callbacks, unlike the card icons.
            uiIcon.SetIcon(IconUtils.ToDisplayIconEx( dataItem, null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, null, null, null));
        }
        else
        {
            cardname.SetTextEx("Unknown");
            uiIcon.SetEmpty();
        }

        if (null != probeItem)
        {
            List<ConfDungeon> source = new List<ConfDungeon>();
            // Only equipment and equipment material items supply path dungeons and source text;
            // for other item types source stays empty and nulllabel keeps its previous text.
            if (probeItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
            {
                ConfEquipItem confEquipItem = probeItem as ConfEquipItem;
                if (null != confEquipItem.path_dungeons)
                {
                    foreach (var p in confEquipItem.path_dungeons)
                    {
                        // Each path id is resolved through config, so the list keeps the order of
                        // path_dungeons.
                        source.Add(Config.Get<ConfDungeon>(p));
                    }
                }

                nulllabel.SetTextEx(confEquipItem.FormatPathSourceText());
            }
            else if (probeItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
            {
                ConfEquipMaterialItem confEquipMaterialItem = probeItem as ConfEquipMaterialItem;
                if (null != confEquipMaterialItem.path_dungeons)
                {
                    foreach (var p in confEquipMaterialItem.path_dungeons)
                    {
                        source.Add(Config.Get<ConfDungeon>(p));
                    }
                }

                nulllabel.SetTextEx(confEquipMaterialItem.FormatPathSourceText());
            }

            if (source.Count() > 0)
            {
                this.uidungeonlist.SetData(new ListProvider(source.Select(o => new GUIDungeonLink.Item()
                {
                    confdungeon = o,
                    action = new Action(OnClickItem)
                }).ToList(), null));
                this.uidungeonlist.SetActiveEx(true);
                this.uidungeonlist.Scroll = 0;
                this.nullinfo.SetActiveEx(false);
            }
            else
            {
                if (Bean<UserMan>.Instance.IsInBlockMode)
                {
                    this.nullinfo.SetActiveEx(false);
                }
            }
        }
        else
        {
            // No item config: the same state as the reset at the top of this method.
            this.uidungeonlist.SetActiveEx(false);
            this.nullinfo.SetActiveEx(true);
        }
    }
}
