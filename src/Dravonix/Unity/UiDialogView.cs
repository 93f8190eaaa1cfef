/*
 * Dialog service: the message box, yes/no and option-combo dialogs report the choice through
 * callbacks, and the loading overlay gets its text by calling a function.
 */
namespace Dravonix.Unity
{
	public interface UiDialogView 
	{
		void ShowMessageBox(string msg, System.Action onOk);
		void ShowDialogYesNo(string msg, string yes, string no, System.Action<bool> onOk);
		void ShowDialogCombo(string msg, string yes, string tip, string[] options, int option, System.Action<int> onOk);
		void ShowLoading(System.Func<string> msg, bool isLoadingScene);
		void HideLoading();
		void ShowFloatMessage(string msg);
	}
}
