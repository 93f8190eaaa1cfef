// Stand-in for the NGUI 2 toolkit (not the real library): the event camera's shared state, the event listener and
// the event forwarder. Events arrive as NGUI's messages (OnClick, OnPress, ...) sent with SendMessage; the stand-in
// reads no touches itself, and its raycast asks the engine's physics, which hits nothing.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	static readonly List<UICamera> mList = new List<UICamera>();
	static GameObject mSel;

	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static RaycastHit lastHit;
	public static Camera currentCamera;
	public static GameObject hoveredObject;
	// An object that is to get a copy of every event; held for the project's code, the stand-in sends none.
	public static GameObject genericEventHandler;

	public bool useMouse = true;
	public bool useTouch = true;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	// Changing the selection tells the old object OnSelect(false) and the new one OnSelect(true).
	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			GameObject old = mSel;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			mSel = value;
			if (mSel != null) mSel.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
	void OnDisable() { mList.Remove(this); }

	// Casts a ray from a screen point through each enabled event camera; true with lastHit and hit set on a hit.
	public static bool Raycast(Vector3 inPos, ref RaycastHit hit)
	{
		foreach (UICamera uc in mList)
		{
			if (uc == null || !uc.enabled || !uc.gameObject.activeInHierarchy) continue;
			Camera cam = uc.cachedCamera;
			if (cam == null) continue;
			Ray ray = cam.ScreenPointToRay(inPos);
			RaycastHit h;
			if (Physics.Raycast(ray.origin, ray.direction, out h))
			{
				hit = h;
				lastHit = h;
				currentCamera = cam;
				return true;
			}
		}
		return false;
	}
}

// Turns NGUI's event messages on its object into delegate calls.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }

	// The object's listener, added on first use.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// Passes the chosen event messages on to the target object.
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onHover, onPress, onClick, onDoubleClick, onSelect, onDrag, onDrop, onSubmit, onScroll, onInput;

	void Forward(bool on, string message, object arg)
	{
		if (!on || target == null) return;
		if (arg == null) target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	void OnHover(bool isOver) { Forward(onHover, "OnHover", isOver); }
	void OnPress(bool pressed) { Forward(onPress, "OnPress", pressed); }
	void OnClick() { Forward(onClick, "OnClick", null); }
	void OnDoubleClick() { Forward(onDoubleClick, "OnDoubleClick", null); }
	void OnSelect(bool selected) { Forward(onSelect, "OnSelect", selected); }
	void OnDrag(Vector2 delta) { Forward(onDrag, "OnDrag", delta); }
	void OnDrop(GameObject go) { Forward(onDrop, "OnDrop", go); }
	void OnSubmit() { Forward(onSubmit, "OnSubmit", null); }
	void OnScroll(float delta) { Forward(onScroll, "OnScroll", delta); }
	void OnInput(string text) { Forward(onInput, "OnInput", text); }
}
