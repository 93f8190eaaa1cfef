/*
 * Card inventory page in the main menu's UI stack. Show accepts only a GUICardPack.Cmd, caches the
 * GUICardList, and displays the list with this page's inspector layout. The title, option and back
 * button members either forward to the list or return fixed values. Awake subscribes to
 * CardMan.OnCardPackChange and OnDestroy unsubscribes; a change refreshes the list only while the
 * page is active and has a command. The Command getter copies the list's current command back into
 * cmd, and Cmd forwards the stack lifecycle to its CmdCardPack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using UIBase = Dravonix.Unity.UIBase;

[SortProperty(10)]
public class GUICardPack : MonoBehaviour, IUIElem, IUITitle, IUIOptionButton, IUIDynamicElem,
    IUIBackButton
{
    /// <summary>
    /// Must carry a GUICardList component; Start fetches it from here.
    /// </summary>
    public GameObject cardlist;

    /// <summary>
    /// Layout attribute
    /// </summary>
    public int cols;
    public Margin margin;
    public Margin padding;
    public Margin itemMargin;


    private GUICardList uiCardList;
    private bool started = false;
    private Cmd cmd;
    /// <summary>
    /// Localized once, when the component instance is created.
    /// </summary>
    private string backButtonText = Locale.L("mainmenu.backbutton.back");
    void Start()
    {
        // Show and Hide call Start directly because they can run before Unity does; the flag makes
        // later calls do nothing.
        if (started) return;
        started = true;

        uiCardList = cardlist.GetComponentEx<GUICardList>();
    }
    
    void Awake()
    {
        Bean<CardMan>.Instance.OnCardPackChange += DataUpdate;
    }
    
    void OnDestroy()
    {
        Bean<CardMan>.Instance.OnCardPackChange -= DataUpdate;
    }

    /// <summary>
    /// Skipped while the page is inactive, and before the first Show when cmd is still null.
    /// </summary>
    void DataUpdate()
    {
        if (gameObject.activeInHierarchy && cmd != null)
        {
            cmd.cardPackCmd.NotifyDatasetChange();
        }
    }

    void OnAccessChange()
    {
    }

    #region IUIElem
    public void Show(object command, UIStack stack, object lastResult)
    {
        // A command of any other type is logged and the navigator steps back, so the page never
        // shows without a Cmd.
        if (!(command is Cmd))
        {
            LogMan.Warning("GUICardPack cannot handle command [" + command.GetType() + "] " + command);
            Bean<SceneMainMenu>.Instance.NavigatorReturn();
            return;
        }
        this.Start();
        cmd = command as Cmd;

        gameObject.SetActive(true);
        // A new Layout is built from the inspector fields on every Show, so edits to those fields
        // take effect on the next Show.
        uiCardList.ShowAsComponent(cmd.cardPackCmd, new GUICardList.Layout()
        {
            margin = margin,
            padding = padding,
            itemMargin = itemMargin,
            cols = cols
        });
    }



    /// <summary>
    /// Each stack transition animates the page root and the card list together and waits for both.
    /// ResetHide resets both without waiting. After any case, including values with no case, the
    /// InventoryReady tutorial checkpoint is signalled.
    /// </summary>
    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        switch (anim)
        {
            case UIElemAnimation.ShowPushStack:
                yield return Co.Parallel(AnimationController.Fly.FlyInFromRight(gameObject), AnimationController.Fly.FlyInFromRight(cardlist));
                break;
            case UIElemAnimation.ShowPopStack:
                yield return Co.Parallel(AnimationController.Fly.FlyInFromLeft(gameObject), AnimationController.Fly.FlyInFromLeft(cardlist));
                break;
            case UIElemAnimation.HidePushStack:
                yield return Co.Parallel(AnimationController.Fly.FlyOutToLeft(gameObject), AnimationController.Fly.FlyOutToLeft(cardlist));
                break;
            case UIElemAnimation.HidePopStack:
                yield return Co.Parallel(AnimationController.Fly.FlyOutToRight(gameObject), AnimationController.Fly.FlyOutToRight(cardlist));
                break;

            case UIElemAnimation.ResetHide:
                GUIAnimationComponent.Reset(gameObject);
                GUIAnimationComponent.Reset(cardlist);
                break;
        }
        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.InventoryReady);
    }


    public ICollection<Type> GetCommandTypes()
    {
        return new Type[] { typeof(Cmd) };
    }

    /// <summary>
    /// The card list is deactivated before the page itself.
    /// </summary>
    public void Hide()
    {
        this.Start();
        cardlist.SetActive(false);

        gameObject.SetActive(false);
    }



    public object Command
    {
        get
        {
            // The list's command is taken when it is a CmdCardPack; otherwise the previous one is
            // kept. cmd must already be set by Show.
            cmd.cardPackCmd = uiCardList.Command as CmdCardPack ?? cmd.cardPackCmd;
            return cmd;
        }
    }

    public string Title
    {
        get { return Locale.L("mainmenu.cardpack.title"); }
    }

    public void OnOptionButtonClick()
    {
        uiCardList.OnOptionButtonClick();
    }

    public string OptionButtonText
    {
        get { return uiCardList.OptionButtonText; }
    }

    public bool OptionButtonVisible
    {
        get { return uiCardList.OptionButtonVisible; }
    }

    public bool OptionDropdownVisible
    {
        get { return uiCardList.OptionDropdownVisible; }
    }

    /// <summary>
    /// No icon and no count badge; the option button is always enabled, and its text and visibility
    /// come from the list.
    /// </summary>
    public string OptionButtonIcon
    {
        get { return null; }
    }

    public int OptionButtonNum
    {
        get
        {
            return 0;
        }
    }

    public bool OptionButtonEnabled
    {
        get { return true; }
    }

    public IList OptionDropdownList()
    {
        return uiCardList.OptionDropdownList();
    }

    public void AddOnContentChange(System.Action action)
    {
        uiCardList.AddOnContentChange(action);
    }

    public void RemoveOnContentChange(System.Action action)
    {
        uiCardList.RemoveOnContentChange(action);
    }


    /// <summary>
    /// Back always goes through the main menu's global-map reset.
    /// </summary>
    public void OnBackButtonClick()
    {
        Bean<SceneMainMenu>.Instance.TryNavigatorResetGlobalMap();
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
        get { return backButtonText; }
    }
    #endregion

    #region API
    /// <summary>
    /// The card's index in the pack command selects the list item. A card not in the pack (negative
    /// index) gives default(Bounds), with zero centre and size.
    /// </summary>
    public Bounds BoundsOfCard(DataCard card)
    {
        int index = cmd.cardPackCmd.IndexOfCard(card);
        return index >= 0 ? uiCardList.GetAbsoluteBoundsOfItem(index) : default(Bounds);
    }

    public Bounds BoundsOfStone(ConfCard card)
    {
        int index = cmd.cardPackCmd.IndexOfStone(card);
        return index >= 0 ? uiCardList.GetAbsoluteBoundsOfItem(index) : default(Bounds);
    }

    #endregion

    public class Cmd : IUIElemCmd
    {
        public CmdCardPack cardPackCmd = new CmdCardPack();
        /// <summary>
        /// Any two Cmd objects are equal, so the stack treats every card-pack command as the same
        /// entry.
        /// </summary>
        protected bool Equals(Cmd other)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so an instance of a subclass never equals a plain
            // Cmd.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((Cmd)obj);
        }

        public override int GetHashCode()
        {
            // The hash depends only on the type, which agrees with Equals treating every Cmd of
            // one type as equal.
            return GetType().GetHashCode().GetHashCode();
        }

        public void PushToStack()
        {
            cardPackCmd.PushToStack();
        }

        public void PopFromStack()
        {
            cardPackCmd.PopFromStack();
        }

        public void OnActive()
        {
            cardPackCmd.OnActive();
        }

        public void OnInactive()
        {
            cardPackCmd.OnInactive();
        }

        /// <summary>
        /// Commits all local changes and syncs them over the network before the page leaves the
        /// stack, then always allows the pop.
        /// </summary>
        public bool SaveBeforePopFromStack()
        {
            Bean<NetworkMan>.Instance.CommitAllLocalChangeAndSync();
            return true;
        }
    }
}
