/*
 * Extension methods that attach or clear UI input callbacks on GameObjects and Components through
 * UIEventListener.Get and UIHoldEventListener.Get. The OnX methods add handlers with +=, so
 * repeated calls stack, and each lambda drops the sender argument. The ResetOnX methods assign
 * null to a whole delegate slot, removing every handler on it at once. Component overloads forward
 * to the GameObject versions, and array overloads loop while skipping null entries. The
 * access-limited helpers wrap OnClick or OnSelect in a gate that shows a tip when the check fails.
 */
using System;

namespace Dravonix.Unity
{
	public static class UIEventUtils
	{
		/// <summary>
		/// Reuses an existing UIForwardEvents on sender or adds one, then points it at receiver
		/// with every listed event flag on. Calling again only retargets the same component.
		/// </summary>
		public static void ForwardAll(this UnityEngine.GameObject sender, UnityEngine.GameObject receiver)
		{
			UIForwardEvents fe = sender.GetComponent<UIForwardEvents>();
			if (fe == null) fe = sender.AddComponent<UIForwardEvents>();
			fe.target = receiver;
			fe.onClick = true;
			fe.onDoubleClick = true;
			fe.onDrag = true;
			fe.onDrop = true;
			fe.onHover = true;
			fe.onInput = true;
			fe.onPress = true;
			fe.onScroll = true;
			fe.onSelect = true;
			fe.onSubmit = true;
		}
	
		public static void ResetOnClick(this UnityEngine.Component obj)
		{
			if (obj != null) {
				// Assigning null drops all click handlers on the object, including ones added by
				// OnClick from other places.
				UIEventListener.Get(obj.gameObject).onClick = null;
			}
		}
		
		public static void ResetOnClick(this UnityEngine.GameObject obj)
		{
			if(obj != null)
			{
				UIEventListener.Get(obj).onClick = null;
			}
		}
		
		public static void ResetOnHoldHover(this UnityEngine.Component obj)
		{
			if (obj != null) {
				UIHoldEventListener.Get(obj.gameObject).onHoldHover = null;
			}
		}
		
		public static void ResetOnHoldHover(this UnityEngine.GameObject obj)
		{
			if(obj != null)
			{
				UIHoldEventListener.Get(obj).onHoldHover = null;
			}
		}
		
		public static void ResetOnPress(this UnityEngine.Component obj)
		{
			if(obj != null)
			{
				UIEventListener.Get(obj.gameObject).onPress = null;
			}
		}
		
		public static void ResetOnPress(this UnityEngine.GameObject obj)
		{
			if(obj != null)
			{
				UIEventListener.Get(obj).onPress = null;
			}
		}
		
		public static void ResetOnDrag(this UnityEngine.Component obj)
		{
			if(obj != null)
			{
				UIEventListener.Get(obj.gameObject).onDrag = null;
			}
		}

		public static void ResetOnSelect(this UnityEngine.Component obj)
		{
			if (obj != null) {
				UIEventListener.Get(obj.gameObject).onSelect = null;
			}
		}
		
		public static void OnClick(this UnityEngine.Component obj, Action action)
		{
			if(obj != null)
			{
				// Each call adds another handler, so registering twice runs action twice per
				// click. action itself is not checked for null.
				UIEventListener.Get(obj.gameObject).onClick += (go) => action();
			}
		}
		
		public static void OnClick(this UnityEngine.GameObject obj, Action action)
		{
			if(obj != null)
			{
				UIEventListener.Get(obj).onClick += (go)=> action();
			}
		}

		public static void OnPress(this UnityEngine.Component[] compList, Action act)
		{
			if(compList != null)
			{
				// Null entries are skipped; each remaining component's GameObject gets its own
				// handler that runs act on press down.
				for(int i=0,imax=compList.Length;i<imax;++i)
				{
					if(compList[i] != null)
					{
						OnPress(compList[i].gameObject, act);
					}
				}
			}
		}

		public static void OnSelect(this UnityEngine.Component comp, Action act)
		{
			OnSelect(comp.gameObject, act);
		}

		/// <summary>
		/// Unlike most overloads here, obj is not checked for null before UIEventListener.Get.
		/// </summary>
		public static void OnSelect(this UnityEngine.GameObject obj,Action act)
		{
			UIEventListener.Get(obj).onSelect += (go, selected)=>
			{
				if(selected)
				{
					// The selection is cleared before act runs, so the object does not stay
					// selected after its handler fires.
					UICamera.selectedObject = null;
					act();
				}
			};
		}
		
		public static void OnPress(this UnityEngine.Component comp, Action act)
		{
			OnPress(comp.gameObject, act);
		}

		public static void OnPress(this UnityEngine.GameObject obj,Action act)
		{
			// Only the press-down edge runs act. OnRelease registers on the same onPress slot for
			// the release edge, so ResetOnPress clears both.
			UIEventListener.Get(obj).onPress += (go, pressed)=>
			{
				if(pressed)
				{
					act();
				}
			};
		}

		public static void OnRelease(this UnityEngine.Component comp, Action act)
		{
			OnRelease(comp.gameObject, act);
		}

		public static void OnRelease(this UnityEngine.GameObject obj,Action act)
		{
			// On a GameObject, .gameObject returns the object itself, so this behaves like the
			// other GameObject overloads.
			UIEventListener.Get(obj.gameObject).onPress+= (go, pressed)=>
			{
				if(!pressed)
				{
					act();
				}
			};
		}

