using UnityEngine;

/// <summary>
/// Turns NGUI's press events into hold events: onHold fires once when a press has lasted holdTime
/// seconds, onHoldHover reports true at that moment and false when the held press ends (release or
/// disable). Added on demand by Get, like UIEventListener.
/// </summary>
public class UIHoldEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public float holdTime = 0.5f;
    public VoidDelegate onHold;
    public BoolDelegate onHoldHover;

    bool pressed;
    bool holding;
    float pressTime;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            pressed = true;
            pressTime = Time.realtimeSinceStartup;
        }
        else
        {
            pressed = false;
            EndHold();
        }
    }

    void Update()
    {
        if (pressed && !holding && Time.realtimeSinceStartup - pressTime >= holdTime)
        {
            holding = true;
            if (onHold != null) onHold(gameObject);
            if (onHoldHover != null) onHoldHover(gameObject, true);
        }
    }

    void OnDisable()
    {
        pressed = false;
        EndHold();
    }

    void EndHold()
    {
        if (holding)
        {
            holding = false;
            if (onHoldHover != null) onHoldHover(gameObject, false);
        }
    }

    public static UIHoldEventListener Get(GameObject go)
    {
        UIHoldEventListener listener = go.GetComponent<UIHoldEventListener>();
        if (listener == null) listener = go.AddComponent<UIHoldEventListener>();
        return listener;
    }
}
