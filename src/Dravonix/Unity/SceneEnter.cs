/*
 * Drives the entry screen. LoadScene adds the "scene_enter" level, and SetUi then receives its
 * GUISceneEnter, hides its parts and binds the click handlers. Later calls show the splash image,
 * the logo, the click-to-login prompt and the server list. Finish destroys the GUI object. Several
 * methods use gui without a null check, so SetUi with a non-null GUI has to come before them. The
 * progress properties pass along whatever item BeginProgress stored, or null and 0 when there is
 * none.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class SceneEnter : Bean<SceneEnter>
    {
        [LeakCheck]
        private GUISceneEnter gui;
        /// <summary>
        /// Set by SetClickToLogin, cleared by HideClick, and invoked by a click on clickCollider.
        /// </summary>
        private Action         onClickLogin;
        private IUIProgressMessageItem messageItem;
            
        public IEnumerator LoadScene()
        {
            using (new OProfiler("load level scene_enter"))
            {
                Application.LoadLevelAdditive("scene_enter");
                // Yields one frame at a time until Unity reports that no level is loading.
                while (Application.isLoadingLevel)
                    yield return null;
            }
        }

        public void SetUi(GUISceneEnter gui)
        {
            this.gui = gui;

            if (gui != null)
            {
                // The tweener under gui.wukong stays disabled until ShowLogo turns it on again.
                gui.HideAll();
                // HACK
                UITweener tweener = gui.wukong.GetComponentInChildrenEx<UITweener>(ErrorBehaviour.LogError, ErrorBehaviour.LogWarn, false);
                if (tweener != null) 
                    tweener.enabled = false;
                // Handlers are reset before they are attached, so calling SetUi again leaves a
                // single binding on each control.
                UIEventUtils.ResetOnClick(gui.clickCollider);
                UIEventUtils.ResetOnClick(gui.btnSwitchUser);
                UIEventUtils.OnClick(gui.clickCollider,   OnClickEnter);
                UIEventUtils.OnClick(gui.btnSwitchUser, OnClickSwitch);
                UpdateResVersion();
            }
        }

        public void ClearUi(GUISceneEnter gui)
        {
            // Only the GUI that is currently held is cleared, so a late ClearUi from an older GUI
            // does not drop a newer one.
            if (this.gui == gui)
            {
                this.gui = null;
            }
        }

        public bool IsSceneVisible
        {
            get
            {
                return this.gui != null;
            }
        }

        public void UpdateResVersion()
        {
            // Only on Android or iPhone outside the editor. The text is client version, then
            // revision and branch joined, then resVersion or "0" when it is null; for example
            // "A/rb/0". Elsewhere the text is set to empty but not disabled.
            if ((PlatformInfo.Platform == Platform.Android || PlatformInfo.Platform == Platform.iPhone) && !PlatformInfo.IsEditor)
            {
                gui.textVersion.SetEnabledEx(true);
                gui.textVersion.SetTextEx(Bean<SDKMan>.Instance.ClientVersion + "/" + Version.revision + Version.branch + "/" + (Bean<ResourceMan>.Instance.resVersion ?? "0"));
            }
            else
            {
                gui.textVersion.SetTextEx(string.Empty);
            }
        }

        public IEnumerator ShowSplashImage()
        {
        	if (PlatformInfo.Platform == Platform.iPhone)
            {
            	// Only two listed channel values show the splash. The root is hidden, the screen
            	// fades out, waits 2 seconds, fades back in, and then the root is restored.
            	if (Bean<SDKMan>.Instance.Channel == 15 || Bean<SDKMan>.Instance.Channel == 4)
	            {
                	gui.root.SetActiveEx(false);
	                gui.splash.SetActiveEx(true);
	                yield return SceneFade.Instance.FadeOut();
	                yield return new WaitForSeconds(2f); // CONST PARAM: 2s
	                yield return SceneFade.Instance.FadeIn();
	                gui.splash.SetActiveEx(false);
	                gui.root.SetActiveEx(true);
	            }
	        }
        }

        public void ShowLogo()
        {
            gui.logo.SetActiveEx(true);
            // The website object is shown for one channel value only.
            gui.website.SetActiveEx(Bean<SDKMan>.Instance.Channel == 9);
            // HACK
            UITweener tweener = gui.wukong.GetComponentInChildrenEx<UITweener>(ErrorBehaviour.LogError, ErrorBehaviour.LogWarn, false);
            if (tweener != null)
                tweener.enabled = true;
        }

        public void SetClickToLogin(Action onClick)
        {
            // Ignored when there is no GUI, so no handler is stored.
            if (gui != null)
            {
                gui.clickNotice.SetActiveEx(true);
                onClickLogin = onClick;
            }
        }

        public void HideClick()
        {
            gui.clickNotice.SetActiveEx(false);
            onClickLogin = null;
        }

        public IEnumerator ChooseServerList(int lastid)
        {
            // Without a GUI this finishes immediately and chooses nothing.
            if (gui != null) {
                yield return gui.ChooseServerList(lastid);
            }
        }

        public void Finish()
        {
            DestroyScene();
        }

        public void ShowBtnSwitchUser()
        {
            gui.btnSwitchUser.SetActiveEx(true);
        }

        public void BeginProgress(IUIProgressMessageItem item)
        {
            messageItem = item;
        }
        public void EndProgress()
        {
            messageItem = null;
        }
        public string Message
        {
            get
            {
                return messageItem != null ? messageItem.Message : null;
            }
        }
        public int MaxProgress
        {
            get
            {
                return messageItem != null ? messageItem.MaxProgress : 0;
            }
        }
        public int CurrentProgress
        {
            get
            {
                return messageItem != null ? messageItem.CurrentProgress : 0;
            }
        }

        void DestroyScene()
        {
            if (gui != null)
            {
                // Only clickCollider's handler is reset before the GUI object is destroyed.
                UIEventUtils.ResetOnClick(gui.clickCollider);
                UnityEngine.Object.DestroyObject(gui.gameObject);
                gui = null;
            }
        }

        void OnClickEnter()
        {
            if (onClickLogin != null)
                onClickLogin();
        }

        void OnClickSwitch()
        {
            // Switching user is preferred, logout is the fallback, and when neither is available
            // the click does nothing.
            if (Bean<SDKMan>.Instance.IsSwitchUserAvailable)
            {
                Bean<SDKMan>.Instance.SwitchUser(true);
            }
            else if (Bean<SDKMan>.Instance.IsLogoutAvailable)
            {
                Bean<SDKMan>.Instance.Logout();
            }
        }
    }
}
