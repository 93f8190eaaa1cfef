/*
 * Keeps a list of active loading requests. The state has content while any request remains, and
 * the view shows the message of the most recently added one.
 */
using System.Collections.Generic;

namespace Dravonix.Unity
{
	public class UILoadingState : UIDialogState {
		private bool isDialogVisible = false;
		readonly List<IUIMessageItem> loading = new List<IUIMessageItem>();

		public bool IsLoadingScene
		{
			get; set;
		}

		public void AddLoading(IUIMessageItem messageItem)
		{
			Global.Assert(messageItem != null);
			loading.Add(messageItem);
		}

		public void RemoveLoading(IUIMessageItem messageItem)
		{
			// Removing an item that is not in the list leaves the list unchanged.
			loading.Remove(messageItem);
		}
		
		public override bool HasContent (){
			return (loading.Count > 0);
		}
		
		public override void ClearContent (){
			loading.Clear();
		}
		
		public override bool IsDialogVisible (){
			return isDialogVisible;
		}
		
		public override void ShowDialog (UiDialogMan man, UiDialogView view){
			isDialogVisible = true;
			// CurrentLoadingMsg is passed as a method group, not as its result.
			view.ShowLoading(this.CurrentLoadingMsg, this.IsLoadingScene);
		}
		
		public override void HideDialog (UiDialogView view){
			isDialogVisible = false;
			view.HideLoading();
		}
		
		private string CurrentLoadingMsg()
		{
			// The newest request's message wins; an empty list gives an empty string.
			return loading.Count > 0 ? loading.LastOrDefaultEx().Message : string.Empty;
		}
	}
}