		public static void OnPress(this UnityEngine.Component obj, Action<bool> action)
		{
			if(obj != null)
			{
				UIEventListener.Get(obj.gameObject).onPress += (go, pressed) => action(pressed);
			}
		}
		
		public static void OnPress(this UnityEngine.GameObject obj, Action<bool> action)
		{
			if(obj != null)
			{
				UIEventListener.Get(obj).onPress += (go, pressed)=> action(pressed);
			}
		}
		
		public static void OnDrag(this UnityEngine.GameObject obj, Action<UnityEngine.Vector2> action)
		{
			if(obj != null)
			{
				// The lambda parameter named pressed carries the drag delta Vector2, which is
				// passed through unchanged.
				UIEventListener.Get(obj).onDrag += (go, pressed)=> action(pressed);
			}
		}
		
		public static void OnDrag(this UnityEngine.Component obj, Action<UnityEngine.Vector2> action)
		{
			OnDrag(obj.gameObject, action);
		}
		
		public static void OnDrop(this UnityEngine.GameObject obj, Action<UnityEngine.GameObject> action)
		{
			if(obj != null)
			{
				// Here pressed is the dropped GameObject, which is passed straight to action.
				UIEventListener.Get(obj).onDrop += (go, pressed)=> action(pressed);
			}
		}

		public static void OnHold(this UnityEngine.GameObject obj, Action callback)
		{
			// Nothing is registered unless both obj and callback are non-null.
			if(obj != null && callback != null)
			{
				UIHoldEventListener.Get(obj).onHold += (go) => callback();
			}
		}

		public static void OnHold(this UnityEngine.Component obj, Action callback)
		{
			if(obj != null && callback != null)
			{
				OnHold(obj.gameObject, callback);
			}
		}

		public static void OnHoldHover(this UnityEngine.Component[] compList, Action<bool> callback)
		{
			// A null array or a null callback registers nothing; null entries inside the array are
			// skipped.
			if(compList != null && callback != null)
			{
				for(int i=0,imax=compList.Length;i<imax;++i)
				{
					if(compList[i] != null)
					{
						OnHoldHover(compList[i].gameObject, callback);
					}
				}
			}
		}

		public static void OnHoldHover(this UnityEngine.Component obj, Action<bool> callback)
		{
			if(obj != null && callback != null)
			{
				OnHoldHover(obj.gameObject, callback);
			}
		}

		public static void OnHoldHover(this UnityEngine.GameObject obj, Action<bool> callback)
		{
			if(obj != null && callback != null)
			{
				UIHoldEventListener.Get(obj).onHoldHover += (go, b) => callback(b);
			}
		}

		/// <summary>
		/// 监听悬浮提示
		/// </summary>
		public static void OnHoldTip(this UnityEngine.GameObject obj, Action<bool> callback)
		{
			if(obj == null || callback == null)
			{
				return;
			}
			// Each OnHoldTip call captures its own showing flag and forwards only changes. Hover
			// events true, true, false give callback(true) once, then callback(false) once.
			bool showing = false;
			OnHoldHover(obj, (isHover) => 
			{
				if(isHover && !showing)
				{
					showing = true;
					callback(true);
				}
				else if(!isHover && showing)
				{
					showing = false;
					callback(false);
				}
			});
		}

		/// <summary>
		/// 需要根据模块解锁状态限制调用的回调函数，例如：子界面按钮
		/// </summary>
		/// <param name="disableTipFunc">传入null则使用默认提示，非空则使用传入的函数</param>
		public static void OnAccessLimitedClick(this UnityEngine.Component obj, ModuleName module, Action action, Action disableTipFunc = null)
		{
			// The module check runs inside the lambda at click time, so a module unlocked after
			// registration is honoured without registering again.
			OnAccessLimitedClick(obj, () => Bean<DungeonMan>.Instance.IsModuleOpened(module), action, disableTipFunc);
		}

		public static void OnAccessLimitedClick(this UnityEngine.Component obj, Func<bool> enableFunc, Action action, Action disableTipFunc = null)
		{
			OnClick(obj, () =>
			{
				// A null enableFunc counts as locked, so the tip path runs. With the module open
				// and a null action, a click does nothing.
				if(enableFunc != null && enableFunc())
				{
					if(action != null)
					{
						action();
					}
				}
				else if(disableTipFunc != null)
				{
					disableTipFunc();
				}
				else
				{
					// Without a disableTipFunc, the default tip is a floating message from the
					// localized closed-module key.
					Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.general.closedmodule"));
				}
			});
		}

		/// <summary>
		/// 需要根据模块解锁状态限制调用的回调函数，例如：子界面按钮
		/// </summary>
		/// <param name="disableTipFunc">传入null则使用默认提示，非空则使用传入的函数</param>
		public static void OnAccessLimitedSelect(this UnityEngine.Component obj, ModuleName module, Action action, Action disableTipFunc = null)
		{
			OnAccessLimitedSelect(obj, () => Bean<DungeonMan>.Instance.IsModuleOpened(module), action, disableTipFunc);
		}

		/// <summary>
		/// Same gate as OnAccessLimitedClick, but fired through OnSelect, so it runs on selection
		/// after the selection has been cleared.
		/// </summary>
		public static void OnAccessLimitedSelect(this UnityEngine.Component obj, Func<bool> enableFunc, Action action, Action disableTipFunc = null)
		{
			OnSelect(obj, () =>
			{
				if(enableFunc != null && enableFunc())
				{
					if(action != null)
					{
						action();
					}
				}
				else if(disableTipFunc != null)
				{
					disableTipFunc();
				}
				else
				{
					Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.general.closedmodule"));
				}
			});
		}
	}
}
