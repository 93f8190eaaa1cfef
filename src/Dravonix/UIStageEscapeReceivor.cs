/*
 * Handles escape at the stage level: unless a yes/no dialog or the enter scene is showing, it
 * opens the SDK exit page when available, otherwise a quit confirmation that quits only on yes.
 */
namespace Dravonix
{
    using Dravonix.Unity;

    public class UIStageEscapeReceivor : IUIEscapeReceivor
    {
        public bool OnEscape()
        {
            bool blocked = Bean<UiDialogMan>.Instance.IsDialogYesNoVisible() || Bean<SceneEnter>.Instance.IsSceneVisible;
            if (!blocked)
            {
                if (Bean<SDKMan>.Instance.IsExitPageAvailable)
                {
                    Bean<SDKMan>.Instance.ShowExitPage();
                }
                else
                {
                    WaitResult<bool> gui = Bean<UiDialogMan>.Instance.ShowDialogYesNo(Locale.L("boot.dialog.quit"), null, null);
                    gui.OnFinish(delegate (bool yes) {
                        if (yes)
                        {
                            Os.UserQuit();
                        }
                    });
                }
            }
            // Escape always counts as handled, even when blocked.
            return true;
        }
    }
}
