/*
 * Routes icon tips and floating messages to the attached GUIMini view, and does nothing while no
 * view is attached. A view must be detached before another is attached. Detaching, and a game
 * reboot, hide the icon tip and drop the view reference.
 */
using UnityEngine;


namespace Dravonix.Unity
{
    /// <summary>
    ///  Schedule the displayer of various tips
    /// </summary>
    public class UITipMan : Bean<UITipMan>
    {
        private GameMan game;

        [LeakCheck] 
        private GUIMini ui;

        public override void OnInit()
        {
            game = Bean<GameMan>.Instance;
            // Subscribing here lets a reboot drop the view reference without a DetachView call.
            game.OnReboot += GameOnOnReboot;
        }

        public void AttachView(GUIMini mini)
        {
            // Attaching over an existing view fails this assertion.
            Global.Assert(ui == null);
            ui = mini;
            // The new view starts with no icon tip shown.
            HideIconTip();
        }

        public void DetachView()
        {
            HideIconTip();
            ui = null;
        }

        public void ShowIconTip(UIIconTip tip, bool forClick = false, bool elsewhereClickToHide = false, UIFollowTouchPosition.Direction direction = UIFollowTouchPosition.Direction.All)
        {
            if (null != ui)
            {
                ui.ShowIconTip(tip, forClick, elsewhereClickToHide, direction);
            }
        }

        public void HideIconTip()
        {
            if (null != ui)
            {
                ui.HideIconTip();
            }
        }

        public void ShowFloatMessage(string message)
        {
            if (null != ui)
            {
                ui.ShowFloatMessage(message);
            }
        }

        public void ShowFloatMessage(Result result)
        {
            if (null != ui)
            {
                // The Result is turned into display text by ErrorMan before being shown.
                ui.ShowFloatMessage(ErrorMan.FormatResult(result));
            }
        }

        public void ShowFloatMessage(Result result, string msg)
        {
            if (null != ui)
            {
                ui.ShowFloatMessage(ErrorMan.FormatResult(result, msg));
            }
        }

        private void GameOnOnReboot()
        {
            // Same cleanup as DetachView, triggered by the game's reboot event.
            HideIconTip();
            ui = null;
        }
    }
}
