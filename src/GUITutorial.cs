/*
 * Tutorial overlay that owns a dimming mask with a highlight hole, pointing and swipe arrows,
 * per-tutorial document panels and a dialog panel. It registers with the SceneTutorial singleton
 * in Awake and unregisters in OnDestroy. Its Show, Hide and Set methods change these visuals,
 * while the Wait methods hand out WaitResult objects that the click, press and drag handlers
 * finish. Each kind of wait keeps one pending result in a field, and requests made while it is
 * pending are chained to it, so one input finishes them all.
 */
using Dravonix;
using Dravonix.Unity;

using System.Collections;

using System.Collections.Generic;
using System.Diagnostics;

using Debug = UnityEngine.Debug;

public class GUITutorial : UnityEngine.MonoBehaviour 
{
	public UIPlainWithHole mask;
	public UnityEngine.Collider btnMask;
	public UnityEngine.Collider btnHighlight;
	public UnityEngine.GameObject arrowRoot;
	
	public UnityEngine.GameObject  arrowHand;
	public UnityEngine.GameObject  swapArrowHand;
	public UnityEngine.GameObject  pushArrowHand;

	[HasComponent(typeof(GUIFightDialogPanel))]
	public UnityEngine.GameObject conversation;

	public UnityEngine.GameObject[] docs;

	UnityEngine.GameObject mGameObject;
	GUIFightDialogPanel uiConversation;
	
	GUITutorialDocument[] uiDocs;
	
	/// <summary>
	/// Pending waits handed out by the Wait methods; a finished one stays here until the next
	/// request replaces it.
	/// </summary>
	WaitResult waitForClickHighlight;
	WaitResult waitForClick;
	
	WaitResult<SceneTutorial.SwipeGesture> waitForSwipeHighlight;
	/// <summary>
	/// Drag state set on press; startDrag is cleared once a swipe is reported, so each press
	/// reports at most one swipe.
	/// </summary>
	UnityEngine.Vector2 startDragPos;
	bool startDrag;
	float swipeOffsetPixel;
	
	
	/// <summary>
	/// Maps a tutorial type to the tutorialName of the document panel it shows; several types share
	/// a panel, e.g. every training type uses BATTLE and EQUIP_SYSTEM uses UPGRADE.
	/// </summary>
	readonly Dictionary<TutorialType, string> exclusiveDocNames = new Dictionary<TutorialType, string>()
	{
		{TutorialType.TUTORIAL_TYPE_DUNGEON_LIST, "DUNGEON_LIST"},
		{TutorialType.TUTORIAL_TYPE_TEAM, "TEAM"},
		{TutorialType.TUTORIAL_TYPE_LOTTERY, "LOTTERY"},
		{TutorialType.TUTORIAL_TYPE_UPGRADE, "UPGRADE"},
		{TutorialType.TUTORIAL_TYPE_EQUIP_SYSTEM, "UPGRADE"},
		{TutorialType.TUTORIAL_TYPE_TASK, "TASK"},
		{TutorialType.TUTORIAL_TYPE_ACTIVITY, "ACTIVITY"},
		{TutorialType.TUTORIAL_TYPE_PARTNER, "PARTNER"},
		{TutorialType.TUTORIAL_TYPE_BASIC_REMOVE, "BATTLE"},
		{TutorialType.TUTORIAL_TYPE_FIRST_TRAINING, "BATTLE"},
		{TutorialType.TUTORIAL_TYPE_SECOND_TRAINING, "BATTLE"},
		{TutorialType.TUTORIAL_TYPE_THIRD_TRAINING, "BATTLE"},
		{TutorialType.TUTORIAL_TYPE_FOURTH_TRAINING, "BATTLE"},
		{TutorialType.TUTORIAL_TYPE_FIFTH_TRAINING, "BATTLE"},
		{TutorialType.TUTORIAL_TYPE_DROP_BOTTOM, "BATTLE"},
		{TutorialType.TUTORIAL_TYPE_STRATEGY, "STRATEGY"},
	};

	protected void OnClick()
	{
		// Finishes the pending any-click wait, if one was ever requested.
		if(waitForClick != null)
		{
			waitForClick.SetFinish();
		}
	} 
	
