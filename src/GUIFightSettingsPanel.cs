/*
 * Runs the in-fight pause menu: sound and music toggles whose labels follow SettingsMan, plus
 * continue, restart and quit. Toggle switches between Show and Hide, and each fades this panel and
 * the progress panel together, ignoring time scale, then raises OnShow or OnHide. Init must be
 * called before Show or Hide, because both use the progress panel and the fight GUI.
 */
#pragma warning disable 0219,0414
using UnityEngine;
using System;
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;

public class GUIFightSettingsPanel : MonoBehaviour
{
    private const int STATUS_NORMAL = 0;
    private const int STATUS_RESTART = 1;

    public GameObject btnBg;
    public GameObject btnSfx;
    public GameObject btnMusic;
    public GameObject btnContinue;
    public GameObject btnQuit;
    public GameObject btnRestart;

    public UILabel labelSfx;
    public UILabel labelMusic;

    public event Action OnShow;
    public event Action OnHide;

    private bool visible;
    /// <summary>
    /// Handle to the running fade; each Show and Hide breaks it first, so a fade in and a fade out
    /// never run together.
    /// </summary>
    private Dravonix.Unity.Co.Breaker animBreaker;
    private GUIFightProgressPanel prog;
    private GUIFight uiFight;

    bool started = false;
    protected void Awake() {
        // Subscribed here and removed in OnDestroy, so the settings manager holds no handler after
        // this object is gone.
        Bean<SettingsMan>.Instance.OnSettingChangedWithLeakCheck += UpdateSettings;
    }
    protected void OnDestroy() {
        Bean<SettingsMan>.Instance.OnSettingChangedWithLeakCheck -= UpdateSettings;
    }
    protected void Start() {
        if (this.started) {
            return;
        }
        this.started = false;
        // Quit is not bound here; Show rebinds it every time through SetEnabled.
        btnContinue.OnClick(Hide);
        btnBg.OnClick(Hide);
        btnRestart.OnClick(Restart);
        btnMusic.OnClick(Bean<SettingsMan>.Instance.ToggleMusic);
        btnSfx.OnClick(Bean<SettingsMan>.Instance.ToggleSound);
        UpdateSettings();
    }

    public void Init(GUIFight guiFight, GUIFightProgressPanel prog) {
        this.uiFight = guiFight;
        this.prog = prog;
        this.visible = false;
        // Init resets visible to false and hides the buttons and the progress panel, leaving Show
        // to reactivate them.
        btnBg.SetActive(false);
        btnContinue.SetActive(false);
        btnMusic.SetActive(false);
        btnQuit.SetActive(false);
        btnSfx.SetActive(false);
        this.prog.Hide();
    }

    private void UpdateSettings()
    {
        labelMusic.text = Locale.L("fight.settings.music", Bean<SettingsMan>.Instance.MusicEnabled ?
            Locale.L("fight.settings.sfxormusic.on") : Locale.L("fight.settings.sfxormusic.off"));
        labelSfx.text = Locale.L("fight.settings.sfx", Bean<SettingsMan>.Instance.SoundEffectEnabled ?
            Locale.L("fight.settings.sfxormusic.on") : Locale.L("fight.settings.sfxormusic.off"));
    }

    public bool IsVisible {
        get {
            return visible;
        }
    }

    public void Hide() {
        if (animBreaker != null) {
            animBreaker.Break();
        }
        Co.Start(FadeIgnoreTimeScale.FadeOut(new[]{ gameObject, prog.gameObject }, 0.3f, true), out animBreaker);
        if (OnHide != null) {
            OnHide();
        }
        // The visible flag changes at call time, not when the 0.3 second fade ends, so Toggle
        // follows the last request.
        this.visible = false;
    }

    public void HideImmediately() {
        if (animBreaker != null) {
            animBreaker.Break();
        }
        // Unlike Hide, both objects are switched off at once with no fade.
        Dravonix.Unity.UIExtension.SetActiveEx(gameObject, false);
        Dravonix.Unity.UIExtension.SetActiveEx(prog.gameObject, false);
        if (OnHide != null) {
            OnHide();
        }
        this.visible = false;
    }

    public void Toggle() {
        if (this.visible) {
            Hide();
        } else {
            Show();
        }
    }

    private void Show() {
        // While the fight is locked for tutorial loading, Show does nothing and visible stays
        // unchanged.
        if (uiFight.fightOpMan.IsLockedOn(FightOpMan.LockReason.LoadTutorial)) {
            return;
        }
        visible = true;
        if (animBreaker != null) {
            animBreaker.Break();
        }
        // STATUS_RESTART is chosen only when the server allows a restart, the fight is normal and
        // the dungeon is not won.
        gameObject.SetStatus(IsShowRestart() ? STATUS_RESTART : STATUS_NORMAL, false);
        btnBg.SetActive(true);
        btnContinue.SetActive(true);
        btnMusic.SetActive(true);
        btnQuit.SetActive(true);
        btnSfx.SetActive(true);
        prog.ShowWithoutAnim();
        SetEnabled(btnQuit, IsEnableQuit(), Quit);
        Co.Start(FadeIgnoreTimeScale.FadeIn(new[]{ gameObject, prog.gameObject }, 0.3f, true), out animBreaker);
        if (OnShow != null) {
            OnShow();
        }
    }

    private void SetEnabled(GameObject btn, bool enabled, Action onClick) {
        btn.SetDarkenEx(!enabled);
        // Handlers are cleared before binding, so a darkened, disabled button has no click action
        // and repeated Shows don't stack handlers.
        btn.ResetOnClick();
        if (enabled) {
            btn.OnClick(onClick);
        }
    }

    private void Restart() {
        // Clearing the handler first makes further clicks do nothing while the restart runs.
        btnRestart.ResetOnClick();
        Bean<Dravonix.Unity.SceneFight>.Instance.RestartDungeon();
    }

    private void Quit() {
        Co.Start(QuitRoutine());
    }

    private IEnumerator QuitRoutine() {
        var wait = Bean<UiDialogMan>.Instance.ShowDialogYesNo(Locale.L("fight.quit.prompt"), Locale.L("fight.quit.prompt.yes"), Locale.L("fight.quit.prompt.no"));
        yield return wait.Wait();
        // The dungeon is left only when the player answers yes.
        if (wait.Result) {
            Bean<Dravonix.Unity.SceneFight>.Instance.DropAndLeaveDungeon();
        }
    }

    #region settings

    private bool IsShowRestart() {
        return Bean<Dravonix.FightServer>.Instance.CanRestart() && Bean<Dravonix.FightServer>.Instance.IsInNormalFight() && !IsUIWin();
    }

    private bool IsEnableQuit() {
        if (Bean<Dravonix.FightServer>.Instance.IsInNormalFight()) {
            // In a normal fight, quit is off for the WhereEverythingBegins dungeon and after a
            // win; outside normal fights it is always on.
            if (Bean<Dravonix.FightServer>.Instance.GetDungeon().ConfDungeon.WhereEverythingBegins) {
                return false;
            } else if (IsUIWin()) {
                return false;
            }
        }
        return true;
    }

    private bool IsUIWin()
    {
        return uiFight.fightOpMan.IsLockedOn(FightOpMan.LockReason.DungeonWin);
    }

    #endregion

}
