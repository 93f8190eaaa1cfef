/*
 * Shows queued modal dialogs one at a time on an attached view, plus a separate loading indicator
 * driven by begin and end calls. Each Show method queues a state and returns a wait that finishes
 * when the user answers. The answer removes the state, and the next state is shown a frame later.
 * Without a view, states only queue up and appear on AttachView. A commitor object routes network
 * and user manager prompts into these dialogs.
 */
using System;
using System.Collections.Generic;

namespace Dravonix.Unity
{
	public class UiDialogMan : Bean<UiDialogMan>
	{
		private GameMan game = null;
		private NetworkMan net = null;
		private UiDialogManCommitorUI commitorUI = null;
		
		[LeakCheck] private UiDialogView view = null;
		
		private readonly UILoadingState stateLoading = new UILoadingState();
		/// <summary>
		/// Only the head of the queue is shown; later states wait until it is removed.
		/// </summary>
		private readonly Queue<UIDialogState> stateQueue = new Queue<UIDialogState>();
		
		public override void OnInit()
		{
			game = Bean<GameMan>.Instance;
			net = Bean<NetworkMan>.Instance;
			
			game.OnReboot += GameOnOnReboot;
			
			commitorUI = new UiDialogManCommitorUI(this);
			// The same commitor is handed to the network and user managers, so both share one
			// loading entry.
			net.SetCommitorUI(commitorUI);
			Bean<UserMan>.Instance.SetCommitorUI(commitorUI);
		}
		
		public void AttachView(UiDialogView income)
		{
			Global.Assert (income != null, Result.ArgumentIsNull);
			// Only one view is allowed at a time; detach the current view before attaching
			// another.
			Global.Assert (view == null);
			view = income;
			UpdateView();
		}
		
		public void DetachView()
		{
			// Detaching drops every queued dialog, and this class does not finish their waits.
			HideAllDialogs();
			view = null;
		}
		
		public UiDialogView View
		{
			get
			{
				return view;
			}
		}
		
		public WaitResult ShowMessage(string msg)
		{
			var wait = new WaitResult();
			var stateMessage = new UIMessageState();
			stateMessage.SetContent( msg, delegate
			{
				wait.SetFinish();
				RemoveStateAndUpdate(stateMessage);
			});
			stateQueue.Enqueue(stateMessage);
			UpdateView();
			return wait;
		}
		
		public bool IsDialogYesNoVisible()
		{
			var state = (stateQueue.Count > 0) ? stateQueue.Peek() : null;
			return state is UIDialogYesNoState && state.IsDialogVisible();
		}
		
		public WaitResult<bool> ShowDialogYesNo(string msg, string yes=null, string no=null)
		{
			if (yes == null) yes = Locale.L("boot.general.ok");
			if (no == null) no = Locale.L("boot.general.cancel");
			var wait = new WaitResult<bool>();
			var stateYesNo = new UIDialogYesNoState();
			stateYesNo.SetContent( msg, yes, no, delegate(bool result)
				{
					wait.SetFinish(result);
					RemoveStateAndUpdate(stateYesNo);
				});
			stateQueue.Enqueue(stateYesNo);
			UpdateView();
			return wait;
		}
		
		public WaitResult<int> ShowDialogCombo(string msg, string[] options, int option, string tip=null, string yes=null)
		{
			if (yes == null) yes = Locale.L("boot.general.ok");
			if (tip == null) tip = Locale.L("boot.general.pleaseselect");
			var wait = new WaitResult<int>();
			var stateCombo = new UIDialogComboState();
			stateCombo.SetContent( msg, yes, tip, options, option, delegate(int result)
				{
					wait.SetFinish(result);
					RemoveStateAndUpdate(stateCombo);
				});
			stateQueue.Enqueue(stateCombo);
			UpdateView();
			return wait;
		}

		public void BeginLoading(IUIMessageItem messageItem, bool isLoadingScene = false)
		{
			// The last caller sets the scene flag for the whole loading state.
			stateLoading.IsLoadingScene = isLoadingScene;
			stateLoading.AddLoading(messageItem);
			UpdateView();
		}
		
		public void EndLoading(IUIMessageItem messageItem)
		{
			stateLoading.RemoveLoading(messageItem);
			UpdateView();
		}

		public void BeginWaiting()
		{
			if (commitorUI != null)
				commitorUI.OnCommitBegin();
		}
		
		public void EndWaiting()
		{
			if (commitorUI != null)
				commitorUI.OnCommitEnd();
		}
		
