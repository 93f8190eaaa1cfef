/*
 * Forwards NGUI press, drag, scroll and click messages from its GameObject to a listener through
 * SendMessage. It forwards only while the component is enabled, its object is active and a
 * listener is set. Add reuses an existing component or attaches one, then sets the listener.
 * AddOnChildColliders does the same for every collider under a root, including inactive ones.
 */
using UnityEngine;

public class UIEventNotify : MonoBehaviour
{
	public GameObject listener;

	GameObject self;

	public static void Add(GameObject go, GameObject listener)
	{
		UIEventNotify comp = go.GetComponent<UIEventNotify>();
		if (comp==null)
			comp=go.AddComponent<UIEventNotify>();
		comp.listener=listener;

	}

	public static void AddOnChildColliders(GameObject root, GameObject listener)
	{
		foreach(Collider coll in root.transform.GetComponentsInChildren<Collider>(true))
		{
			Add(coll.gameObject, listener);
		}
		
	}

	void Start()
	{
		// self is cached here; the NGUITools.GetActive checks read this cached value.
		self=gameObject;
	}
	void OnPress(bool pressed)
	{
		if (enabled && NGUITools.GetActive(self) && listener!=null)
		{
			// DontRequireReceiver makes a listener with no matching method a no-op instead of an
			// error.
			listener.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(self) && listener!=null)
		{
			listener.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnScroll(float delta)
	{
		if (enabled && NGUITools.GetActive(self) && listener!=null)
		{
			listener.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
		}
	}
	void OnClick()
	{
		if (enabled && NGUITools.GetActive(self) && listener!=null)
		{
			listener.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
