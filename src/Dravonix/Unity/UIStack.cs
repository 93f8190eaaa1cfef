/*
 * Keeps a stack of UI commands and shows one element for the top command, obtained from a factory
 * by the command's type. Push, pop, reset and clear either run immediately or as coroutines. A
 * coroutine waits for the previous one, hides and destroys the old element, changes the stack,
 * then shows and animates the new element. Commands implementing IUIElemCmd get activate,
 * inactivate, push and pop notifications, and can cancel a pop or reset by failing to save. Each
 * entry may carry an onFinish callback that receives the pop result when the entry leaves the
 * stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

namespace Dravonix.Unity
{
	public class UIStack {
		/// <summary>
		/// UI manager would use 
		/// </summary>
		private class UICmd
		{
			/// <summary>
			/// Not readonly: SaveTopCommand overwrites it with the live element's Command before
			/// another command covers it, so popping back shows that latest command.
			/// </summary>
			public object cmd;
			/// <summary>
			/// Called with the pop result when this entry is removed; ClearCommand passes null.
			/// </summary>
			public readonly Action<object> onFinish;

			public UICmd(object cmd, Action<object> onFinish)
			{
				this.cmd = cmd;
				this.onFinish = onFinish;
			}
		}
		
		public event Action OnStackChange;
		public event Action OnUIAnimationBegin;
		
		private readonly List<UICmd> cmdStack = new List<UICmd>();
		private readonly IUIElemFactory factory;
		/// <summary>
		/// The element showing the top command. It is null when the stack is empty, when the
		/// factory has no element for the type, or between steps of a multi-push.
		/// </summary>
		private IUIElem top;
		/// <summary>
		/// The most recently started routine; each new routine yields on it first, so animated
		/// operations run in call order.
		/// </summary>
		private Coroutine anim;

		public UIStack(IUIElemFactory factory)
		{
			this.factory = factory;
		}
		
		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>
		/// The count.
		/// </value>
		public int Count
		{
			get
			{
				return cmdStack.Count;
			}
		}

		/// <summary>
		/// Gets the top.
		/// </summary>
		/// <value>
		/// The top.
		/// </value>
		public IUIElem Top
		{
			get
			{
				return top;
			}
		}

		/// <summary>
		/// Pushs new command and show.
		/// </summary>
		/// <returns><c>true</c>, if and show was pushed, <c>false</c> otherwise.</returns>
		/// <param name="cmd">Cmd.</param>
		/// <param name="onFinish">On finish.</param>
		public bool PushAndShowImmidiate(Object cmd, Action<object> onFinish = null)
		{
			if (this.factory == null)
			{
				return false;
			}
			
			// Pushing a command equal to the one on top does nothing but still returns true.
			object oldCmd = top == null ? null : top.Command;
			if (oldCmd == null || !oldCmd.Equals(cmd)) {
				UICmd newCmd = new UICmd(cmd, onFinish);
				IUIElem income = CreateElem(newCmd);
				SaveTopCommand();
				NotifyInactivate(oldCmd);
				if (top != null) {
					DestroyElem( top);
				}
				PushCommand(newCmd);
				this.top = income;
				NotifyActivatePush (cmd);
				// Unlike the routine versions, this neither waits for anim nor plays animations.
				ShowTop(cmd, null);
				NotifyStackChange();
			}
			
			return true;
		}

		/// <summary>
		/// Pushs new command and show.
		/// </summary>
		/// <returns><c>true</c>, if and show was pushed, <c>false</c> otherwise.</returns>
		/// <param name="cmd">Cmd.</param>
		/// <param name="onFinish">On finish.</param>
		/// <param name="waitAnimation">result to show if animation has been done.</param>
		public bool PushAndShow(Object cmd, Action<object> onFinish = null, WaitResult waitAnimation = null)
		{
			return this.MultiPushAndShow (new object[]{cmd}, onFinish, waitAnimation);
		}
		
		public bool MultiPushAndShow(Object[] cmds, Action<object> onFinish = null, WaitResult waitAnimation = null)
		{
			if (this.factory == null)
			{
				if (waitAnimation != null)
				{
					waitAnimation.SetFinish();
				}
				return false;
			}

			// Returns true at once; the stack changes later inside the coroutine, and
			// waitAnimation marks when that is done.
			anim = Co.Start(PushAndShowRoutine(cmds, onFinish, waitAnimation));
			return true;
		}
		
		private IEnumerator PushAndShowRoutine(object[] cmds, Action<object> onFinish, WaitResult waitAnimation)
		{
			if (cmds == null)
			{
				yield break;
			}
			
			yield return WaitAnimationDone();
			
			for (int i=0; i<cmds.Length; i++)
			{
				object cmd = cmds[i];
				object oldCmd = top == null ? null : top.Command;
				if (oldCmd == null || !oldCmd.Equals(cmd)) {
					UICmd newCmd = new UICmd(cmd, onFinish);
					// Only the last command of a batch gets an element. For example, pushing [A,
					// B, C] creates and shows only C's element, while A and B still enter the
					// stack with null as top.
					IUIElem income = i == cmds.Length - 1 ? CreateElem(newCmd) : null;
					// The outgoing element's current command is stored in its entry before the
					// element is destroyed.
					SaveTopCommand();
					NotifyInactivate(oldCmd);
					NotifyAnimationBegin();
					// Plays the push-variant hide animation and destroys the element before the
					// stack changes.
					yield return PlayHideAnimationAndDestroy(top, true);
					PushCommand(newCmd);
					this.top = income;
					NotifyActivatePush (cmd);
					ShowTop(cmd, null);
					NotifyStackChange();
					yield return PlayShowAnimation(top, true);
				}
			}
			
			// The waiter is finished only after the last show animation completes.
			if (waitAnimation != null)
			{
				waitAnimation.SetFinish();
			}
		}


		/// <summary>
		/// Removes the top command and show a new one.
		/// </summary>
		/// <returns><c>true</c>, if and show was poped, <c>false</c> otherwise.</returns>
		/// <param name="result">Result.</param>
		public bool PopAndReturn(object result = null, bool immediate = false, WaitResult waitAnimation = null)
		{
			if (this.factory == null || cmdStack.Count == 0)
			{
				if (waitAnimation != null)
				{
					waitAnimation.SetFinish();
				}
				return false;
			}
			
			// Give a chance to save ...
			if (!UISaveBeforePopTop())
			{
				// A refused save cancels the pop, but the waiter is still finished so that
				// anything waiting on it is released.
				if (waitAnimation != null)
				{
					waitAnimation.SetFinish();
				}
				return false;
			}

			if (immediate)
			{
				// Skips animations and does not wait for anim.
				this.PopAndReturnImmediate(result);
			}
			else
			{
				anim = Co.Start(PopAndReturnRoutine(result, waitAnimation));
			}
			
			return true;
		}
		
		private void PopAndReturnImmediate(object result)
		{
			object oldCmd = top == null ? null : top.Command;
			// The entry under the top becomes the new top; with a single entry it is null, and no
			// element is shown. For example, with stack [A, B], B's element is destroyed, B's
			// onFinish gets the result, and A's element is created and shown with that result.
			UICmd newCmd = cmdStack.Count >= 2 ? cmdStack[cmdStack.Count - 2] : null;
			object cmd = (newCmd == null ? null : newCmd.cmd);
			IUIElem income = CreateElem(newCmd);
			NotifyInactivatePop(oldCmd);
			if (top != null) {
				DestroyElem (top);
			}
			PopTopCommand(result);
			this.top = income;
			// The uncovered command gets only OnActive, not PushToStack, since it never left the
			// stack.
			NotifyActivate (cmd);
			this.ShowTop(cmd, result);
			NotifyStackChange();
		}

		private IEnumerator PopAndReturnRoutine(object result, WaitResult waitAnimation)
		{
			yield return WaitAnimationDone();
			
			object oldCmd = top == null ? null : top.Command;
			UICmd newCmd = cmdStack.Count >= 2 ? cmdStack[cmdStack.Count - 2] : null;
			object cmd = (newCmd == null ? null : newCmd.cmd);
			IUIElem income = CreateElem(newCmd);
			NotifyInactivatePop(oldCmd);
			NotifyAnimationBegin();
			yield return PlayHideAnimationAndDestroy(top, false);
			PopTopCommand(result);
			this.top = income;
			NotifyActivate (cmd);
			this.ShowTop(cmd, result);
			NotifyStackChange();
			yield return PlayShowAnimation(top, false);

			if (waitAnimation != null)
			{
				waitAnimation.SetFinish();
			}
		}
		
		public bool ResetAndShow (object cmd, Action<object> onFinish = null, WaitResult waitAnimation = null)
		{
			if (this.factory == null)
			{
				if (waitAnimation != null)
				{
					waitAnimation.SetFinish();
				}
				return false;
			}
			
			// Give a chance to save ...
			if (!UISaveAllBeforeResetAndShow())
			{
				// A refused save cancels the reset and still releases the waiter.
				if (waitAnimation != null)
				{
					waitAnimation.SetFinish();
				}
				return false;
			}
			
			anim = Co.Start (ResetAndShowRoutine(cmd, onFinish, waitAnimation));
			return true;
		}
		
		private IEnumerator ResetAndShowRoutine(object cmd, Action<object> onFinish, WaitResult waitAnimation)
		{
			yield return WaitAnimationDone();
			
			object oldCmd = top == null ? null : top.Command;
			// Resetting to the command already on top leaves the whole stack as it is, including
			// the entries below.
			if (oldCmd == null || !oldCmd.Equals(cmd)) {
				UICmd newCmd = new UICmd(cmd, onFinish);
				IUIElem income = CreateElem(newCmd);
				// Every entry, top first, gets OnInactive and PopFromStack before the old element
				// hides.
				NotifyInactivatePopAll(cmdStack);
				NotifyAnimationBegin();
				yield return PlayHideAnimationAndDestroy(top, false);
				// Each cleared entry's onFinish runs with null, top entry first.
				ClearCommand();
				PushCommand(newCmd);
				this.top = income;
				NotifyActivatePush (cmd);
				ShowTop(cmd, null);
				NotifyStackChange();
				// The new element plays the push-variant show animation.
				yield return PlayShowAnimation(top, true);
			}
			
			if (waitAnimation != null)
			{
				waitAnimation.SetFinish();
			}
		}
		
		/// <summary>
		/// Clear the UI stack.
		/// </summary>
		public void Clear()
		{
			// Runs as a coroutine, so Count and Top still report the old stack until it finishes.
			anim = Co.Start (ClearRoutine());
		}
		
		private IEnumerator ClearRoutine ()
		{
			yield return WaitAnimationDone();
			
			NotifyInactivatePopAll(cmdStack);
			NotifyAnimationBegin();
			// The hide animation is started but not awaited; the element is destroyed right away.
			yield return PlayHideAnimationAndImmediateDestroy(top);
			ClearCommand();
			this.top = null;
			NotifyStackChange();
		}
		
		public void ClearImmediate(bool destroyClear = false)
		{
			NotifyInactivatePopAll(cmdStack);
			if (top != null) {
				DestroyElem( top);
			}
			ClearCommand();
			this.top = null;
			// With destroyClear set, OnStackChange is not raised.
			if (!destroyClear){
			NotifyStackChange();
			}
		}

		private void ShowTop(object cmd, object result)
		{
			if (top != null)
			{
				// Show receives the command, this stack and, after a pop, the popped entry's
				// result; pushes pass null.
				top.Show(cmd, this, result);
			}
		}

		private IEnumerator WaitAnimationDone()
		{
			if (anim != null)
			{
				// Waits on the most recently started routine, which chains stack operations one
				// after another.
				yield return anim;
			}
		}

		private IEnumerator PlayHideAnimationAndDestroy(IUIElem elem, bool push)
		{
			if (elem != null)
			{
				// Any icon tip is hidden before the element leaves.
				Bean<UITipMan>.Instance.HideIconTip();
				yield return elem.PlayAnimation(push ? UIElemAnimation.HidePushStack : UIElemAnimation.HidePopStack);
				// The element is hidden and handed back to the factory before its reset animation
				// plays.
				DestroyElem(elem);
				yield return elem.PlayAnimation(UIElemAnimation.ResetHide);
			}
		}

		private IEnumerator PlayHideAnimationAndImmediateDestroy(IUIElem elem)
		{
			if (elem != null)
			{
				elem.PlayAnimation(UIElemAnimation.HidePushStack);
				DestroyElem(elem);
				yield return elem.PlayAnimation(UIElemAnimation.ResetHide);
			}
		}
		
		private IEnumerator PlayShowAnimation(IUIElem elem, bool push)
		{
			if (elem != null)
			{
				yield return elem.PlayAnimation(push ? UIElemAnimation.ShowPushStack : UIElemAnimation.ShowPopStack);
			}
		}
		
		private bool UISaveBeforePopTop()
		{
			var elemCmd = top == null ? null : top.Command;
			if (elemCmd is IUIElemCmd)
			{
				// A false answer from SaveBeforePopFromStack blocks the pop; commands that do not
				// implement IUIElemCmd never block it.
				return (elemCmd as IUIElemCmd).SaveBeforePopFromStack();
			}
			
			return true;
		}
		
		private bool UISaveAllBeforeResetAndShow()
		{
			for (int i=cmdStack.Count-1; i>=0; i--) {
				if (cmdStack[i].cmd is IUIElemCmd)
				{
					// Only the topmost IUIElemCmd entry is asked, and the entries below it are
					// not. For example, in [A, B, C] where B and C implement it, only C decides.
					return (cmdStack[i].cmd as IUIElemCmd).SaveBeforePopFromStack();
				}
			}
			return true;
		}

		/// <summary>
		/// For a command newly placed on the stack, PushToStack is called before OnActive.
		/// </summary>
		private static void NotifyActivatePush(object cmd){
			if (cmd is IUIElemCmd)
			{
				(cmd as IUIElemCmd).PushToStack();
				(cmd as IUIElemCmd).OnActive();
			}
		}

		private static void NotifyActivate(object cmd){
			if (cmd is IUIElemCmd)
			{
				(cmd as IUIElemCmd).OnActive();
			}
		}
		
		/// <summary>
		/// OnInactive is called before PopFromStack, the reverse of NotifyActivatePush.
		/// </summary>
		private static void NotifyInactivatePop(object cmd){
			if (cmd is IUIElemCmd)
			{
				(cmd as IUIElemCmd).OnInactive();
				(cmd as IUIElemCmd).PopFromStack();
			}
		}
		
		private static void NotifyInactivate(object cmd){
			if (cmd is IUIElemCmd)
			{
				(cmd as IUIElemCmd).OnInactive();
			}
		}
		
		private void NotifyInactivatePopAll(List<UICmd> stack){
			// Walks from the top entry down.
			for (int i=stack.Count-1; i>=0; i--) {
				NotifyInactivatePop(stack[i].cmd);
			}
		}
		
		private void NotifyStackChange()
		{
			if (OnStackChange != null)
			{
				OnStackChange();
			}
		}
		
		private void NotifyAnimationBegin()
		{
			if (OnUIAnimationBegin != null)
			{
				OnUIAnimationBegin();
			}
		}
		
		private void SaveTopCommand ()
		{
			if (top != null) {
				// Top is non-null only while the stack has entries, so the last index is in range.
				this.cmdStack[this.cmdStack.Count - 1].cmd = top.Command;
			}
		}
		
		private void ClearCommand()
		{
			while (cmdStack.Count > 0) {
				// Each pop calls that entry's onFinish with null.
				PopTopCommand(null);
			}
		}

		private void DestroyElem(IUIElem elem)
		{
			elem.Hide();
			// Every outgoing element is hidden first, then handed back to the factory.
			this.factory.Delloc(elem);
		}

		private IUIElem CreateElem(UICmd cmd)
		{
			// Elements are looked up by the command's runtime type; a null entry gives a null
			// element.
			return cmd != null ? factory.Alloc(cmd.cmd.GetType()) : null;
		}
		
		private void PushCommand (UICmd uiCmd)
		{
			cmdStack.Add(uiCmd);
		}
	
		private UICmd PopTopCommand (object result)
		{
			if (cmdStack.Count > 0) {
				int len = cmdStack.Count;
				var cmd = this.cmdStack[len - 1];
				this.cmdStack.RemoveAt(len - 1);
				// onFinish runs after the entry is removed, so Count already excludes it inside
				// the callback.
				if (cmd.onFinish != null) {
					cmd.onFinish(result);
				}

				return cmd;
			}

			return null;
		}
	}
}