		public Action WillCallIfSameUi(Action action, UiDialogView oldView)
		{
			// The view is captured when the action is wrapped; if that view has been detached or
			// replaced by the time of the call, the action is dropped.
			return delegate
			{
				if (view == oldView)
					action();
			};
		}
		
		public Action<T> WillCallIfSameUi<T>(Action<T> action, UiDialogView oldView)
		{
			return delegate(T o)
			{
				if (view == oldView)
					action(o);
			};
		}
		
		public void HideAllDialogs()
		{
			// Empties the queue; only visible states are hidden and cleared, and the others are
			// dropped as they are.
			while (stateQueue.Count > 0)
			{
				var state = stateQueue.Dequeue();
				if (state.IsDialogVisible())
				{
					state.HideDialog(view);
					state.ClearContent();
				}
			}
			if (stateLoading.IsDialogVisible())
			{
				stateLoading.HideDialog(view);
				stateLoading.ClearContent();
			}
		}
		
		private void GameOnOnReboot()
		{
			HideAllDialogs();
			view = null;
		}
		
		/// <summary>
		/// Example: with a queue of a visible A followed by B, nothing new is shown; once A is
		/// removed, the next update shows B.
		/// </summary>
		private void UpdateView()
		{
			if (view == null) return;
			if (stateQueue.Count > 0)
			{
				var state = stateQueue.Peek();
				if (state != null && state.HasContent() && !state.IsDialogVisible())
					state.ShowDialog(this, view);
			}
			if (stateLoading.HasContent() && !stateLoading.IsDialogVisible())
				stateLoading.ShowDialog(this, view);
			else if (!stateLoading.HasContent() && stateLoading.IsDialogVisible())
				stateLoading.HideDialog(view);
		}
		
		private void RemoveStateAndUpdate(UIDialogState state)
		{
			// Contains guards Peek against an empty queue; a state that is not at the head stays
			// queued.
			if (stateQueue.Contains(state) && stateQueue.Peek() == state)
				stateQueue.Dequeue();
			// This runs inside the dialog's own callback, so the next dialog is shown a frame
			// later instead.
			Co.Start(Co.InvokeNextFrame(UpdateView));
		}
	}
	
	class UiDialogManCommitorUI : ICommitorUI
	{
		private readonly UiDialogMan dialog = null;
		/// <summary>
		/// The loading entry for the current commit; a new commit ends an old entry before adding
		/// its own.
		/// </summary>
		private IUIMessageItem item = null;
		
		public UiDialogManCommitorUI(UiDialogMan dialog)
		{
			this.dialog = dialog;
		}	

		public void WaitInputNeedRetry(Action<bool> needRetry)
		{
			// needRetry receives the yes or no choice.
			dialog.ShowDialogYesNo( Locale.L("boot.net.retry"), Locale.L("boot.net.retry.yes"), Locale.L("boot.net.retry.no") ).OnFinish(needRetry);
		}
		
		public void WaitShowReject(int retcode, Action finish)
		{
			dialog.ShowMessage( FormatRejectMsg(retcode) ).OnFinish(finish);		
		}
		
		public void WaitShowNeedReboot(int retcode, Result failInfo)
		{
			// A nonzero server code is shown in preference to the local result.
			if (retcode != 0)
				Bean<GameMan>.Instance.ShowMessageBoxAndReboot( ErrorMan.FormatRetCode(retcode) );
			else
				Bean<GameMan>.Instance.ShowMessageBoxAndReboot( ErrorMan.FormatResult(failInfo) );
		}
		
		public void WaitShowMessage(string message, Action finish)
		{
			dialog.ShowMessage(message).OnFinish(finish);
		}
		
		static private string FormatRejectMsg(int retcode)
		{
			// Debug UI mode or an internal code produces a three-line message with the code, its
			// text and the last reject info; otherwise only the code's text is shown.
			if (Config.env.is_debug_mode_ui || ErrorMan.IsRetCodeInternalError(retcode))
			{
				return string.Format("{0}\n{1}\n{2}", Locale.L("boot.net.reject", retcode), ErrorMan.FormatRetCode(retcode), NetworkTask.DEBUG_LAST_REJECT_INFO);
			}
			else
			{
				return string.Format( ErrorMan.FormatRetCode(retcode) );
			}
		}
		
		public void OnCommitBegin()
		{
			if (item != null)
				dialog.EndLoading(item);
			item = new IUIStaticMessageItem(IUIStaticMessageItem.Reason.Commit);
			dialog.BeginLoading(item);
		}
		
		public void OnCommitEnd()
		{
			dialog.EndLoading(item);
		}
	}
}
