/*
 * Turns raw pointer input into board touch events. Awake picks a touch device on Android and
 * iPhone builds and a mouse device elsewhere. Each frame, Update polls that device and compares
 * whether the pointer is pressed on touchCollider now and in the previous frame. From that it
 * raises begin, move or end events, with the point converted into this object's local space. A
 * separate Idle event fires once when the wait passes IdleTime, but only after RestartIdleEvent
 * has armed it.
 */
using System;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using UnityEngine;

public class GUIBoardInputMan : MonoBehaviour
{
	public event Action<BoardTouchEvent> TouchBeginned;
	public event Action<BoardTouchEvent> TouchMoved;
	public event Action<BoardTouchEvent> TouchEnded;

	public event Action<BoardTouchEvent> Idle;
	/// <summary>
	/// In seconds, compared against Time.time.
	/// </summary>
	private const float IdleTime = 5;

	public Collider touchCollider;

	IInputDevice device;
	/// <summary>
	/// True when the previous frame's press landed on touchCollider. Comparing it with this frame's
	/// value gives the touch phase.
	/// </summary>
	bool isColliderPressed;

	float idleStartTime;
	bool isIdleEventSend;
	/// <summary>
	/// False by default, so Idle cannot fire until RestartIdleEvent is called.
	/// </summary>
	bool isIdleEventEnabled;

	Camera cameraMain;
	Transform trans; // this transform
	
	/// <summary>
	/// Restarts the idle timer and allows Idle to fire once more.
	/// </summary>
	public void RestartIdleEvent()
	{
		isIdleEventEnabled = true;
		idleStartTime = Time.time;
		isIdleEventSend = false;
	}

	public void StopIdleEvent()
	{
		isIdleEventEnabled = false;
		idleStartTime = 0;
		isIdleEventSend = false;
	}

	void Awake()
	{
		// create input device
		if (Application.platform == RuntimePlatform.Android || 
		    Application.platform == RuntimePlatform.IPhonePlayer)
		{
			device = new TouchInputDevice ();
			// 不支持多点触
			Input.multiTouchEnabled = false;
		}
		else
		{ // for debug
			device = new MouseInputDevice ();
		}
	}
	
	void Start()
	{
		trans = transform;
		cameraMain = NGUITools.FindCameraForLayer(UiMan.LayerNGUI);

		idleStartTime = Time.time;
		isIdleEventSend = false;
	}

	void Update()
	{
		// The touch events are always evaluated before the idle check within the same frame.
		if (device != null)
		{
			device.Update();
			CheckAndBoardcastTouchEvent ();
			CheckAndBoardcastIdleEvent ();
		}
	}

	void CheckAndBoardcastTouchEvent ()
	{
		var eventType = CheckTouchEvent ();
		var pos = device.InputPos();
		
		if (eventType != FightInputEventType.None)
		{
			switch (eventType)
			{
			case FightInputEventType.TouchBegin:
				PostMessage(cameraMain, TouchBeginned, pos);
				break;
			case FightInputEventType.TouchMove:
				PostMessage(cameraMain, TouchMoved, pos);
				break;
			case FightInputEventType.TouchEnd:
				PostMessage(cameraMain, TouchEnded, pos);
				break;
			default:
				break;
			}
		}
	}
	
	void CheckAndBoardcastIdleEvent ()
	{
		if (!isIdleEventEnabled) { return; }

		// isIdleEventSend limits Idle to one event per RestartIdleEvent call, however long the
		// player stays idle.
		if (!isIdleEventSend && Time.time - idleStartTime > IdleTime)
		{
			isIdleEventSend = true;
			PostMessage (cameraMain, Idle, Vector3.zero);
		}
	}

	/// <summary>
	/// The screen point is turned into a world point by the NGUI camera and then into this
	/// transform's local space. This happens even when the event has no subscribers.
	/// </summary>
	void PostMessage (Camera camera, Action<BoardTouchEvent> eventToSend, Vector3 pointScreen)
	{
		var pointWorld = camera.ScreenToWorldPoint(pointScreen);
		var pointLocal = trans.InverseTransformPoint(pointWorld);
		if (eventToSend != null)
		{
			eventToSend(new BoardTouchEvent{screenPosition = pointScreen, localPosition = pointLocal});
		}
	}

	FightInputEventType CheckTouchEvent ()
	{
		// check state
		var prevPressed = isColliderPressed;
		// Counts as pressed only while the device is down and NGUI's last raycast hit
		// touchCollider. Dragging off the collider therefore ends the touch.
		isColliderPressed = device.IsPressed() && UICamera.lastHit.collider == touchCollider;
		
		// check event
		if ( prevPressed &&  isColliderPressed) { return FightInputEventType.TouchMove; }
		// This is reached on release, and also when a held pointer moves off the collider.
		if ( prevPressed && !isColliderPressed) { return FightInputEventType.TouchEnd; }
		if (!prevPressed &&  isColliderPressed && device.IsPressed()) { return FightInputEventType.TouchBegin; }
		return FightInputEventType.None;
	}
}
