/*
 * Holds one pending choice dialog and tracks whether it is on screen. The dialog has a message, a
 * tip, an option list, a preselected index and confirm text. A dialog manager shows it through the
 * view, and confirming clears the content before the caller's handler receives the chosen index.
 */
using System;

namespace Dravonix.Unity
{
    public class UIDialogComboState : UIDialogState {
        private Message message = null;
        private bool isDialogVisible = false;

        private class Message {
            public string msg;
            public string tip;
            public string[] options;
            public int option;
            public string yes;
            public Action<int> onOk;
        }

        public void SetContent(string msg, string yes, string tip, string[] options, int option, Action<int> onOk) {
            // Every argument must be non-null, and no earlier message may still be pending. A
            // second SetContent before the first is answered or cleared fails the assert.
            Global.Assert(msg != null && yes != null && tip != null && options != null && onOk != null, Result.ArgumentIsNull);
            Global.Assert(message == null, Result.BadInternalState);

            // An out-of-range preselection becomes -1, e.g. option 3 with a two-item list.
            if (option < 0 || option >= options.Length) {
                option = -1;
            }

            message = new Message { 
                msg = msg, 
                yes = yes, 
                tip = tip, 
                options = options,
                option = option, 
                onOk = onOk
            };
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
            view.ShowDialogCombo(message.msg, message.yes, message.tip,
                message.options, message.option, man.WillCallIfSameUi<int>(OnOk, view));
        }
        
        public override void HideDialog (UiDialogView view){
            this.isDialogVisible = false;
        }
        
        private void OnOk(int option){
            Global.Assert(message != null);
            // The message is cleared before the handler runs, so the handler can call SetContent
            // again without tripping the BadInternalState assert.
            var m = message;
            message = null;
            this.isDialogVisible = false;
            m.onOk(option);
        }
    }
}
