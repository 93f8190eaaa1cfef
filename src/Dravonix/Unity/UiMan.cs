/*
 * Holds UI-wide state: the NGUI and Scene layer numbers, mouse and touch settings for NGUI
 * cameras, a list of dynamic fonts to refresh, and a lock on interaction built from reasons.
 * LockCameras and UnlockCameras set and clear bits in lockInteractionReason. While any bit is set,
 * EnableInteractiveCameras keeps every UICamera and UIMultiTouchCamera disabled, saving their
 * enabled states to restore later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dravonix.Unity
{
	public class UiMan : Bean<UiMan>
	{
		public static int LayerNGUI;
		public static int LayerScene;
		/// <summary>
		/// Each value is a separate bit, so several reasons can hold the lock at once.
		/// </summary>
		[Flags]
		public enum LockReason
		{
			Console = 1,
			SceneFade = 2,
			PanelAnimation = 4,
		}
		
		public override void OnInit()
		{
			LayerNGUI = LayerMask.NameToLayer("NGUI");
			LayerScene = LayerMask.NameToLayer("Scene");
		}

		public void EnableMultiTouch(bool enabled)
		{
			Input.multiTouchEnabled = enabled;
		}

		public void LockCameras(LockReason reason)
		{
			lockInteractionReason |= reason;
			EnableInteractiveCameras(IsCameraLocked());
		}

		public void UnlockCameras(LockReason reason)
		{
			// Example: locking Console and SceneFade gives 3, and unlocking SceneFade leaves 1, so
			// the cameras stay disabled.
			lockInteractionReason &= ~reason;
			EnableInteractiveCameras(IsCameraLocked());
		}

		public bool IsCameraLocked()
		{
			// True only when no reason bit is set. Callers pass it as the enable flag, so cameras
			// return only after every reason is cleared.
			return lockInteractionReason == 0;
		}

		public void InitializeInteractiveCameras()
		{
			bool hasMouse = PlatformInfo.HasMouse, hasTouch = PlatformInfo.HasTouch;
			LogMan.Log("PlatformInfo: has Mouse: {0}, has Touch: {1}", hasMouse, hasTouch);
			foreach (UICamera cam in Resources.FindObjectsOfTypeAll(typeof(UICamera)))
			{
				cam.useMouse = hasMouse;
				cam.useTouch = hasTouch;
			}
		}

		public void InitializeDynamicFonts()
		{
			// Keeps only dynamic fonts, the ones ReloadDynamicFonts marks dirty.
			foreach (UIFont font in Resources.FindObjectsOfTypeAll(typeof(UIFont)))
			{
				if (font.isDynamic)
				{
					fonts.Add(font);
				}
			}
		}

		public void ReloadDynamicFonts()
		{
			foreach (var font in fonts)
			{
				font.MarkAsDirty();
			}
		}

		public void Release()
		{
			fonts.Clear();
		}

		void EnableInteractiveCameras(bool enable)
		{
			// interactiveDisabled keeps a second lock from overwriting the saved states with
			// already-disabled values.
			if (!enable && !interactiveDisabled)
			{
				originEnabledValues.Clear();
				foreach (var cam in Resources.FindObjectsOfTypeAll(typeof(UICamera)))
				{
					originEnabledValues[cam] = ((UICamera)cam).enabled;
					((UICamera)cam).enabled = false;
				}
				foreach (var cam in Resources.FindObjectsOfTypeAll(typeof(UIMultiTouchCamera)))
				{
					originEnabledValues[cam] = ((UIMultiTouchCamera)cam).enabled;
					((UIMultiTouchCamera)cam).enabled = false;
				}
				interactiveDisabled = true;
			}
			else if (enable && interactiveDisabled)
			{
				foreach (var cam in Resources.FindObjectsOfTypeAll(typeof(UICamera)))
				{
					// Only cameras saved at lock time are restored. A camera created during the
					// lock keeps its own state.
					if (originEnabledValues.ContainsKey(cam))
					{
						((UICamera)cam).enabled = originEnabledValues[cam];
					}
				}
				foreach (var cam in Resources.FindObjectsOfTypeAll(typeof(UIMultiTouchCamera)))
				{
					if (originEnabledValues.ContainsKey(cam))
					{
						((UIMultiTouchCamera)cam).enabled = originEnabledValues[cam];
					}
				}
				interactiveDisabled = false;
				originEnabledValues.Clear();
			}
		}

		LockReason lockInteractionReason;
		bool interactiveDisabled = false;
		readonly Dictionary<System.Object, bool> originEnabledValues = new Dictionary<object, bool>();

		readonly List<UIFont> fonts = new List<UIFont>();
	}
}
