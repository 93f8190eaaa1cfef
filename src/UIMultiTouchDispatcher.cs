/*
 * Forwards the OnClick, OnMultiPress, OnZoom, OnDrag and OnPress messages it receives, unchanged,
 * to target with SendMessage. It does nothing when target is unset, and receivers are optional.
 */
using UnityEngine;

public class UIMultiTouchDispatcher : MonoBehaviour {
	public GameObject target;

	
	void Notify(string name, object param)
	{
		if (target != null) {
			if (param == null) {
				target.SendMessage(name, SendMessageOptions.DontRequireReceiver);
			} else {
				target.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick(Vector3 mousePos)
	{
		Notify("OnClick", mousePos);
	}

	void OnMultiPress(bool p)
	{
		Notify("OnMultiPress", p);
	}

	void OnZoom(float p)
	{
		Notify("OnZoom", p);
	}

	void OnDrag(Vector2 delta)
	{
		Notify("OnDrag", delta);
	}

	void OnPress(bool p)
	{
		Notify ("OnPress", p);
	}
}
