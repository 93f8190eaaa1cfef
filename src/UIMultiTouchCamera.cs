/*
 * Turns touch input, or mouse input, into OnClick, OnPress, OnDrag, OnZoom and OnMultiPress
 * messages sent with SendMessage. The target is chosen when a press begins. It is either the fixed
 * eventNotifyTarget or the collider hit by a physics ray from this camera, and there is none when
 * an NGUI UICamera raycast hits first. A press stays a click until it outlasts maximalClickTime or
 * moves past maximalClickDistance. After that it becomes a drag, opened by Press(true) and one
 * Drag covering the whole offset so far. A second finger adds pinch zoom. The static dragSpeed and
 * zoomSpeed hold the latest measured speeds.
 */
using UnityEngine;

public class UIMultiTouchCamera : IgnoreTimeScale
{
	public enum EventNotifyMode
	{
		Static,		// eventNotifyTarget specified, no need to determine
		Raycast,	// determined by raycast
	}

	// notify mode
	public EventNotifyMode eventNotifyMode = EventNotifyMode.Static;

	public GameObject eventNotifyTarget;

	// notify mode Raycast
	public LayerMask eventLayers;

	// operationDecision
	public float mouseWheelZoomSpeed = 1;
	/// <summary>
	/// Scales the change in finger distance: fingers going from 200 to 220 px apart send Zoom(20 *
	/// 0.005 = 0.1).
	/// </summary>
	public float pinchZoomSpeed = 0.005f;
    
	public float maximalClickTime = 0.35f;			// short press, from press to release
	public float maximalClickDistance = 10f;		// should not move over osme distance
	/// <summary>
	/// Speeds are measured against a reference point renewed every 1 / speedUpdateFrequency
	/// seconds, 0.2 s at 5.
	/// </summary>
	public float speedUpdateFrequency = 5f;			// calculated times of move speed per second

	bool mClickStarted = false;
	float clickRemainingTime = 0;
	Vector3 clickStartPos = Vector3.zero;

	bool mZoomStarted = false;
	float oldZoom = 0;
	Vector3 lastZoomPos;

	GameObject eventTarget = null;

	bool mDragStarted = false;
	Vector3 lastMousePos;

	GameObject raycastTargetObject;
	float lastMoveSpeedCheckTime;
	float lastZoomSpeedCheckTime;
	public static Vector3 dragSpeed;
	Vector3 lastSpeedPos;
	public static float zoomSpeed;
	float lastZoom = 0;

	void Start()
	{
		if (eventNotifyMode == EventNotifyMode.Static && eventNotifyTarget == null) {
			Debug.LogError("eventNotifyTarget must be set when eventNotifyMode is Static");
		}
	}

