/*
 * Runs the game's top-level flow through one GameStateMachine. BootUp starts the BootUp state only
 * while no state has run yet, and SwitchTo later replaces the current state. A failure while
 * switching is logged and shown in a message box that reboots when the box is dismissed. A reboot
 * closes the current state, clears time, user and SDK data, disconnects the network, and notifies
 * OnReboot subscribers. It then starts BootUp again, and each of these phases is guarded on its
 * own. The identity toggles store useFakeId and reboot.
 */
using System;

using UnityEngine;

namespace Dravonix.Unity {

    public class GameMan : Bean<GameMan> {
        private readonly GameStateMachine state = new GameStateMachine();

        [LeakCheck]
        public Action OnReboot;

        public GameStateMachine State { get { return state; } }

        private UiDialogMan ui;

        public override void OnInit() {
            // Cached once here; SwitchTo and every message method use it, so OnInit must run
            // before them.
            this.ui = Bean<UiDialogMan>.Instance;
        }

        public void BootUp() {
            // Allowed only while the machine is still in NotBootUpNoState; once a state has
            // started, further boots go through Reboot.
            Global.Assert(state.IsBootable(), Result.BadInternalState);
            CloseAndSwitchTo(GameStateType.BootUp);
        }

        public void SwitchTo(GameStateType nextType, params object[] parameters) {
            Global.Assert(state.IsSwitchable(), Result.BadInternalState);
            ui.HideAllDialogs();
            CloseAndSwitchTo(nextType, parameters);
        }

        public void ShowMessageBoxAndReboot(string msg) {
            ui
            .ShowMessage(msg)
            .OnFinish(RebootImpl);
        }

        public void ShowMessageBoxAndReboot(Result result) {
            ShowMessageBoxAndReboot(ErrorMan.FormatResult(result));
        }

        public WaitResult ShowMessageFail(Result result) {
            return ui.ShowMessage(ErrorMan.FormatResult(result));
        }

        public WaitResult ShowMessageFail(Result result, string msg) {
            return ui.ShowMessage(ErrorMan.FormatResult(result, msg));
        }

        public WaitResult ShowMessageFail(Result result, object[] param) {
            return ui.ShowMessage(ErrorMan.FormatResult(result, param));
        }

        public void ShowExceptionAndReboot(Exception cause) {
            // A DravonixException's message is put into the localized reboot text; other
            // exceptions get the generic text.
            if (cause is DravonixException) {
                var oex = cause as DravonixException;
                ShowMessageBoxAndReboot(Locale.L("bootup.reboot.orionexception", oex.Message));
            } else {
                ShowMessageBoxAndReboot(Locale.L("bootup.reboot"));
            }
        }

        public void Reboot() {
            RebootImpl();
        }

        public T GetState<T>() where T : GameState {
            return state.GetState<T>();
        }

        public void CrashAndExitApplication() {
            Application.Quit();
        }

        public void DeleteRole() {
            Bean<UserMan>.Instance.CommitDeleteRole(Bean<RoleMan>.Instance)
                .OnFinish((obj) => {
                    // Reboots only when the deletion is accepted; otherwise the current state
                    // stays.
                    if (obj.IsAccpeted) {
                        //reboot
                        Reboot();
                    }
                });
        }

        public void UseFakeIdAndReboot() {
            Bean<GameData>.Instance.settings.useFakeId = true;
            Bean<UserMan>.Instance.WriteData();
            Bean<NetworkMan>.Instance.Disconnect();
            Reboot();
        }

        public void UseRealIdAndReboot() {
            Bean<GameData>.Instance.settings.useFakeId = false;
            Bean<UserMan>.Instance.WriteData();
            Bean<NetworkMan>.Instance.Disconnect();
            Reboot();
        }

        private void CloseAndSwitchTo(GameStateType nextType, params object[] parameters) {
            // If closing or starting throws, the error becomes a message box that reboots on
            // dismissal, so a failed switch ends in a reboot.
            try {
                state.CloseCurStateIfNeed();
                state.StartNewState(nextType, parameters);
            }
            catch (Exception ex) {
                LogMan.Warning(ex);
                ShowExceptionAndReboot(ex);
            }
        }

        private void RebootImpl() {
            LogMan.Log("Reboot");
            // Cleanup, notification and restart each have their own try block, so one failing does
            // not stop the others; inside this block an exception skips the remaining clears.
            try {
                state.CloseCurStateIfNeed();

                Bean<TimeMan>.Instance.ClearTimeCalibrate();
                Bean<UserMan>.Instance.ClearDataBeforeReboot();
                Bean<SDKMan>.Instance.ClearDataBeforeReboot();
                Bean<NetworkMan>.Instance.Disconnect();
            } catch (Exception e) {
                LogMan.Warning("Can not close current state gracefully {0}", e);
            }

            //Notify some auxilary systems about reboot evnet!
            try {
                NotifyRebootEvent();
            } catch (Exception e) {
                LogMan.Error("NotifyRebootEvent failed, {0}", e);
            }

            try {
                state.StartNewState(GameStateType.BootUp, null);
            }
            catch (Exception ex) {
                LogMan.Error("Reboot Failed {0}", ex);
                ShowExceptionAndReboot(ex);
            }
        }

        private void NotifyRebootEvent() {
            // FightServer.Exit is called only when at least one OnReboot subscriber exists.
            if (OnReboot != null) {
                Bean<FightServer>.Instance.Exit();
                OnReboot();
            }
        }
    }
}
