/*
 * Shows the VIP browser: a header with the player's level and progress to the next one, plus a
 * scrollable list with one entry per item of data.net.vip.All. The list can be stepped with
 * prev/next buttons or dragged. Show snapshots level, gain level and exp from GameData, picks the
 * level to show, fills the header, rebuilds the list from a pool, then scrolls after a short
 * delay. currentUIVipLv is the shared cursor: the buttons, the drag-finished callback and the
 * animation coroutines all move it. RefreshUIInfoAndButtonContent clamps the cursor and redraws.
 */
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// VIP特权说明界面
/// </summary>
public class GUIMainDialogVip : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
	public Collider okButton;
	public Collider cancelButton;
	public Collider cancelCollider;
	public Collider awardButton;

	public UILabel currentVipLabel;
	public UILabel nextVipLabel;
	public UILabel needChargeLabel;
	public UISlider vipSlider;

	public Collider prevButton;
	public UILabel prevButtonLabel;
	public Collider nextButton;
	public UILabel nextButtonLabel;

	public GameObject rootVipContentList;
	public GameObject vipContentItemTemplate;
   
	public class Cmd
	{
		public bool fromShop;
        public Cmd( bool fromShop )
		{
			this.fromShop = fromShop;
		}
	}
    
	private bool isStarted = false;
	private Cmd cmd;
    private UIStack stack;
    private GameData data;
    private UIDraggablePanel uiDraggablePanel;
    private UICenterOnChild uiCenterOnChild;
    private UIGrid uiVipContentGrid;
    private Dravonix.UI.GameObjectPool pool;

    /// <summary>
    /// Handle of the running scroll coroutine; while it is set and not broken, prev/next clicks are
    /// ignored.
    /// </summary>
    private Co.Breaker moveBreaker;
    /// <summary>
    /// Drag amount per level, 1 / (maxVipLv - 1); it keeps its previous value, initially 0, when
    /// maxVipLv is 1 or less.
    /// </summary>
    private float moveAmount;

	private int currentUIVipLv;
    private int maxVipLv;

    private int roleVipLv;
    private int roleVipGainLv;
    private int roleVipExp;

    // UI码表
    private List<GUIMainDialogVipItem> vipItems = new List<GUIMainDialogVipItem>();

    private static readonly System.Type[] COMMAND_TYPES = new System.Type[] { typeof(Cmd) };

    private void Start()
	{
        if (!isStarted)
        {
            isStarted = true;

            data = Bean<GameData>.Instance;
            uiVipContentGrid = rootVipContentList.GetComponentEx<UIGrid>(ErrorBehaviour.LogError);
            uiDraggablePanel = rootVipContentList.GetComponentEx<UIDraggablePanel>(ErrorBehaviour.LogError);
            // Optional: the drag-finished callback and recentering are skipped when it is absent.
            uiCenterOnChild = rootVipContentList.GetComponent<UICenterOnChild>();

            // The pool exists only when both the grid and the template are present.
            if(null != uiVipContentGrid  && null != vipContentItemTemplate)
                pool = new Dravonix.UI.GameObjectPool(vipContentItemTemplate);

            this.vipContentItemTemplate.SetActiveEx(false);
            this.InitEvents();
        }
	}

    void InitEvents()
    {
        this.cancelButton.ResetOnClick();
        this.okButton.ResetOnClick();
        this.prevButton.ResetOnClick();
        this.nextButton.ResetOnClick();

        this.cancelButton.OnClick(this.OnCancelClick);
        this.okButton.OnClick(this.OnOkClick);
        this.prevButton.OnClick(this.OnPrevClick);
        this.nextButton.OnClick(this.OnNextClick);
    }

    public bool OnEscape()
    {
        OnCancelClick();
        return true;
    }

    private void OnEnable()
    {
        // onFinished and OnVipDataChange are subscribed here and removed in OnDisable, so these
        // callbacks arrive only while the dialog is active.
        if (uiCenterOnChild)
        {
            uiCenterOnChild.onFinished += OnDragFinished;
        }
        
        Bean<VipMan>.Instance.OnVipDataChange += OnVipNotify;

        RefreshCommonColliderClick();
    }

    private void OnDisable()
    {
        if (uiCenterOnChild)
        {
            uiCenterOnChild.onFinished -= OnDragFinished;
        }
        
        Bean<VipMan>.Instance.OnVipDataChange -= this.OnVipNotify;
        Bean<UITipMan>.Instance.HideIconTip();
    }

    void RefreshCommonColliderClick()
    {
        this.cancelCollider.ResetOnClick();
        this.cancelCollider.OnClick(this.OnCancelClick);
    }

	/// <summary>
	/// Stops any running scroll animation before closing.
	/// </summary>
	void OnCancelClick()
	{
        // 停止动画
        if (moveBreaker != null)
        {
            moveBreaker.Break();
        }

        // 返回
        if( stack != null )
		{
			stack.PopAndReturn( null, false, null );
		}
	}

    
	public void Show( object command, UIStack stack, object lastResult )
	{
        Start();

        this.cmd = command as Cmd;
        this.stack = stack;
        
		this.gameObject.SetActiveEx( true );
        Singleton<UIEscapeMan>.Instance.Push(this);
        
        maxVipLv = data.net.vip.VipMaxLevel;
        roleVipLv = data.net.vip.VipLevel;
        roleVipGainLv = data.net.vip.vip_gain_level;
        roleVipExp = data.net.vip.vip_exp;
        // With maxVipLv 11, moveAmount is 0.1, so level n sits at drag amount 0.1 × (n - 1).
        if (maxVipLv > 1)
        {
            moveAmount = 1.0f / (maxVipLv - 1);
        }
        
        // 当前将显示的vip等级
        currentUIVipLv = (roleVipGainLv >= roleVipLv) ? (roleVipLv + 1) : (roleVipGainLv + 1);
        
        // The cursor starts one past the gain level, or one past the VIP level once gain has
        // caught up: level 3 with gain level 1 shows 2, and level 3 with gain level 3 shows 4.
        RefreshUIInfoAndButtonContent();
        RefreshVipListContent();
        // Scrolling runs in a coroutine, so Show returns before the list moves.
        Co.Start(RefreshVipListDargPanelContent());
    }

    public System.Collections.IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    public ICollection<System.Type> GetCommandTypes()
    {
        return COMMAND_TYPES;
    }

    public object Command
    {
        get { return cmd; }
    }
    
    public void Hide()
	{
        gameObject.SetActiveEx(false);
        stack = null;
        cmd = null;
        Singleton<UIEscapeMan>.Instance.Remove(this);
	}
  
    void RefreshUIInfoAndButtonContent()
    {
        Start();

        // Clamps the cursor to 1 through Config.vips.Count - 1: with 11 configured entries, a
        // cursor of 12 becomes 10.
        if (currentUIVipLv < 1)
        {
            currentUIVipLv = 1;
        }
        if (currentUIVipLv >= Config.vips.Count)
        {
            currentUIVipLv = Config.vips.Count - 1;
        }

        // 按钮状态
        prevButton.gameObject.SetActiveEx(currentUIVipLv > 1);
        // The buttons carry the neighbouring level numbers; prev appears from level 2 up, next
        // only below maxVipLv.
        prevButtonLabel.SetActiveEx(currentUIVipLv > 1);
        prevButtonLabel.SetTextEx(currentUIVipLv - 1);
        nextButton.gameObject.SetActiveEx(currentUIVipLv < maxVipLv);
        nextButtonLabel.SetActiveEx(currentUIVipLv < maxVipLv);
        nextButtonLabel.SetTextEx(currentUIVipLv + 1);

        // The header describes the player's actual level, not the browsed one.
        currentVipLabel.SetTextEx(roleVipLv);

        // 显示用户角色当前等级情况
        var nextLevel = roleVipLv + 1;
        // 当前潜在的下vip等级信息
        var nextConf = Config.Get<ConfVip>(nextLevel);
        if (nextConf != null)
        {
            nextVipLabel.SetTextEx(Locale.L("mainmenu.vip.title.nextvip", nextLevel));
            // A next level needing 500 with 300 exp shows 200 remaining and a slider at 0.6.
            needChargeLabel.SetTextEx(Locale.L("mainmenu.vip.title.needchargetobevip", nextConf.needCash - roleVipExp));
            vipSlider.SetSliderValueEx((float)roleVipExp / (float)nextConf.needCash);
        }
        else
        {
            // Past the last configured level there is no next config, so the next-level labels are
            // hidden and the slider is full.
            nextVipLabel.SetActiveEx(false);
            needChargeLabel.SetActiveEx(false);
            vipSlider.SetSliderValueEx(1f);
        }          
    }

    void RefreshVipListContent()
    {
        // 释放使用列表
        var loadNum = vipItems.Count;
        // Returns the previous entries to the pool, walking backwards, and nulls their slots.
        for (int i = loadNum - 1; i >= 0; i--)
        {
            if (vipItems[i] != null)
            {
                vipItems[i].gameObject.SetActive(false);
                pool.Dealloc(vipItems[i].gameObject);
                vipItems[i] = null;
            }
        }

        // 更新vip列表信息
        foreach (var items in data.net.vip.All)
        {
            // One pooled node per VIP entry: each is filled by DataUpdate, parented under the list
            // root and activated, and then the grid lays them out.
            var vipContentItemNode = pool.Alloc();
            vipContentItemNode.SetActiveEx(false);
            if (null != vipContentItemNode)
            {
                var uiitem = vipContentItemNode.GetComponentEx<GUIMainDialogVipItem>(ErrorBehaviour.LogError);
                if (null != uiitem)
                {
                    uiitem.DataUpdate(items);
                    vipItems.Add(uiitem);

                    OUTools.AddChild(rootVipContentList, vipContentItemNode);
                    vipContentItemNode.SetActive(true);
                }
            }
        }
        uiVipContentGrid.Reposition();
    }

    IEnumerator RefreshVipListDargPanelContent()
    {
        // After 0.1 s, scrolls to the cursor's drag amount, e.g. 0.2 for level 3 when moveAmount
        // is 0.1.
        yield return new UnityEngine.WaitForSeconds(0.1f);

        var dstAmount = moveAmount * (currentUIVipLv - 1);

        // 显示用户角色当前等级内容
        if (uiDraggablePanel)
        {
            uiDraggablePanel.SetDragAmount(dstAmount, 0, false);
        }

        // PS:自动修正pannel位置
        if (uiCenterOnChild)
        {
            // Recenter snaps the list to a child after the drag amount is set.
            uiCenterOnChild.Recenter();
        }
    }

    public void OnVipNotify()
    {
        // Refreshes only while a command is set; Hide clears it.
        if (cmd != null)
        {
            roleVipLv = data.net.vip.VipLevel;
            roleVipGainLv = data.net.vip.vip_gain_level;
            roleVipExp = data.net.vip.vip_exp;

            RefreshUIInfoAndButtonContent();
            RefreshVipListContent();
        }
	}

	void OnOkClick()
	{
        // 显示角色界面的 VIP 充值界面
		if( cmd != null && cmd.fromShop == false )
		{
            CmdShop.BuyCash();
		}

		OnCancelClick();
	}

	void OnPrevClick()
	{
        // Ignores the click while a scroll animation is still running.
        if(null != moveBreaker && moveBreaker.isBroken == false)
        {
            return;
        }

        // Arguments evaluate left to right, so srcLv gets the old cursor and dstLv the decremented
        // one: from 3, srcLv is 3 and dstLv is 2.
        Co.Start(ShowPrevVipLvContentRoutine(currentUIVipLv--, currentUIVipLv), out moveBreaker);
	}

    IEnumerator ShowPrevVipLvContentRoutine(int srcLv, int dstLv)
    {
        var srcAmount = moveAmount * (srcLv - 1);
        // Stops a quarter step short of the target and leaves the rest to Recenter: going from 3
        // to 2 with moveAmount 0.1 scrolls from 0.2 down to about 0.125 in steps of 0.02.
        var dstAmount = moveAmount * (dstLv - 1) + moveAmount * 0.25f;

        var iter = srcAmount;
        while (iter > dstAmount)
        {
            // 显示用户角色当前等级内容
            if (uiDraggablePanel)
            {
                uiDraggablePanel.SetDragAmount(iter, 0, false);
            }
            yield return new UnityEngine.WaitForSeconds(0.001f);
            iter -= 0.02f;
        }

        // PS:自动修正pannel位置
        if (uiCenterOnChild)
        {
            uiCenterOnChild.Recenter();
        }

        RefreshUIInfoAndButtonContent();
        // Breaking the handle marks the animation done so the next prev/next click is accepted.
        moveBreaker.Break();
        yield break;
    }

    void OnNextClick()
    {
        if (null != moveBreaker && moveBreaker.isBroken == false)
        {
            return;
        }

        // srcLv gets the old cursor and dstLv the incremented one.
        Co.Start(ShowNextVipLvContentRoutine(currentUIVipLv++, currentUIVipLv), out moveBreaker);
    }

    IEnumerator ShowNextVipLvContentRoutine(int srcLv, int dstLv)
    {
        var srcAmount = moveAmount * (srcLv - 1);
        // Mirrors the prev routine, stopping a quarter step below the target: going from 2 to 3
        // with moveAmount 0.1 runs from 0.1 up to about 0.175.
        var dstAmount = moveAmount * (dstLv - 1) - moveAmount * 0.25f;

        var iter = srcAmount;
        while (iter < dstAmount)
        {
            // 显示用户角色当前等级内容
            if (uiDraggablePanel)
            {
                uiDraggablePanel.SetDragAmount(iter, 0, false);
            }

            yield return new UnityEngine.WaitForSeconds(0.001f);
            iter += 0.02f;
        }

        // PS:自动修正pannel位置
        if ( uiCenterOnChild )
        {
            uiCenterOnChild.Recenter();
        }

        RefreshUIInfoAndButtonContent();
        moveBreaker.Break();
        yield break;
    }

    void OnDragFinished()
    {
        if (uiCenterOnChild != null)
        {
            // After a drag settles, the centered entry's VIP config level becomes the cursor, and
            // the header and buttons are redrawn.
            var uiCenterItem = this.uiCenterOnChild.centeredObject;
            var uiCenterComp = uiCenterItem.GetComponentEx<GUIMainDialogVipItem>(ErrorBehaviour.LogError);
            if (uiCenterComp != null)
            {
                var vipConf = uiCenterComp.VipItem;
                if (vipConf != null)
                {
                    currentUIVipLv = vipConf.level;
                    RefreshUIInfoAndButtonContent();
                }
            }
        }
    }
}
