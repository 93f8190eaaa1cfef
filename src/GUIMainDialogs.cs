/*
 * Hosts the main screen's dialogs on a single UIStack and offers one show method for each kind of
 * dialog. Start reads each dialog's component from its GameObject and registers all of them with
 * the stack through an OnStateUIFactory. Each Show method first makes sure the host is active and
 * started. It then pushes a command object that describes the dialog and returns a WaitResult,
 * which the callback given to the stack finishes. HideDialog pops the top dialog, and every stack
 * change refreshes the background lock collider so that it is active exactly while at least one
 * dialog is stacked.
 */
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIMainDialogs : MonoBehaviour
{
    /// <summary>
    /// Each inspector field below names a dialog GameObject whose listed component Start fetches
    /// into the matching ui field further down.
    /// </summary>
    [HasComponent(typeof(GUIMainDialogInput))]
    public GameObject dialogInput;

    [HasComponent(typeof(GUIMainDialogIconAndInfo))]
    public GameObject dialogIconAndInfo;

    [HasComponent(typeof(GUIMainDialogItem))]
    public GameObject dialogItem;

    [HasComponent(typeof(GUIMainDialogResult))]
    public GameObject dialogResult;

    [HasComponent(typeof(GUIMainDialogAnnounce))]
    public GameObject dialogAnnounce;

    [HasComponent(typeof(GUIMainDialogChapter))]
    public GameObject dialogChapter;

    [HasComponent(typeof(GUIMainDialogCardLink))]
    public GameObject dialogCardLink;

    [HasComponent(typeof(GUIMainDialogVip))]
    public GameObject dialogVip;

    [HasComponent(typeof(GUIMainDialogBuyMoney))]
    public GameObject dialogBuyMoney;

    [HasComponent(typeof(GUIMainDialogLevelUp))]
    public GameObject dialogLevelUp;

    [HasComponent(typeof(GUIMainDialogSign))]
    public GameObject dialogSign;

    [HasComponent(typeof(GUIMainDialogWipeOutResult))]
    public GameObject dialogWipeOut;

    [HasComponent(typeof(GUIMainDialogEquipInfo))]
    public GameObject dialogEquipInfo;

    [HasComponent(typeof(GUIMainDialogEquipForge))]
    public GameObject dialogEquipForge;

    [HasComponent(typeof(GUIMainDialogEquipDetail))]
    public GameObject dialogEquipDetail;

    [HasComponent(typeof(GUIMainDialogDungeonDetails))]
    public GameObject dialogDungeonDetail;

    [HasComponent(typeof(GUIMainDialogItemUsePrompt))]
    public GameObject dialogItemUsePrompt;

    /// <summary>
    /// This field may be null, in which case UpdateLockState does nothing. Otherwise its GameObject
    /// is switched on while any dialog is stacked, and so is a UITexture on it if one is present.
    /// </summary>
    public Collider colldierLockBack;

    /// <summary>
    /// This flag makes the setup in Start run once, whether Start is reached through Unity or
    /// through StartAndPrepareToShow.
    /// </summary>
    bool started = false;

    GUIMainDialogInput uiDialogInput;

    GUIMainDialogIconAndInfo uiDialogIconAndInfo;

    GUIMainDialogItem uiDialogItem;

    GUIMainDialogResult uiDialogResult;

    GUIMainDialogAnnounce uiDialogAnnounce;

    GUIMainDialogChapter uiDialogChapter;

    GUIMainDialogCardLink uiDialogCardLink;

    GUIMainDialogVip uiDialogVip;

    GUIMainDialogBuyMoney uiDialogBuyMoney;

    GUIMainDialogLevelUp uiDialogLevelUp;

    GUIMainDialogSign uiDialogSign;

    GUIMainDialogWipeOutResult uiDialogWipeOut;

    GUIMainDialogEquipInfo uiDialogEquipInfo;

    GUIMainDialogEquipForge uiDialogEquipForge;

    GUIMainDialogEquipDetail uiDialogEquipDetail;

    GUIMainDialogDungeonDetails uiDialogDungeonDetail;

    GUIMainDialogItemUsePrompt uiDialogItemUsePrompt;

    /// <summary>
    /// Start creates the stack. Every Show method, HideDialog and the visibility queries go through
    /// it, so it is null until Start has run.
    /// </summary>
    UIStack uiStack;

    GameObject mGo;

    /// <summary>
    /// Looks up gameObject on first access and reuses the stored reference afterwards.
    /// </summary>
    GameObject CachedGameObject
    {
        get
        {
            if (mGo == null)
            {
                mGo = gameObject;
            }
            return mGo;
        }
    }

    void Start()
    {
        // StartAndPrepareToShow may call Start directly on the first Show. When Unity later
        // invokes Start itself, this branch is skipped, so the stack and its event subscription
        // are not built twice.
        if (started == false)
        {
            started = true;
            // The getters further down return these fields, so they hold nothing before this block
            // has run.
            uiDialogInput = dialogInput.GetComponentEx<GUIMainDialogInput>();
            uiDialogIconAndInfo = dialogIconAndInfo.GetComponentEx<GUIMainDialogIconAndInfo>();
            uiDialogItem = dialogItem.GetComponentEx<GUIMainDialogItem>();
            uiDialogResult = dialogResult.GetComponentEx<GUIMainDialogResult>();
            uiDialogAnnounce = dialogAnnounce.GetComponentEx<GUIMainDialogAnnounce>();
            uiDialogChapter = dialogChapter.GetComponentEx<GUIMainDialogChapter>();
            uiDialogCardLink = dialogCardLink.GetComponentEx<GUIMainDialogCardLink>();
            uiDialogVip = dialogVip.GetComponentEx<GUIMainDialogVip>();
            uiDialogBuyMoney = dialogBuyMoney.GetComponentEx<GUIMainDialogBuyMoney>();
            uiDialogLevelUp = dialogLevelUp.GetComponentEx<GUIMainDialogLevelUp>();
            uiDialogSign = dialogSign.GetComponentEx<GUIMainDialogSign>();
            uiDialogWipeOut = dialogWipeOut.GetComponentEx<GUIMainDialogWipeOutResult>();
            uiDialogEquipInfo = dialogEquipInfo.GetComponentEx<GUIMainDialogEquipInfo>();
            uiDialogEquipForge = dialogEquipForge.GetComponentEx<GUIMainDialogEquipForge>();
            uiDialogEquipDetail = dialogEquipDetail.GetComponentEx<GUIMainDialogEquipDetail>();
            uiDialogDungeonDetail = dialogDungeonDetail.GetComponentEx<GUIMainDialogDungeonDetails>();
            uiDialogItemUsePrompt = dialogItemUsePrompt.GetComponentEx<GUIMainDialogItemUsePrompt>();

            // Registers all seventeen dialog components with the stack as IUIElem through the
            // factory. After this, the Show methods pass only Cmd objects, so these elements are
            // what the stack displays them with.
            uiStack = new UIStack(new OnStateUIFactory(new IUIElem[]
                {
                    uiDialogInput,
                    uiDialogIconAndInfo,
                    uiDialogItem,
                    uiDialogResult,
                    uiDialogAnnounce,
                    uiDialogWipeOut,
                    uiDialogEquipInfo,
                    uiDialogEquipForge,
                    uiDialogEquipDetail,
                    uiDialogChapter,
                    uiDialogCardLink,
                    uiDialogVip,
                    uiDialogBuyMoney,
                    uiDialogLevelUp,
                    uiDialogSign,
                    uiDialogDungeonDetail,
                    uiDialogItemUsePrompt
                }));
            // The handler is subscribed before the first UpdateView so that every later push or
            // pop keeps the lock collider in step. The direct call sets the starting state, and
            // with an empty stack that state hides the collider.
            uiStack.OnStackChange += UpdateView;
            UpdateView();
        }
    }

    /// <summary>
    /// This is the pattern every Show method shares. StartAndPrepareToShow runs first so that
    /// uiStack exists, then a Cmd describing the dialog is pushed together with ret.SetFinish. The
    /// returned WaitResult is therefore finished through that callback, not when this method
    /// returns. allowEmpty is carried in the Cmd unchanged.
    /// </summary>
    public WaitResult<GUIMainDialogInput.Result> ShowDialogInput(string info, string input, string tip, bool allowEmpty = false)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogInput.Result>();
        uiStack.PushAndShow(new GUIMainDialogInput.Cmd(info, input, tip, allowEmpty), ret.SetFinish);
        return ret;
    }

    /// <summary>
    /// The two overloads build the same Cmd type, this one from a DataCard with its card title and
    /// the next from an IDisplayIcon with free info text. enables defaults to null and is passed
    /// through as given.
    /// </summary>
    public WaitResult<GUIMainDialogIconAndInfo.Result> ShowDialogIconAndInfo(string title, DataCard card, string cardTitle, string[] actionNames, bool[] enables = null)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogIconAndInfo.Result>();
        uiStack.PushAndShow(new GUIMainDialogIconAndInfo.Cmd(title, card, cardTitle, actionNames, enables), ret.SetFinish);
        return ret;
    }

    public WaitResult<GUIMainDialogIconAndInfo.Result> ShowDialogIconAndInfo(string title, IDisplayIcon icon, string info, string[] actionNames, bool[] enables = null)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogIconAndInfo.Result>();
        // In this overload the Cmd constructor takes info before icon, the reverse of the
        // parameter order above.
        uiStack.PushAndShow(new GUIMainDialogIconAndInfo.Cmd(title, info, icon, actionNames, enables), ret.SetFinish);
        return ret;
    }

    public WaitResult<GUIMainDialogItem.Result> ShowDialogItem(DataItem item)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogItem.Result>();
        uiStack.PushAndShow(new GUIMainDialogItem.Cmd(item), ret.SetFinish);
        return ret;
    }

    /// <summary>
    /// items is handed to the Cmd as an IEnumerable and is not enumerated here.
    /// </summary>
    public WaitResult<GUIMainDialogItemUsePrompt.Result> ShowDialogItemUsePrompt(GUIMainDialogItemUsePrompt.PromptItemType pType, IEnumerable<DataItem> items)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogItemUsePrompt.Result>();
        uiStack.PushAndShow(new GUIMainDialogItemUsePrompt.Cmd(pType, items), ret.SetFinish);
        return ret;
    }

    /// <summary>
    /// Both card-stone overloads push GUIDialogCardLinkShowCardStoneLink: this one builds it from a
    /// stone id alone, and the next from a card id with the current and needed stone counts.
    /// </summary>
    public WaitResult<GUIMainDialogCardLink.Result> showDialogCardStoneLink(int stoneId)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogCardLink.Result>();
        uiStack.PushAndShow(new GUIDialogCardLinkShowCardStoneLink(stoneId), ret.SetFinish);
        return ret;
    }

    public WaitResult<GUIMainDialogCardLink.Result> showDialogCardStoneLink(int cardId, int stoneNow, int stoneNeed)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogCardLink.Result>();
        uiStack.PushAndShow(new GUIDialogCardLinkShowCardStoneLink(cardId, stoneNow, stoneNeed), ret.SetFinish);
        return ret;
    }

    /// <summary>
    /// Pushes a different command from the card variants but returns the same CardLink result type,
    /// so callers handle both alike.
    /// </summary>
    public WaitResult<GUIMainDialogCardLink.Result> showDialogEquipStoneLink(int itemId, int stoneNow, int stoneNeed)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogCardLink.Result>();
        uiStack.PushAndShow(new GUIDialogCardLinkShowEquipStoneLink(itemId, stoneNow, stoneNeed), ret.SetFinish);
        return ret;
    }

    /// <summary>
    /// The four ShowDialogResult overloads differ only in the Cmd constructor they call: a card, an
    /// item, an array of ResultItem, or plain text with a positive flag.
    /// </summary>
    public WaitResult<GUIMainDialogResult.Result> ShowDialogResult(string title, DataCard card)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogResult.Result>();
        uiStack.PushAndShow(new GUIMainDialogResult.Cmd(title, card), ret.SetFinish);
        return ret;
    }

    public WaitResult<GUIMainDialogResult.Result> ShowDialogResult(string title, DataItem item)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogResult.Result>();
        uiStack.PushAndShow(new GUIMainDialogResult.Cmd(title, item), ret.SetFinish);
        return ret;
    }

    public WaitResult<GUIMainDialogResult.Result> ShowDialogResult(string title, GUIMainDialogResult.ResultItem[] items)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogResult.Result>();
        uiStack.PushAndShow(new GUIMainDialogResult.Cmd(title, items), ret.SetFinish);
        return ret;
    }

    public WaitResult<GUIMainDialogResult.Result> ShowDialogResult(string title, string info, bool positive)
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogResult.Result>();
        uiStack.PushAndShow(new GUIMainDialogResult.Cmd(title, info, positive), ret.SetFinish);
        return ret;
    }

    /// <summary>
    /// Untyped Show methods wrap SetFinish in a lambda that drops the object the stack passes back.
    /// Callers learn only that the dialog closed, not what it returned.
    /// </summary>
    public WaitResult ShowDialogAnnounce()
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIMainDialogAnnounce.Cmd(), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogSign()
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIMainDialogSign.Cmd(), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogChapter(int regionId)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIMainDialogChapter.Cmd(regionId), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogWipeOutResult(DataDungeon dataDungeon)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIMainDialogWipeOutResult.Cmd(dataDungeon), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogEquipForge(int itemId)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIMainDialogEquipForge.Cmd(itemId), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogEquipDetail(int itemId)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIMainDialogEquipDetail.Cmd(itemId), o => wait.SetFinish());
        return wait;
    }

    /// <summary>
    /// Several equip variants push their own GUIDialogEquipInfo command types instead of a Cmd
    /// nested in a dialog class, yet they go onto the same stack and finish the same way.
    /// </summary>
    public WaitResult ShowDialogEquipFormula(int itemId, long relatedCardSerial, int equipIndex, bool hasEquiped)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIDialogEquipInfoShowEquipFormula(itemId, relatedCardSerial, equipIndex, hasEquiped), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogEquipStoneSale(int itemId)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIDialogEquipInfoShowEquipStoneSale(itemId), o => wait.SetFinish());
        return wait;
    }


    public WaitResult ShowDialogSoulStoneSale(int stoneId)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIDialogEquipInfoShowSoulStoneSale(stoneId), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogStoneSaleConfirm(int itemId)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIDialogEquipInfoShowSaleConfirm(itemId), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogEquipSale(int itemId)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIDialogEquipInfoShowEquipSale(itemId), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogDungeonDetail(MapDungeon dungeon)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIMainDialogDungeonDetails.Cmd(dungeon), o => wait.SetFinish());
        return wait;
    }

    public WaitResult ShowDialogVip(bool fromShop)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIMainDialogVip.Cmd(fromShop), o => wait.SetFinish());
        return wait;
    }

    /// <summary>
    /// Unlike ShowDialogVip, this passes SetFinish directly, so the caller receives a typed
    /// BuyMoney result.
    /// </summary>
    public WaitResult<GUIMainDialogBuyMoney.Result> ShowDialogBuyMoney()
    {
        StartAndPrepareToShow();
        var ret = new WaitResult<GUIMainDialogBuyMoney.Result>();
        uiStack.PushAndShow(new GUIMainDialogBuyMoney.Cmd(), ret.SetFinish);
        return ret;
    }

    public WaitResult ShowDialogLevelUp(LevelUpTracker lvTracker)
    {
        StartAndPrepareToShow();
        var wait = new WaitResult();
        uiStack.PushAndShow(new GUIMainDialogLevelUp.Cmd(lvTracker), o => wait.SetFinish());
        return wait;
    }

    /// <summary>
    /// Pops only the top dialog and hands result, null by default, to PopAndReturn. Unlike the Show
    /// methods, it does not run StartAndPrepareToShow, so it depends on Start having already run.
    /// </summary>
    public void HideDialog(object result = null)
    {
        uiStack.PopAndReturn(result);
    }


    /// <summary>
    /// These getters return the component cached in Start. They do not call StartAndPrepareToShow,
    /// so they give null if Start has not run yet.
    /// </summary>
    public GUIMainDialogItem GetDialogItem()
    {
        return uiDialogItem;
    }

    public GUIMainDialogDungeonDetails GetDialogDetails()
    {
        return uiDialogDungeonDetail;
    }

    public GUIMainDialogEquipInfo GetDialogEquipInfo()
    {
        return uiDialogEquipInfo;
    }

    public GUIMainDialogEquipForge GetDialogEquipForge()
    {
        return uiDialogEquipForge;
    }

    public GUIMainDialogCardLink GetDialogCardLink()
    {
        return uiDialogCardLink;
    }

    /// <summary>
    /// Returns true only when dialog is the top of the stack. A dialog that is pushed but covered
    /// by another one yields false.
    /// </summary>
    public bool IsDialogVisible(IUIElem dialog)
    {
        return dialog == uiStack.Top;
    }

    /// <summary>
    /// True whenever the stack reports a top element.
    /// </summary>
    public bool IsAnyDialogVisible
    {
        get { return !(uiStack.Top == null); }
    }

    /// <summary>
    /// Activation comes first because a Show may be called while this object is inactive. Unity
    /// defers Start after SetActive(true), so Start is called directly here to build uiStack before
    /// the caller pushes onto it.
    /// </summary>
    void StartAndPrepareToShow()
    {
        if (!CachedGameObject.activeSelf)
        {
            CachedGameObject.SetActive(true);
        }
        if (!started)
        {
            Start();
        }
    }


    /// <summary>
    /// Handles OnStackChange and the first refresh in Start by passing to UpdateLockState.
    /// </summary>
    void UpdateView()
    {
        UpdateLockState();
    }

    /// <summary>
    /// For example, pushing the first dialog makes Count 1, so the collider object is activated and
    /// any UITexture on it is enabled. Popping back to Count 0 turns both off. The UITexture is
    /// optional and is looked up on every call.
    /// </summary>
    void UpdateLockState()
    {
        if (colldierLockBack != null)
        {
            bool locked = uiStack.Count > 0;
            colldierLockBack.gameObject.SetActive(locked);
            UITexture uiTextureBg = colldierLockBack.GetComponent<UITexture>();
            if (uiTextureBg != null)
            {
                uiTextureBg.enabled = locked;
            }
        }
    }
}
