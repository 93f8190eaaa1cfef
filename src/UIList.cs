/*
 * Runs a scrollable, recycling item list on an NGUI panel. Start runs only once, whether Unity,
 * SetData or Update calls it; it builds the IUIListBase picked by type and renderMode. OnItemBind
 * then fills each reused item from its entry in the IDataProvoider. Property setters only mark the
 * layout dirty. Each Update applies any pending layout, advances the list, shifts the panel and
 * its clip range by the scroll offset, runs drag inertia and then at most one queued action.
 * Press, drag and wheel messages move the scroll, and click and hold messages turn the touched
 * point into a data index.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravonix.UI;
using System;
using System.Linq;

[AddComponentMenu("DravonixUI/List")]
[RequireComponent(typeof(UIPanel))]
public class UIList : IgnoreTimeScale
{
	/// <summary>
	/// The list type descensds from Dravonix.UI.IUIListBase.
	/// VerticalList suite for continously long text with flexible scroll view.
	/// Both Vertical and Horizontal Grid are available for items unevenly fit in a rectangular shape.
	/// HorizontalOffsetVerticalList is "vertical list" with item offset ajustion.
	/// Now you can create your own List to satisfy your needs.
	/// 
	/// The list type has to be set in the editor inspector panel and may not be changed anymore. 
	/// </summary>
	public enum Type
	{
		VerticalList,
		VerticalGrid,
		HorizontalOffsetVerticalList,
	}

	public enum ShowCondition
	{
		Always,
		WhenDragging,
	}
	
	public enum RenderMode
	{
		Widgets,	/// Shows item as widgets. More convenient to handle complex actions.
		Draw,		/// Draw item in 2D. Better performance.
	}

	/// <summary>
	/// On release OnPress aims inertia at dragScroll + speed * DampDuration, with a damp time of
	/// |speed| / DampAcceration capped at DampDuration. At 1000 px/s that is a 500 px throw over
	/// 0.5 s (2 s before the cap); at 100 px/s it is a 50 px throw over 0.2 s.
	/// </summary>
	static readonly float DampAcceration = 500f;
	static readonly float DampDuration = 0.5f;

	public Type type;
	public GameObject item;
	public GameObject separator;
	public UIScrollBar scroll;
	public ShowCondition showScrollBars = ShowCondition.Always;
	public RenderMode renderMode;
	public UICanvas canvas;
    public bool  needNoDataTip;
    public GameObject noDataTip;
    public UILabel noDataTipText;
	/// <summary>
	/// SetData still writes this and CreateListAndInit reads it, so it mirrors the data count.
	/// </summary>
	[HideInInspector][Obsolete("Please use SetData to update data.",false)]
	public int count;
	public Margin padding;
	public HorizontalOffsetVerticalList.HorizontalOffsetConfig offsetConfig;

	/// <summary>
	/// Static, so every UIList shares them; OnClick writes the touched index and its world position
	/// before checking that the index is inside the data.
	/// </summary>
	public static int lastHitIndex = 0;
	public static Vector3 lastHitObjectPosition = Vector3.zero;
    
    /// <summary>
    /// Start is reached from Unity, from SetData and from every Update, so this flag makes setup
    /// happen once.
    /// </summary>
    protected bool isStarted = false;
	//	===============================end inspector props

	Margin itemMargin = new Margin();
	int separatorLocation = -1;

	Camera mCam;
	Transform mTransform;
	UIRoot root;
	UIPanel panel;
	Vector3 originalPos;

	NRect clipRect;
	NRect itemSize;

	IUIListBase list;
	IDataProvoider data;

	int cols = 1;
	/// <summary>
	/// True when the created list type implements IUIListWithSeparator; UpdateLayout pushes
	/// separator settings only then.
	/// </summary>
	bool isListAssembleSeparator;
	string separatorText = string.Empty;

	// used when editing the inspector                   
	bool needUpdateLayout = false;

	// for dragging
	bool dragging = false;
	/// <summary>
	/// Float scroll position built up by dragging and inertia, not clamped itself; list.Scroll
	/// receives its clamped integer.
	/// </summary>
	float dragScroll = 0;
	float lastScrollPos = 0;
	float lastTouchUpdateTime = 0;
	bool dragScrollDisabled = false;

	/// <summary>
	/// Inertia state: dampSpeed is in pixels per second, sampled while dragging, then decayed by
	/// SmoothDamp toward dampTarget over dampTime.
	/// </summary>
	bool dampStart = false;
	float dampSpeed = 0;
	float dampTarget = 0;
	float dampTime = 0;

	Bounds mBounds;
	bool mCalculatedBounds = false;

	/// <summary>
	/// Update runs one action per frame, so several queued changes are spread over several frames.
	/// </summary>
	Queue<System.Action> actionQueue = new Queue<System.Action>();

	public Bounds bounds{
		get{
			if (!mCalculatedBounds){
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTransform, mTransform);
			}
			return mBounds;
		}
	}
	
	/// <summary>
	/// Reading gives the list's current pixel scroll. Setting cancels inertia and applies the value
	/// only when a later Update dequeues it, so a read right after still returns the old scroll.
	/// </summary>
	public int Scroll{
		get{ return list.Scroll; }
		set{
            dampStart = false;

			actionQueue.Enqueue(()=>{
				list.Scroll = value;
				UpdateScrollBarView();
			});
		}
	}

	public int ScrollMax { get { return list.MaxScroll; } } 

	/// <summary>
	/// These setters flag a layout pass only when the value really changes; the pass runs in the
	/// next Update.
	/// </summary>
	public Margin ItemMargin {
		get{ return itemMargin; }
		set{
			if (itemMargin != value)
				needUpdateLayout = true;
			itemMargin = value;
		}
	}

	public int Cols {
		set{
			if( cols != value ) needUpdateLayout = true;
			cols = value;
		}
	}

	public NRect Position {
		get{ return clipRect; }
		set{
			if( clipRect != value ) needUpdateLayout = true;
			clipRect = value;
		}
	}
	
	public int SeparatorLocation
	{
		set{
			if (separatorLocation != value) needUpdateLayout = true;
			separatorLocation = value;
		}
	}

	public string SeparatorText{
		set{ 
			if (separatorText != value) needUpdateLayout = true;
			separatorText = value;
		}
	}

    public string NoDataTipText
    {
        set
        {
            // Has no effect unless needNoDataTip is set and a label is assigned.
            if (needNoDataTip && noDataTipText != null)
            {
                needUpdateLayout = true;
                noDataTipText.text = value;
            }

        }
    }


	public bool DragScrollDisabled  {
		get { return dragScrollDisabled; }
		set { dragScrollDisabled = value; }
	}

    /// <summary>
    /// Are the contents of the scroll view bigger than the visible area?
    /// </summary>

    public bool ShouldMoveVertically
    {
        // Adds the soft-clip softness for both edges to the content height, then compares it with
        // the clip height: bounds 300, softness 10 and clip 310 give 320 > 310, so true.
        get
        {
            float size = bounds.size.y;

            if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f;
            return size > panel.clipRange.w;
        }
    }
    #region Public - called by using class
    
	/// <summary>
	/// Calls Start first, so the list exists even before Unity starts this component. Null data is
	/// treated as an empty list. Resetting SeparatorLocation to -1 flags a layout pass only if a
	/// separator was set.
	/// </summary>
	public void SetData(IDataProvoider data){
        
        Start();

        if (data != null)
        {
            this.data = data;
            list.Count = count = data.Count;
        }
        else
        {
            this.data = null;
            list.Count = count = 0;
        }
     
        if (noDataTip != null)
        {
            noDataTip.SetActive(needNoDataTip && count == 0);
        }

        SeparatorLocation = -1;
        list.DataChanged();

        dampStart = false;
		// Queued, so the scroll bar refresh runs after the next layout pass and list update.
		actionQueue.Enqueue(UpdateScrollBarView);

	}
    #endregion

    #region Inherit functions
    // show up
    void Start(){

		// Resolves components, reads the panel clip, builds the list, applies the first layout and
		// hooks up the scroll bar. It needs a parent transform. The object and its parent are
		// activated for setup and then returned to their prior active state.
		if( isStarted ) return;
        isStarted = true;
		needUpdateLayout = true;
		separatorLocation = -1;
		separatorText = string.Empty;

		GameObject parent = transform.parent.gameObject;
		bool wasActive = gameObject.activeSelf;
        bool parentWasActive = parent.activeSelf;
        if (!wasActive)
        {
            gameObject.SetActive(true);
        }
        if (!parentWasActive)
        {
            parent.SetActive(true);
        }

		ExtractNecessaryComponents ();
		ObtainNecessaryData ();
		CreateListAndInit ();

		UpdateLayout(clipRect);

		InitScroll ();
		item.SetActive(false);
		if (!wasActive)
        {
			gameObject.SetActive(false);
        }
		if (!parentWasActive)
		{
			parent.SetActive(false);
		}
	}

	void ExtractNecessaryComponents()
	{
		mTransform = transform;
		mCam = NGUITools.FindCameraForLayer(gameObject.layer);
		root = NGUITools.FindInParents<UIRoot>(gameObject);
		panel = GetComponent<UIPanel>();
	}

	void ObtainNecessaryData()
	{
		clipRect = OULayoutUtils.GetPanelClipRect (panel);
		originalPos = transform.localPosition;
	}

	void CreateListAndInit()
	{
		list = CreateList();
		list.OnItemClone += OnItemClone;
		list.OnItemBind += OnItemBind;
		list.Count = count;
	}

	/// <summary>
	/// The item size is the template rect times its local scale, e.g. 100 x 40 at scale 2 becomes
	/// 200 x 80. Only VerticalGrid looks at renderMode; Draw builds an IncrementalDrawVerticalGrid
	/// using canvas and separator. A type outside the switch returns null.
	/// </summary>
	IUIListBase CreateList()
	{
		itemSize = OULayoutUtils.GetNGUIObjectRect(item);
		itemSize.width *= item.transform.localScale.x;
		itemSize.height *= item.transform.localScale.y;
		switch (type) {
		case Type.VerticalList:
			isListAssembleSeparator = typeof(IUIListWithSeparator).IsAssignableFrom(typeof(VerticalList));
			return new VerticalList (gameObject, item, clipRect, itemSize, padding, itemMargin);
		case Type.VerticalGrid:
			if (renderMode == RenderMode.Widgets) {
				isListAssembleSeparator = typeof(IUIListWithSeparator).IsAssignableFrom(typeof(VerticalGrid));
				return new VerticalGrid(gameObject, item, this.cols, clipRect, itemSize, padding, itemMargin);
			} else {
				isListAssembleSeparator = typeof(IUIListWithSeparator).IsAssignableFrom(typeof(IncrementalDrawVerticalGrid));
				return new IncrementalDrawVerticalGrid(item, separator, canvas, this.cols, clipRect, itemSize, padding, itemMargin);
			}
		case Type.HorizontalOffsetVerticalList:
			isListAssembleSeparator = typeof(IUIListWithSeparator).IsAssignableFrom(typeof(HorizontalOffsetVerticalList));
			return new HorizontalOffsetVerticalList(gameObject, item, clipRect, itemSize, padding, itemMargin, offsetConfig);
		}

		return null;
	}

	void OnItemClone(GameObject go)
	{
		UIEventNotify.AddOnChildColliders(go, gameObject);
	}

	// add data to item, when reused
	void OnItemBind(GameObject go, int index)
	{
		// Uses the first UIListItem in the item, inactive children included, and otherwise falls
		// back to SendMessage. With no provider or a null entry, the item is cleared instead of
		// updated.
		UIListItem listItem = go.GetComponentsInChildren<UIListItem>(true).FirstOrDefault();
		if (data != null && data[index] != null) {
			if (listItem != null) {
				listItem.DataUpdate(data[index]);
			} else {
				go.SendMessage("DataUpdate", data[index], SendMessageOptions.DontRequireReceiver);
			}
		} else {
			if (listItem != null) {
				listItem.DataClear();
			} else {
				go.SendMessage("DataClear", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Unless the mode is Always, the bar starts invisible and LateUpdate fades it in.
	/// </summary>
	void InitScroll()
	{
		if (scroll != null) {
			UpdateScrollBarView();
			scroll.onChange = OnScrollBar;
			// hide the scrollBar on default.
			scroll.alpha = showScrollBars == ShowCondition.Always ? 1f : 0f;
		}
	}

	// update phase of scroll bar,
	// used by Opration 
	void OnScrollBar(UIScrollBar sb)
	{
		list.ScrollPercent = scroll.scrollValue;
	}

	public void SetNeedToUpdateLayout()
	{
		needUpdateLayout = true;
	}


	#endregion

	#region Unity Life Cycle

	/// <summary>
	/// Layout is applied before list.Update so the list works with the current clip. The panel
	/// moves up by Scroll while its clip range moves down by the same amount, so the window stays
	/// put and the content scrolls. With Scroll 120, panel y is originalPos.y + 120 and clip centre
	/// y is clipRect.center.y - 120.
	/// </summary>
	protected void Update(){

		Start();

		UpdateLayout(clipRect);

		// magic called here
		list.Update();

		// update with panel
		panel.clipRange = new Vector4(clipRect.center.x, clipRect.center.y - list.Scroll, clipRect.size.x, clipRect.size.y);
		panel.transform.localPosition = new Vector3(originalPos.x, originalPos.y + list.Scroll, originalPos.z);
		
		RefreshDraggingRelatedData();

		RefreshWhenDraggingIsOver();

		ExecuteActionQueueStepByStep();
	}

    /// <summary>
    /// When bars are not always shown, alpha rises by 6 per second while dragging content taller
    /// than the view and falls by 2 per second otherwise. A fade-in takes about 0.17 s and a
    /// fade-out 0.5 s. In Always mode any alpha below 0.9 snaps back to 1.
    /// </summary>
    protected void LateUpdate()
    {
        if (!Application.isPlaying) return;

        if (scroll != null)
        {
            float dt = UpdateRealTimeDelta();

            // Fade the scroll bars
            if (showScrollBars != ShowCondition.Always)
            {
                bool vertical = false;

                if (dragging) vertical = ShouldMoveVertically;
                
                if (scroll)
                {
                    float alpha = scroll.alpha;
                    alpha += vertical ? dt * 6f : -dt * 2f;
                    alpha = Mathf.Clamp01(alpha);
                    if (scroll.alpha != alpha) scroll.alpha = alpha;
                }
            }
            else if (scroll.alpha < 0.9f)
            {
                scroll.alpha = 1f;
            }
        }
    }

	// mainly update the clip
	void UpdateLayout(NRect value)
	{
		// Runs only when a change was flagged and clears the flag. It then refits the scroll bar
		// at full height to the right of the clip rect.
		if (!needUpdateLayout) return;
		needUpdateLayout = false;
		
		OULayoutUtils.SetPanelClipRect(panel, value);
		
		list.Padding = padding;
		list.Cols = cols;
		if (isListAssembleSeparator)
		{
			(list as IUIListWithSeparator).SeparatorLocation = separatorLocation;
			(list as IUIListWithSeparator).SeparatorText = separatorText;
		}
		list.Resize (value, itemMargin);

		if (scroll != null) {
			NRect scrollRect = OULayoutUtils.GetScrollRect(scroll);
			OULayoutUtils.SetScrollRect(scroll, OULayoutUtils.GetLayoutRightFillHeight(value, scrollRect, padding));
			mCalculatedBounds = false;
		}

        if (needNoDataTip && noDataTip != null)
        {
            noDataTip.transform.localPosition = transform.localPosition;
        }

	}

	// for inertia 
	void RefreshDraggingRelatedData()
	{
		if (dragging) {
			// Pixels moved since the previous frame divided by real seconds elapsed: 30 px in
			// 0.016 s gives 1875 px/s.
			dampSpeed = (dragScroll - lastScrollPos) / (Time.realtimeSinceStartup - lastTouchUpdateTime);
			lastScrollPos = dragScroll;
			lastTouchUpdateTime = Time.realtimeSinceStartup;
		}
	}

	void RefreshWhenDraggingIsOver()
	{
		if (dampStart) {
			// SmoothDamp updates dampSpeed through ref. Speed drops to zero once the clamped
			// scroll reaches the edge it heads for, and damping ends when |speed| falls below
			// 0.01.
			dragScroll = Mathf.SmoothDamp(dragScroll, dampTarget, ref dampSpeed, dampTime);
			list.Scroll = ClampedScrollPixel(dragScroll,0,list.MaxScroll);

			// prevent too big move to list.scroll when dragScroll smooth damp
			if (dampSpeed > 0 && list.Scroll >= list.MaxScroll || dampSpeed < 0 && list.Scroll <= 0) {
				dampSpeed = 0;
			}
			
			UpdateScrollBarView();
			if (Mathf.Abs(dampSpeed) < 0.01f) {
				dampStart = false;
			}
		}
	}

	void UpdateScrollBarView()
	{
		if (scroll != null) {
			// Hidden when MaxScroll is 0, because there is nothing to scroll.
			scroll.gameObject.SetActive(list.MaxScroll > 0);
			scroll.barSize = list.BarPercent;
			scroll.scrollValue = list.ScrollPercent;
			mCalculatedBounds = false;
		}
	}

	void ExecuteActionQueueStepByStep()
	{
		if (actionQueue.Count > 0) {
			Action action = actionQueue.Dequeue();
			action();
		}
	}
	#endregion

	#region OnUserAction //called by which must be attched to this gameobject
	// for dragging
	protected void OnPress(bool press)
	{
		// Release starts inertia from the last sampled speed; a press stops inertia and resyncs
		// dragScroll to the list. A press while the list still moves faster than 100 px/s cancels
		// that touch's click, so stopping a fling does not also activate an item.
		if (!press) {
			dampTarget = dragScroll + dampSpeed * DampDuration;
			dampTime = Mathf.Abs(dampSpeed)/DampAcceration;

			if(dampTime > DampDuration) dampTime = DampDuration;
			dampStart = true;	
			dragging = false;
		} else {
			// ignore the press when scroll damp above a specific speed, preventing accident errors
			if (Mathf.Abs(dampSpeed) > 100f) {
				UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
			}
			dampStart = false;	
			dragging = true;
			dragScroll = list.Scroll;
		}
	}

	protected void OnDrag(Vector2 delta)
	{
		if (dragScrollDisabled) return;
        
		// The screen delta is converted to UI units through the root. Only the value handed to the
		// list is clamped, not dragScroll.
		dragScroll += OUTools.ScreenToUI(root, delta.y);
		list.Scroll = ClampedScrollPixel(dragScroll,0,list.MaxScroll);
        UpdateScrollBarView();
	}

    protected void OnScroll(float delta)
    {
		// The wheel delta is scaled by OUConfig.scrollToPixel and subtracted, so a positive delta
		// moves toward scroll 0.
		list.Scroll = ClampedScrollPixel(list.Scroll - delta * OUConfig.scrollToPixel, 0, list.MaxScroll);
        UpdateScrollBarView();
    }

    // clip the absolute scroll pixel
	int ClampedScrollPixel(float scroll, int min, int max)
	{
		return MathUtil.Clamp((int)scroll,min,max);
	}

	protected void OnClick()
    {
        // In Widgets mode a click counts only when the hovered object's name starts with the
        // template item's name.
        if (renderMode == RenderMode.Widgets && UICamera.hoveredObject != null && item != null
            && !UICamera.hoveredObject.name.StartsWith(item.name))
        {
            return;
        }

        int index = GetDataIndexInPosition(UICamera.lastTouchPosition);
        lastHitIndex = index;
		lastHitObjectPosition = GetDataItemPosition(index);
		if (index >= 0 && data != null && index < data.Count)
		{
			IUIListDataItem dataItem = data[index] as IUIListDataItem;
			if (dataItem != null) {
				dataItem.OnClick();
			}
		}
	}

	/// <summary>
	/// If the data item's OnHold returns true, the click for this touch is cancelled; OnHoldHover
	/// works the same way.
	/// </summary>
	protected void OnHold()
    {
        int index = GetDataIndexInPosition(UICamera.lastTouchPosition);
        if (index >= 0 && data != null && index < data.Count)
        {
			IUIListDataItem dataItem = data[index] as IUIListDataItem;
			if ((dataItem != null) && dataItem.OnHold()){
				UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
			}
		}
	}

	protected void OnHoldHover(bool isHover)
	{
		int index = GetDataIndexInPosition(UICamera.lastTouchPosition);
		if (index >= 0 && data != null && index < data.Count)
		{
			IUIListDataItem dataItem = data[index] as IUIListDataItem;
			if ((dataItem != null) && dataItem.OnHoldHover(isHover)){
				UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
			}
		}
	}


	#endregion

	// app may do this by themself.
	public void DataItemChanged () {
		list.DataItemChanged();
	}

	// return the world space bounds of the item at the given index.
	public Bounds BoundsOfItem(int index)
	{
		// Builds the item's rect around its centre in list space and maps two opposite corners to
		// world space. Centre (0, -50) with size 200 x 80 gives corners (-100, -10) and (100,
		// -90); the bounds have zero depth.
		Vector3 relativePos = list.GetItemRelativePosition(index);
		Vector3 p1 = mTransform.TransformPoint(new Vector3(relativePos.x - itemSize.width / 2f, relativePos.y + itemSize.height / 2f, relativePos.z));
		Vector3 p2 = mTransform.TransformPoint(new Vector3(relativePos.x + itemSize.width / 2f, relativePos.y - itemSize.height / 2f, relativePos.z));
		Bounds bounds = new Bounds ((p1+p2)/2f, new Vector3(Math.Abs(p2.x - p1.x), Math.Abs(p2.y - p1.y), 0f));
		return bounds;
	}

	public int GetDataIndexInPosition(Vector3 screenPos)
	{
		// Converts the screen point to world space through the camera found for this layer, then
		// to local space, where the list resolves the index.
		Vector3 worldPos = mCam.ScreenToWorldPoint(screenPos);
		Vector3 localPos = mTransform.InverseTransformPoint(worldPos);
		return list.GetDataIndexInPosition(localPos);
	}

	public Vector3 GetDataItemPosition(int index)
	{
		return mTransform.TransformPoint(list.GetItemRelativePosition(index));
    }
}