	protected void Awake()
	{
		// uiDocs and uiConversation must be filled before the Init calls below, which iterate and
		// use them.
		uiDocs = UIExtension.GetComponentEx<GUITutorialDocument>(docs);
		
		uiConversation = UIExtension.GetComponentEx<GUIFightDialogPanel>(conversation);
		mGameObject = gameObject;
		UIEventEnhancer.AddGlobalEventHandler(mGameObject);
		UIEventUtils.OnClick(btnHighlight, OnClickHighlight);
		UIEventUtils.OnPress(btnHighlight, OnPressHighlight);
		UIEventUtils.OnDrag(btnHighlight, OnDragHighlight);
		Bean<SceneTutorial>.Instance.RegisterGUI(this);            
		
		InitMask();
		InitConversation();
		InitDocument();
		InitArrow();
	}
	
	protected void OnDestroy() {
		UIEventEnhancer.RemoveGlobalEvenetHandler(mGameObject);
		Bean<SceneTutorial>.Instance.UnregisterGUI(this);
	}
	
	void OnClickHighlight()
	{
		if(waitForClickHighlight != null)
		{
			waitForClickHighlight.SetFinish();
		}
	}
	void OnDragHighlight(UnityEngine.Vector2 offset)  
	{
		// The offset argument is not used; distance is measured from the press position to the
		// last touch position. E.g. with a 50 pixel threshold and a press at (100,100), a touch at
		// (140,130) is exactly 50 and does not count, while (140,131) is about 50.6 and finishes
		// the swipe.
		if(startDrag && swipeOffsetPixel > 0)
		{
			UnityEngine.Vector2 delta = UICamera.lastTouchPosition - startDragPos;
			if(delta.magnitude > swipeOffsetPixel)
			{
				startDrag = false;     
				if(waitForSwipeHighlight != null)
				{
					var swipe = new SceneTutorial.SwipeGesture()
					{
						start = startDragPos, 
						end = UICamera.lastTouchPosition,
					};
					waitForSwipeHighlight.SetFinish(swipe);
				}
			}
		}
	}
	void OnPressHighlight(bool isPress)
	{
		if(isPress) {
			startDrag = true;
			startDragPos = UICamera.lastTouchPosition;
		}else if(startDrag) {
			startDrag = false;     
			if(waitForSwipeHighlight != null)
			{
				var swipe = new SceneTutorial.SwipeGesture() {
					start = startDragPos, 
					end = UICamera.lastTouchPosition,
				};
				waitForSwipeHighlight.SetFinish(swipe);
			}
		}
	}

	#region ARROW
	
	void InitArrow() {
		SetArrowVisible(false);
		SetSwapArrowVisible(false);
		SetPushArrowVisible(false);
	}
    
    public void ShowArrowAt(UnityEngine.Bounds focusBound, bool showHand)
    {
        SetArrowAtCenterOf(focusBound);
		SetArrowHandVisible(showHand);
		SetArrowVisible(true);
    }
	
	public void HideArrow()
	{
		SetArrowVisible(false);
		SetArrowHandVisible(false);
	}
	
	public void ShowPushArrowAt(UnityEngine.Bounds focusBound)
	{
		SetPushArrowAtCenterOf(focusBound);
		SetPushArrowVisible(true);
	}
	
	public void HidePushArrow()
	{
		SetPushArrowVisible(false);
	}
	
	void SetArrowHandVisible(bool showHand) {
		arrowHand.SetActiveEx(showHand);
	}
	void SetArrowVisible(bool visible) {
		arrowRoot.SetActive(visible);
	}

	
	void SetArrowAtCenterOf(UnityEngine.Bounds focusBound)
    {
        var tran = arrowRoot.transform;
        // Setting the world position moves the arrow onto the focus centre; the next line then
        // rebuilds localPosition from a Vector2, which gives a local z of 0.
        tran.position = focusBound.center;
        tran.localPosition = new UnityEngine.Vector2(tran.localPosition.x, tran.localPosition.y); // 限定z坐标不变，否则可能太小不可见...
    }
    