	/// <summary>
	/// A hit on an NGUI element clears the target, so the UI handles that press. In Raycast mode
	/// the point is first normalised against the screen size; on 1920 x 1080, (960, 540) gives
	/// (0.5, 0.5). Points outside the camera's viewport rect are dropped before casting up to 10000
	/// units against eventLayers.
	/// </summary>
	void UpdateTarget(Vector3 poi)
	{
		RaycastHit hit = new RaycastHit();
		if (UICamera.Raycast(poi, ref hit)) {
			eventTarget = null;
			return;
		}

		if (eventNotifyMode != EventNotifyMode.Raycast){
			eventTarget = eventNotifyTarget;
		} else {
			Vector2 screenPos = new Vector2(poi.x / Screen.width, poi.y / Screen.height);
			// out of camera region: ignore
			if (!camera.rect.Contains(screenPos)) {
				eventTarget = null;
				return;
			}

			Ray ray = camera.ScreenPointToRay(poi);
			// we should ignore the event listener that far away. Maybe we should cut off along the far plane.
			if (Physics.Raycast(ray, out hit, 10000f, eventLayers)){
				eventTarget = hit.collider.gameObject;
			} else {
				eventTarget = null;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// HasMouse returns false and HasTouch true, so Update always takes the touch path.
		float dt = UpdateRealTimeDelta();
		if (HasMouse())
		{
			UpdateMouse(dt);
		}
		else if (HasTouch())
		{
			UpdateTouch(dt);
		}
	}

	void UpdateTouch(float delta)
	{
		if (Input.touchCount > 0) {
			// Touch 0, can be either 1st finger touch or a mouse.
			Touch touch = Input.GetTouch(0);
			switch (touch.phase) {
			case TouchPhase.Began:
				mClickStarted = true;
				clickRemainingTime = maximalClickTime;
				lastSpeedPos = clickStartPos = touch.position;
				lastMoveSpeedCheckTime = Time.realtimeSinceStartup;

				UpdateTarget(touch.position);
				break;
			case TouchPhase.Stationary:
			case TouchPhase.Moved:
				if (mClickStarted) {
					clickRemainingTime -= delta;
					// After 0.1 s with 12 px of movement (past 10), the press turns into a drag,
					// and dragSpeed is 12 / 0.1 = 120 px/s.
					if (clickRemainingTime < 0 || ((Vector3)(touch.position) - clickStartPos).magnitude > maximalClickDistance) {
						mClickStarted = false;
						mDragStarted = true;
						lastMousePos = touch.position;

						Press(true);
						var drag = (Vector3)touch.position - clickStartPos;
						dragSpeed = drag / (maximalClickTime - clickRemainingTime);
						Drag(drag);
					}
				} else {
					dragSpeed = ((Vector3)touch.position - lastSpeedPos) / (Time.realtimeSinceStartup - lastMoveSpeedCheckTime);
					Drag((Vector3)touch.position - lastMousePos);
					lastMousePos = touch.position;
					if (Time.realtimeSinceStartup - lastMoveSpeedCheckTime > 1 / speedUpdateFrequency) {
						lastSpeedPos = touch.position;
						lastMoveSpeedCheckTime = Time.realtimeSinceStartup;
					}
				}
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				// When the first finger lifts during a zoom, the zoom ends and drag tracking
				// restarts from the second finger's last position.
				if (mZoomStarted && touch.fingerId == 0) {
					mZoomStarted = false;
					MultiPress(false);
					lastSpeedPos = lastMousePos = lastZoomPos;
					lastMoveSpeedCheckTime = Time.realtimeSinceStartup - delta;
				} else {
					// A press still in its click phase sends OnClick with its start position. A
					// drag instead records its release speed and sends Press(false).
					if (mClickStarted) {
						mClickStarted = false;
						Click(clickStartPos);
					}
					if (mDragStarted) {
						mDragStarted = false;
						dragSpeed = ((Vector3)touch.position - lastSpeedPos) / (Time.realtimeSinceStartup - lastMoveSpeedCheckTime);
						Press(false);
					}
				}
				break;
			}

			// if two fingers are touched, they are both considered to be zooming, and other operations are ignored
			if (Input.touchCount > 1) {
				var secondTouch = Input.GetTouch(1);
				switch (secondTouch.phase) {
				case TouchPhase.Began:
					// zoom begins. other operations are ignored
					// the click operation is aborted, and are converted to dragging.
					if (mClickStarted) {
						// A pending click turns into a drag so that zoom and drag state stay
						// consistent.
						mClickStarted = false;
						mDragStarted = true;
						Press(true);
						lastMousePos = Input.GetTouch(0).position;
						var drag = lastMousePos - clickStartPos;
						dragSpeed = drag / (maximalClickTime - clickRemainingTime);
						Drag(drag);
					}
					mZoomStarted = true;
					// oldZoom is the per-frame reference for Zoom deltas; lastZoom is the slower
					// reference used for zoomSpeed.
					lastZoom = oldZoom = (secondTouch.position - touch.position).magnitude;
					lastZoomSpeedCheckTime = Time.realtimeSinceStartup;
					MultiPress(true);
					break;
				case TouchPhase.Stationary:
				case TouchPhase.Moved:
					var newZoom = (secondTouch.position - touch.position).magnitude;
					zoomSpeed = (newZoom - lastZoom) * pinchZoomSpeed / (Time.realtimeSinceStartup - lastZoomSpeedCheckTime);
					Zoom((newZoom - oldZoom) * pinchZoomSpeed);
					oldZoom = newZoom;
					lastZoomPos = secondTouch.position;

					if (Time.realtimeSinceStartup - lastZoomSpeedCheckTime > 1/speedUpdateFrequency) {
						lastZoom = oldZoom;
						lastZoomSpeedCheckTime = Time.realtimeSinceStartup;
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					mZoomStarted = false;
					zoomSpeed = ((secondTouch.position - touch.position).magnitude - lastZoom) * pinchZoomSpeed / (Time.realtimeSinceStartup - lastZoomSpeedCheckTime);
					MultiPress(false);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Left button version of the touch logic: the same click-to-drag rule applies, and the wheel
	/// zooms, retargeting first if the target was not chosen this frame.
	/// </summary>
	void UpdateMouse(float delta)
	{
		var updatedTarget = false;
		if (Input.GetMouseButtonDown(0)) {
			mClickStarted = true;
			clickRemainingTime = maximalClickTime;
			lastSpeedPos = clickStartPos = lastMousePos = Input.mousePosition;
			lastMoveSpeedCheckTime = Time.realtimeSinceStartup;

			UpdateTarget(Input.mousePosition);
			updatedTarget = true;
		} else if (Input.GetMouseButton(0)) {
			if (mClickStarted) {
				clickRemainingTime -= delta;
				if (clickRemainingTime < 0 || (Input.mousePosition - clickStartPos).magnitude > maximalClickDistance) {
					mClickStarted = false;
					mDragStarted = true;
					Press (true);
					
					var drag = Input.mousePosition - clickStartPos;
					dragSpeed = drag / (maximalClickTime - clickRemainingTime);
					Drag(drag);
					lastMousePos = Input.mousePosition;
				}
			} else if (mDragStarted) {
				dragSpeed = (Input.mousePosition - lastSpeedPos)/(Time.realtimeSinceStartup - lastMoveSpeedCheckTime);
				Drag(Input.mousePosition - lastMousePos);
				lastMousePos = Input.mousePosition;
				if (Time.realtimeSinceStartup - lastMoveSpeedCheckTime > 1/speedUpdateFrequency) {
					lastSpeedPos = Input.mousePosition;
					lastMoveSpeedCheckTime = Time.realtimeSinceStartup;
				}
			}
		} else if (Input.GetMouseButtonUp(0)) {
			if (mClickStarted) {
				mClickStarted = false;
				Click(clickStartPos);
			} else if (mDragStarted) {
				mDragStarted = false;
				dragSpeed = (Input.mousePosition - lastSpeedPos) / (Time.realtimeSinceStartup - lastMoveSpeedCheckTime);
				Press(false);
			}
		}
        
		float wheel = Input.GetAxis("Mouse ScrollWheel");
		if (wheel != 0){
			if(!updatedTarget) {
				UpdateTarget(Input.mousePosition);
			}
			Zoom(wheel * mouseWheelZoomSpeed);
		}
	}

	/// <summary>
	/// Null sends the message with no argument; receivers are optional. Boxed false or 0 is not
	/// null, so it is still passed.
	/// </summary>
	void Notify(string name, object param)
	{
		if (eventTarget != null) {
			if (param == null) {
				eventTarget.SendMessage(name, SendMessageOptions.DontRequireReceiver);
			} else {
				eventTarget.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Click(Vector3 mousePos)
	{
		Notify("OnClick", mousePos);
	}

	void MultiPress(bool p)
	{
		Notify("OnMultiPress", p);
	}

	void Zoom(float p)
	{
		Notify("OnZoom", p);
	}

	void Drag(Vector2 delta)
	{
		Notify("OnDrag", delta);
	}

	void Press(bool p)
	{
		Notify("OnPress", p);
	}

	bool HasMouse()
	{
		return false;
	}

	bool HasTouch()
	{
		return true;
	}
}
