/*
 * Displays the sign-in calendar, one cell per sign day, and submits a sign-in when a cell asks for
 * it. Start collects each cell's GUIActivitySignItem once. Show and each accepted submission
 * redraw the cells from the day-keyed award table. A submission runs as a coroutine: it commits
 * the day, plays the newly covered cells' animations, shows the award, card and item popups in
 * turn, and redraws. Meanwhile ActivityMan's ActivtyAwardGoing flag keeps a second submission from
 * starting.
 */
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;
/// <summary>
/// 签到功能公共提示界面。
/// </summary>
public class GUIMainDialogSign : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    public Collider cancelCollider;
    public Collider btnOk;

    public GameObject[] signCells;
    public GameObject gfxSignFlag;
    
    public float gfxSignFlagScaleX;
    public float gfxSignFlagScaleY;

    public class Cmd
    {
    }

    // UI码表
    private List<GUIActivitySignItem> uiSignItems = new List<GUIActivitySignItem>();
      
    private bool isStarted = false;
    private Cmd cmd;
    private UIStack stack;
    private GameData data;

    private void Start()
    {
        if (!isStarted)
        {
            isStarted = true;
            data = Bean<GameData>.Instance;

            // Null cells are skipped, so uiSignItems ends up shorter than signCells when any cell
            // is missing.
            for (int i = 0, iEnd = signCells.Length; i < iEnd; i++)
            {
                if (null != signCells[i])
                {
                    var item = signCells[i].GetComponentEx<GUIActivitySignItem>(ErrorBehaviour.LogError);
                    uiSignItems.Add(item);
                }       
            }
        }
    }

    public bool OnEscape()
    {
        OnCancelClick();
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

    void RefreshCommonColliderClick()
    {
        this.cancelCollider.ResetOnClick();
        this.cancelCollider.OnClick(this.OnCancelClick);
    }

    /// <summary>
    /// Pops with a null result; reached from the cancel collider and from Escape.
    /// </summary>
    void OnCancelClick()
    {
        if (stack != null)
        {
            stack.PopAndReturn(null, false, null);
        }
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();
        this.cmd = command as Cmd;
        this.stack = stack;
        this.gameObject.SetActiveEx(true);
        InitContent();
        Singleton<UIEscapeMan>.Instance.Push(this);
    }

    void InitContent()
    {
        // Indexes uiSignItems with the signCells index, so every cell must be non-null for the two
        // lists to line up; cell i shows day i + 1, and a day missing from awards gets null data.
        for (int i = 0, iEnd = signCells.Length; i < iEnd; i++)
        {
            DataSignItem awardItem;
            int signDay = i + 1;
            bool awarded = data.net.signindays.awards.TryGetValue(signDay, out awardItem);
            uiSignItems[i].SetData(this, signDay, awarded ? awardItem : null);
        }
    }

    public System.Collections.IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    public ICollection<System.Type> GetCommandTypes()
    {
        return new System.Type[] { typeof(Cmd) };
    }
    public void Hide()
    {
        this.gameObject.SetActiveEx(false);
        this.stack = null;
        this.cmd = null;
        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public object Command
    {
        get { return cmd; }
    }

    /// <summary>
    /// Ignored while any award submission is running; SubmitSign sets and clears the flag.
    /// </summary>
    public void TryClickToSign(int day)
    {
        if (!Bean<ActivityMan>.Instance.ActivtyAwardGoing)
        {
            Co.Start(SubmitSign(day), null);
        }
    }

    System.Collections.IEnumerator SubmitSign(int day)
    {
        Bean<ActivityMan>.Instance.ActivtyAwardGoing = true;
        TransferCardPackTracker ct = new TransferCardPackTracker();
        TransferItemPackTracker it = new TransferItemPackTracker();
        AwardTracker at = new AwardTracker();

        // Captured before the commit so the loop below knows where the newly signed days start.
        int backSignedAndGainedCount = data.net.signindays.signedAndGainDaysCount;
        var commitResult = Bean<ActivityMan>.Instance.CommitSignAward(day, null);
        yield return commitResult.Wait();

        if (commitResult.Result.IsAccpeted)
        {
            data.net.signindays.RefreshAwardType();
            
            // 服务器返回的是今天宝箱翻到的物品 buffer对象是今天之前的物品key
            for (int i = backSignedAndGainedCount; i < day; ++i)
            {
                // Animates the cells from the old count up to the signed day: with a count of 2
                // and day 5, indices 2, 3 and 4 (days 3 to 5) play one after another.
                yield return uiSignItems[i].TriggerAnimation();                
            }

            // Each popup is waited on before the next starts; the trackers were created before
            // CommitSignAward and are queried only after it is accepted.
            yield return at.ShowIfAnyAwardGot(string.Empty, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
            yield return ct.ShowNewCardsGot(string.Empty);
            yield return it.ShowNewItemsGot(string.Empty);

            Bean<CardMan>.Instance.BroadCastChangeEvent();

            InitContent();
        }
        // Cleared whether or not the commit was accepted, so a rejected sign-in allows another
        // try.
        Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
    }
}