    void SetPushArrowAtCenterOf(UnityEngine.Bounds focusBound)
    {
        var tran = pushArrowHand.transform;
        tran.position = focusBound.center;
        tran.localPosition = new UnityEngine.Vector2(tran.localPosition.x, tran.localPosition.y); // 限定z坐标不变，否则可能太小不可见...
    }
    
	void SetPushArrowVisible(bool visible)
	{
		pushArrowHand.SetActiveEx(visible);
	}
	
    void SetSwapArrowVisible(bool visible) {
		swapArrowHand.SetActiveEx(visible);
    }
    
    public void ShowSwapArrow(UnityEngine.Bounds boundFrom, UnityEngine.Bounds boundTo)
    {
        SetArrowVisible(false);
        SetSwapArrowVisible(true);
        var tran = swapArrowHand.transform;
        // The hand is moved to each bound's centre in turn only to read that point in local
        // coordinates, keeping the current local z for both ends; the tween then loops from the
        // first point to the second over one second.
        var posFrom = new UnityEngine.Vector3();
        var posTo = new UnityEngine.Vector3();
        posFrom.z = posTo.z = tran.localPosition.z;
        tran.position = boundFrom.center;
        posFrom.x = tran.localPosition.x;
        posFrom.y = tran.localPosition.y;
        tran.position = boundTo.center;
        posTo.x = tran.localPosition.x;
        posTo.y = tran.localPosition.y;
        
        var tweenPos = TweenPosition.Begin(swapArrowHand, 1.0f, posFrom);
        tweenPos.from = posFrom;
        tweenPos.to = posTo;
        tweenPos.method = UITweener.Method.EaseInOut;
        tweenPos.style = UITweener.Style.Loop;
    }
    
    public void HideSwapArrow()
    {
        SetSwapArrowVisible(false);
    }
    
	#endregion
    
	
	#region MASK
    
    void InitMask()
    {
        ResetMaskAlphaToInvisible();
		SetMaskColliderEnabled(false);
		// isMaskVisible starts false to match the reset alpha, so the first SetMaskVisible(true)
		// runs a fade-in.
		isMaskVisible = false;
    }
    
	public void SetMaskVisible(bool visible)
	{
		// The mask object is activated on every call, even when hiding, so a fade-out can run on
		// it. A fade starts only when the requested visibility changes, and a fade still running
		// is broken first so it stops at its next step.
		mask.gameObject.SetActiveEx(true);
		if(visible != isMaskVisible)
		{
			isMaskVisible = visible;
			if(maskAnimationBreaker != null)
			{
				maskAnimationBreaker.Break();
			}
			if(visible)
			{
				Co.Start(ShowMaskWithAnimation(), out maskAnimationBreaker);
			}
			else
			{
				Co.Start(HideMaskWithAnimation(), out maskAnimationBreaker);
			}
		}
	}
	
	public void SetMaskColliderEnabled(bool enable) {
		btnMask.enabled = enable;
        btnHighlight.enabled = enable;
    }
	
	public bool IsMaskVisible()
	{
		return isMaskVisible;
	}
	
    public void SetMaskHole(UnityEngine.Bounds bound)
    {
        mask.SetHole(bound);
    }
    
	public void ClearMaskHole()
	{
		mask.ClearHole();
	}
	
	public void SetMaskCollider(UnityEngine.Bounds bound)
	{
		mask.SetHoleColliderTo(bound);
	}
	
	public void ClearMaskHoleCollider()
	{
		mask.ClearHoleCollider();
	}
	
	IEnumerator ShowMaskWithAnimation() {
		return AnimationController.FadeIgnoreTimeScale.FadeIn(mask.gameObject, 0.3f, false);
	}
	
	IEnumerator HideMaskWithAnimation() {
		return AnimationController.FadeIgnoreTimeScale.FadeOut(mask.gameObject, 0.3f, false);
	}

    void ResetMaskAlphaToInvisible() {
		AnimationController.FadeIgnoreTimeScale.Reset(mask.gameObject, false);
    }

    void EnableMaskSound(bool enable) {
		var maskButtonSound = UIExtension.GetComponentEx<GUIButtonSoundWithSettings>(btnMask.gameObject);
        if (maskButtonSound != null) {
            maskButtonSound.enabled = enable;
        }
    }
	#endregion

    #region DOCUMENT

