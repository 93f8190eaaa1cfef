/*
 * Dialog state for a single OK message box that the dialog manager shows and hides.
 */
using System;

namespace Dravonix.Unity
{
	public class UIMessageState : UIDialogState
	{
		private class Message
		{
			public string msg = null;
			public Action onOk = null;
		}
		
		private Message message = null;
		private bool isDialogVisible = false;
		
		public void SetContent(string msg, Action onOk)
		{
			Global.Assert (msg != null && onOk != null, Result.ArgumentIsNull);
			// A state holds one message; a second SetContent before OK or ClearContent fails the
			// assert.
			Global.Assert (message == null, Result.BadInternalState);
			message = new Message() { msg = msg, onOk = onOk };
		}
		
		public override bool HasContent()
		{
			return message != null;
		}
		
		public override void ClearContent()
		{
			message = null;
		}
		
		public override bool IsDialogVisible()
		{
			return isDialogVisible;
		}
		
		public override void ShowDialog(UiDialogMan man, UiDialogView view)
		{
			Global.Assert (message != null);
			isDialogVisible = true;
			// The OK handler is wrapped so that a click from a view that has since been replaced
			// does nothing.
			view.ShowMessageBox( message.msg, man.WillCallIfSameUi(OnOk, view) );
		}
		
		public override void HideDialog(UiDialogView view)
		{
			isDialogVisible = false;
		}
		
		private void OnOk()
		{
			Global.Assert (message != null);
			// The state is cleared before onOk runs, so the callback may set new content.
			var m = message;
			message = null;
			isDialogVisible = false;
			m.onOk();
		}
	}
}
