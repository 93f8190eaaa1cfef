/*
 * Shows a modal result dialog whose content depends on the Cmd it gets: a card or item icon, a
 * list of icon, title and value rows, or a plain message. A background is set to a positive or a
 * negative state. Show wires the buttons through Start, stores the command and the UIStack,
 * renders, and pushes the dialog onto the escape handler. Hide deactivates it and removes it from
 * that handler. OK, the cancel collider and Escape all pop the stack with an empty Result.
 * Clicking a card icon closes the dialog before opening that card's detail view.
 */
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

/// <summary>
/// 结果提示界面
/// </summary>

public class GUIMainDialogResult : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    public UILabel txtTitle;
    public Collider btnOK;
    public Collider cancelCollider;
    public GameObject bgInfo;
    public GameObject info;

    public GameObject icoResult;
    public UILabel txtResult;
    public GUIMainDialogResultItem[] items;

    /// <summary>
    /// State indices passed to UIStatus.SetStatus on the info object to pick which content layout
    /// is visible.
    /// </summary>
    private static int LAYOUT_TEXT = 1;
    private static int LAYOUT_ICON = 0;
    private static int LAYOUT_LIST = 2;

    /// <summary>
    /// State indices for bgInfo; only the Cmd constructor taking an info string can select the
    /// negative one.
    /// </summary>
    private static int RESULT_POSITIVE = 0;
    private static int RESULT_NEGATIVE = 1;

    public class ResultItem
    {
        public string sprite;
        public string title;
        public string value;
    }

    /// <summary>
    /// Immutable request where each constructor fills one content field besides the title, and
    /// RenderContent picks the layout from whichever field is set.
    /// </summary>
    public class Cmd
    {
        public readonly DataCard card;
        public readonly DataItem item;
        public readonly ResultItem[] resultItems;
        public readonly string info;
        public readonly bool positive;
        public readonly string title;

        public Cmd(string title, DataCard card)
        {
            this.title = title;
            this.card = card;
            positive = true;
        }

        public Cmd(string title, DataItem item)
        {
            this.title = title;
            this.item = item;
            positive = true;
        }

        public Cmd(string title, ResultItem[] resultItems)
        {
            this.title = title;
            this.resultItems = resultItems;
            positive = true;
        }

        public Cmd(string title, string info, bool positive)
        {
            this.title = title;
            this.info = info;
            this.positive = positive;
        }

    }

    public class Result
    {

    }

    private bool started = false;
    private Cmd cmd;
    private UIStack stack;
    private GUICardListItem uiIcon;

    /// <summary>
    /// Guarded by started because Show also calls it directly, so the icon lookup and click wiring
    /// happen once whichever caller comes first.
    /// </summary>
    protected void Start()
    {
        if (!started)
        {
            started = true;
            uiIcon = icoResult.GetComponentEx<GUICardListItem>(ErrorBehaviour.LogError);
            btnOK.OnClick(OnOK);
            uiIcon.OnClick(OnCardDetail);
        }
    }

    public bool OnEscape()
    {
        OnOK();
        return true;
    }

    protected void OnEnable()
    {
        this.RefreshCommonColliderClick();
    }

    protected void OnDisable()
    {
        Bean<UITipMan>.Instance.HideIconTip();
    }

    /// <summary>
    /// Resets the cancel collider's handlers and adds OnOK each time the dialog is enabled.
    /// </summary>
    void RefreshCommonColliderClick()
    {
        this.cancelCollider.ResetOnClick();
        this.cancelCollider.OnClick(this.OnOK);
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        // Called directly so the fields are ready even if Show runs before Unity has started this
        // component.
        Start();
        this.cmd = command as Cmd;
        this.stack = stack;
        gameObject.SetActive(true);
        RenderContent();
        Singleton<UIEscapeMan>.Instance.Push(this);
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    public ICollection<System.Type> GetCommandTypes()
    {
        return new System.Type[] { typeof(Cmd) };
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public object Command
    {
        get { return cmd; }
    }

    void RenderContent()
    {
        UIStatus.SetStatus(bgInfo, cmd.positive ? RESULT_POSITIVE : RESULT_NEGATIVE, false);

        this.txtTitle.SetTextEx(cmd.title);

        // Checks run in priority order: a card or item wins over resultItems, which wins over
        // info; with none set, only the title and background change.
        if (cmd.card != null || cmd.item != null)
        {
            // 卡片
            UIStatus.SetStatus(info, LAYOUT_ICON, false);

            if (cmd.card != null)
            {
                this.uiIcon.SetIcon(IconUtils.ToDisplayIconEx(cmd.card, null, null, false, false, 0, CardFlag.CARD_FLAG_NULL,
                    CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, null, null, null));
            }
            else
            {
                this.uiIcon.SetIcon(IconUtils.ToDisplayIconEx(cmd.item, null, null, false, false, 0, CardFlag.CARD_FLAG_NULL,
                    CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, null, null, null));
            }
        }
        else if (cmd.resultItems != null)
        {
            // 文本列表
            UIStatus.SetStatus(info, LAYOUT_LIST, false);
            // Slots follow resultItems by index, and a slot past the array's length or holding a
            // null entry is hidden; entries beyond items.Length are not shown, so 3 slots with 2
            // entries show the first two and hide the third.
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] != null)
                {
                    bool show = cmd.resultItems.Length > i && cmd.resultItems[i] != null;
                    items[i].gameObject.SetActive(show);
                    if (show)
                    {
                        items[i].icon.SetSpriteNameEx(cmd.resultItems[i].sprite, false);
                        items[i].title.SetTextEx(cmd.resultItems[i].title);
                        items[i].value.SetTextEx(cmd.resultItems[i].value);
                    }
                }
            }

        }
        else if (cmd.info != null)
        {
            // 纯文本
            UIStatus.SetStatus(info, LAYOUT_TEXT, false);
            this.txtResult.SetTextEx(cmd.info);
        }

    }

    void OnOK()
    {
        if (stack != null)
        {
            // Returns a new empty Result to the stack; without a stack the click does nothing.
            stack.PopAndReturn(new Result(), false, null);
        }
    }

    void OnCardDetail()
    {
        // Only cards open a detail view; an icon built from an item ignores the click.
        if(cmd.card != null)
        {
            // Closes the dialog first, then navigates to the card view.
            OnOK();
            Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(cmd.card, null, null);
        }
    }
}