    void InitDocument() {
		HideDocument();
	}

    /// <summary>
    /// Shows every panel whose tutorialName matches, resetting it to status 0, and hides the rest;
    /// returns the last match or null if none. A type missing from exclusiveDocNames makes the
    /// dictionary lookup throw KeyNotFoundException.
    /// </summary>
    public GUITutorialDocument ShowDocument(TutorialType type) {
		string docName = exclusiveDocNames[type];
		GUITutorialDocument ret = null;
		foreach(var doc in uiDocs) {
			if(doc.tutorialName == docName) {
                doc.gameObject.SetActive(true);
                UIStatus.SetStatus(doc.gameObject, 0, true);
				ret = doc;
            }
			else {
                doc.gameObject.SetActive(false);
            }
		}
		return ret;
    }

    public void HideDocument() {
		foreach(var doc in uiDocs) {
            doc.gameObject.SetActive(false);
        }
    }

	#endregion
    
    #region CONVERSATION

    void InitConversation() {
        uiConversation.Init();
    }

    public void ClearConversation() {
        uiConversation.ClearConveration();
    }

    public IEnumerator BeginConversation() {
        EnableMaskSound(false);        
        yield return uiConversation.BeginConverstion();
    }

    /// <summary>
    /// An id with no config entry plays nothing and the routine ends at once.
    /// </summary>
    public IEnumerator PlayConversation(int id, bool keepLastSentence) {
        var conf = Config.Get<ConfFightConversation>(id);
        if(conf != null) {
            yield return uiConversation.PlayConversation(conf, keepLastSentence);
        }
    }

    public IEnumerator EndConversation() {
        EnableMaskSound(false);        
        yield return uiConversation.EndConverstion();
    }

    #endregion
    
    public void SetClickAnyFinished()
    {
        if(waitForClick != null && !waitForClick.IsFinished)
        {
            waitForClick.SetFinish();
        }
    }
    
	/// <summary>
	/// If a click wait is still pending, the new result is chained to finish when it does and the
	/// field keeps the older one; e.g. two calls before a click both finish on that one click.
	/// Otherwise the new result becomes the pending one.
	/// </summary>
	public WaitResult WaitForClick()
	{
        var newWaitForClick = new WaitResult();
        if(waitForClick != null && !waitForClick.IsFinished)
        {
            waitForClick.OnFinish(newWaitForClick.SetFinish);
        }
        else
        {
            waitForClick = newWaitForClick;
        }
        return newWaitForClick;
	}

	/// <summary>
	/// Same chaining as WaitForClick, for clicks on the highlight collider.
	/// </summary>
	public WaitResult WaitForClickHighlight()
	{
        var newWaitForClickHighlight = new WaitResult();
        if(waitForClickHighlight != null && !waitForClickHighlight.IsFinished)
        {
            waitForClickHighlight.OnFinish(newWaitForClickHighlight.SetFinish);
        }
        else
        {
            waitForClickHighlight = newWaitForClickHighlight;
        }
        return newWaitForClickHighlight;
	}
    
	/// <summary>
	/// The threshold is updated even when chaining, so it applies to the pending swipe too; a
	/// chained result receives the same gesture from the pending result's Result.
	/// </summary>
	public WaitResult<SceneTutorial.SwipeGesture> WaitForSwipeHighlight(float minOffsetPixel)
	{
        swipeOffsetPixel = minOffsetPixel;
        var newWaitForSwipeHighlight = new WaitResult<SceneTutorial.SwipeGesture>();
        if(waitForSwipeHighlight != null && !waitForSwipeHighlight.IsFinished)
        {
            waitForSwipeHighlight.OnFinish(delegate {
                newWaitForSwipeHighlight.SetFinish(waitForSwipeHighlight.Result);
            });
        }
        else
        {
            waitForSwipeHighlight = newWaitForSwipeHighlight;
        }
        return newWaitForSwipeHighlight;
	}
    /// <summary>
    /// Breaker of the mask fade in progress, replaced on each visibility change.
    /// </summary>
    Co.Breaker maskAnimationBreaker;
    /// <summary>
    /// Last requested mask visibility, not the current alpha.
    /// </summary>
    bool isMaskVisible;
}
