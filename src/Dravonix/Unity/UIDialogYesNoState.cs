/*
 * Holds one pending yes/no dialog and its visibility flag. Showing it passes the texts to the
 * view, and answering clears the message before the caller's handler receives true or false.
 */
using System;

namespace Dravonix.Unity
{
	public class UIDialogYesNoState : UIDialogState {
		private Message message = null;
		private bool isDialogVisible = false;
		
		private class Message {
			public string msg;
			public string yes;
			public string no;
			public Action<bool> onOk;
		}
		
		public void SetContent(string msg, string yes, string no, Action<bool> onOk) {
			Global.Assert(msg != null && yes != null && no != null && onOk != null, Result.ArgumentIsNull);
			// Only one message may be pending; calling SetContent before the previous one is
			// answered or cleared fails the assert.
			Global.Assert(message == null, Result.BadInternalState);
			
			message = new Message { msg = msg, yes = yes, no = no, onOk = onOk };
		}
		
		public override bool HasContent (){
			return message != null;
		}
		
		public override void ClearContent (){
			message = null;
		}
		
		public override bool IsDialogVisible (){
			return this.isDialogVisible;
		}
		
		public override void ShowDialog (UiDialogMan man, UiDialogView view){
			Global.Assert(message != null);
			this.isDialogVisible = true;
			view.ShowDialogYesNo(message.msg, message.yes, message.no, man.WillCallIfSameUi<bool>(OnOk, view));
		}
		
		public override void HideDialog (UiDialogView view){
			this.isDialogVisible = false;
		}

		private void OnOk(bool option){
			Global.Assert(message != null);
			var m = message;
			// Clearing first lets the handler queue the next yes/no dialog from inside the
			// callback.
			message = null;
			this.isDialogVisible = false;
			m.onOk(option);
		}
	}
}
