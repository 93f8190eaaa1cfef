/*
 * Contract a dialog manager uses to query, show, hide and clear one kind of modal content.
 */
namespace Dravonix.Unity
{
	public abstract class UIDialogState {
		public abstract bool HasContent();
		
		public abstract void ClearContent();
		
		public abstract bool IsDialogVisible();
		
		public abstract void ShowDialog(UiDialogMan man, UiDialogView view);
		
		public abstract void HideDialog(UiDialogView view);
	}
}
