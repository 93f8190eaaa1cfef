/*
 * Item inventory page in the main menu's UI stack. It follows the same pattern as the card pack
 * page, but uses a CmdItemList and ItemMan.OnItemPackChanged. Show also loads the item atlas and
 * starts a coroutine that offers to use newly received special items. The coroutine runs one
 * prompt for each kind, in the order cash, money and friend points. A false result from the cash
 * or money prompt ends the chain. This page has no option dropdown, and its Cmd does not sync
 * anything before it is popped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using UnityEngine;
using Dravonix.UI;
using Dravonix.Unity;

[SortProperty(10)]
public class GUIItemPack : MonoBehaviour, IUIElem, IUITitle, IUIOptionButton, IUIBackButton, IUIDynamicElem
{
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
    private string backButtonText = Locale.L("mainmenu.backbutton.back");
    /// <summary>
    /// The GameData singleton is cached by Start; CheckPromptItemUse reads it, which is why Show
    /// calls Start before starting that coroutine.
    /// </summary>
    private GameData data;
    void Start()
    {
        if (started) return;
        started = true;

        uiCardList = cardlist.GetComponentEx<GUICardList>();
        data = Bean<GameData>.Instance;
    }
    
    void Awake()
    {
        Bean<ItemMan>.Instance.OnItemPackChanged += DataUpdate;
    }
    
    void OnDestroy()
    {
        Bean<ItemMan>.Instance.OnItemPackChanged -= DataUpdate;
    }

    /// <summary>
    /// Refreshes only while the page is active and has a command from Show.
    /// </summary>
    void DataUpdate()
    {
        if (gameObject.activeInHierarchy && cmd != null)
        {
            cmd.itemListCmd.NotifyDatasetChange();
        }
    }

    #region IUIElem
    public void Show(object command, UIStack stack, object lastResult)
    {
        // A command of any other type is logged and the navigator steps back.
        if (!(command is Cmd))
        {
            LogMan.Warning("GUIItemPack cannot handle command [" + command.GetType() + "] " + command);
            Bean<SceneMainMenu>.Instance.NavigatorReturn();
            return;
        }
        Start();
        cmd = command as Cmd;

        gameObject.SetActive(true);
        uiCardList.ShowAsComponent(cmd.itemListCmd, new GUICardList.Layout()
        {
            margin = margin,
            padding = padding,
            itemMargin = itemMargin,
            cols = cols
        });

        // The item atlas is loaded after the list is shown, and TryRefresh then asks the list to
        // redraw with that atlas.
        LoadAtlas();

        // A new prompt coroutine starts on every Show, so new items are checked again each time
        // the page opens.
        Co.Start(CheckPromptItemUse());
    }
    


    /// <summary>
    /// Same transitions as the card pack page; it signals the ItemPackReady tutorial checkpoint
    /// after any case.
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
        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.ItemPackReady);
    }


    public ICollection<Type> GetCommandTypes()
    {
        return new Type[] { typeof(Cmd) };
    }

    public void Hide()
    {
        Start();
        cardlist.SetActive(false);

        gameObject.SetActive(false);
    }



    public object Command
    {
        get
        {
            // The list's command is taken when it is a CmdItemList; otherwise the previous one is
            // kept. cmd must already be set by Show.
            cmd.itemListCmd = uiCardList.Command as CmdItemList ?? cmd.itemListCmd;
            return cmd;
        }
    }

    public string Title
    {
        get { return Locale.L("mainmenu.itemlist.pack"); }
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

    /// <summary>
    /// The dropdown is never shown, and OptionDropdownList returns null to match.
    /// </summary>
    public bool OptionDropdownVisible
    {
        get { return false; }
    }


    public string OptionButtonIcon
    {
        get { return null; }
    }

    public bool OptionButtonEnabled
    {
        get { return true; }
    }

    public int OptionButtonNum
    {
        get
        {
            return 0;
        }
    }

    public IList OptionDropdownList()
    {
        return null;
    }

    public void AddOnContentChange(System.Action action)
    {
        uiCardList.AddOnContentChange(action);
    }

    public void RemoveOnContentChange(System.Action action)
    {
        uiCardList.RemoveOnContentChange(action);
    }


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
    /// An item not in the list (negative index) gives default(Bounds).
    /// </summary>
    public Bounds BoundsOfItem(DataItem item)
    {
        int index = cmd.itemListCmd.IndexOfItem(item);
        return index >= 0 ? uiCardList.GetAbsoluteBoundsOfItem(index) : default(Bounds);
    }

    private void LoadAtlas()
    { 
        // The atlas name comes from Config.cardconst.item_atlas; the same name is passed to the
        // list's refresh.
        Bean<AtlasResources>.Instance.LoadOrGetAtlas(Config.cardconst.item_atlas);
        uiCardList.TryRefresh(Config.cardconst.item_atlas);
    }
    
    #endregion

    public class Cmd : IUIElemCmd
    {
        public CmdItemList itemListCmd = new CmdItemList();
        /// <summary>
        /// Any two Cmd objects are equal, and the hash depends only on the type, so the stack
        /// treats every item-pack command as the same entry.
        /// </summary>
        protected bool Equals(Cmd other)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((Cmd)obj);
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode().GetHashCode();
        }

        public void PushToStack()
        {
            itemListCmd.PushToStack();
        }

        public void PopFromStack()
        {
            itemListCmd.PopFromStack();
        }

        public void OnActive()
        {
            itemListCmd.OnActive();
        }

        public void OnInactive()
        {
            itemListCmd.OnInactive();
        }

        /// <summary>
        /// Unlike the card pack page, no network commit happens before the pop; the pop is always
        /// allowed.
        /// </summary>
        public bool SaveBeforePopFromStack()
        {
            return true;
        }
    }

    /// <summary>
    /// Sorts new special items by kind, then shows one prompt dialog per non-empty kind. The cash
    /// and money prompts are waited on, and a false result from either ends the coroutine.
    /// </summary>
    private IEnumerator CheckPromptItemUse()
    {
        List<DataItem> cashItems = new List<DataItem>();
        List<DataItem> moneyItems = new List<DataItem>();
        List<DataItem> friendpointItems = new List<DataItem>();//友情点
        // Only items whose config is a ConfSpecialItem and that are marked new are collected; each
        // item goes into at most one list, chosen by its key.
        foreach (var item in data.net.items.SpecialItems)
        {
            var conf = item.Conf as ConfSpecialItem;
            if (conf != null)
            {
                if (conf.special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_CASH && item.IsNew)
                {
                    cashItems.Add(item);
                }
                else if (conf.special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_MONEY && item.IsNew)
                {
                    moneyItems.Add(item);
                }
                else if (conf.special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_FRIENDPOINT && item.IsNew)//增加友情点
                {
                    friendpointItems.Add(item);
                }
            }
        }
		
		// The result starts finished and true, so when there are no cash items the money step
		// still runs.
		var retWait = new WaitResult<bool>();
		retWait.SetFinish(true);
		
		if(cashItems.Count > 0)
        {
			retWait = Bean<SceneMainMenu>.Instance.ShowItemUsePromptDialog(
                GUIMainDialogItemUsePrompt.PromptItemType.PROMPT_CASH, cashItems);
			yield return retWait.Wait();
        }
		
		// For example, if there is one new cash item and its dialog returns false, the money and
		// friend-point prompts are not shown.
		if(!retWait.Result)
		{
			yield break;
		}
		
        if (moneyItems.Count > 0)
        {
            retWait = Bean<SceneMainMenu>.Instance.ShowItemUsePromptDialog(
                GUIMainDialogItemUsePrompt.PromptItemType.PROMPT_MONEY, moneyItems);
			yield return retWait.Wait();
        }
		
		// This check holds the money dialog's result, or the earlier result when there were no
		// money items.
		if(!retWait.Result)
		{
			yield break;
		}

        // The friend-point prompt is the last step, so its result is not checked; the coroutine
        // yields one frame and ends.
        if (friendpointItems.Count > 0)//增加友情点
        {
            retWait = Bean<SceneMainMenu>.Instance.ShowItemUsePromptDialog(
                GUIMainDialogItemUsePrompt.PromptItemType.PROMPT_FRIENDPOINT, friendpointItems);
        }
        
        yield return null;
    }
}
