/*
 * Loads UI scenes by one of two routes. The additive route loads into the current level through
 * instanceMan. The full-release route fades the screen, runs OnBeforeSceneRelease, destroys the
 * mini UI and unloads instances and resources, then loads the scene_loader level. switcher holds
 * the coroutine to run after that level loads, which happens when OnCoroutineHostSceneLoaded is
 * called. With the debug pause option set, the coroutine waits for the Resume button in OnGUI.
 */
using System.Collections;
using UnityEngine;
using System;

namespace Dravonix.Unity
{
    /// <summary>
    /// Manager to load or unload UI scene. 
    /// 
    /// There should be no key dependency on other singletons, because they can be destroyed
    /// before this one.
    /// </summary>
    public class UISceneMan : Bean<UISceneMan>
    {
        public Action OnBeforeSceneRelease;

        private bool sceneCommonUILoaded;

        /// <summary>
        /// Holds the pending coroutine from ReleaseAndRunImpl until the loader level reports back.
        /// </summary>
        private readonly SceneSwitcher switcher = new SceneSwitcher();
        private readonly UISceneInstanceMan instanceMan = new UISceneInstanceMan();

        public bool IsLoaded(IUIScene scene)
        {
            return instanceMan.IsLoaded(scene);
        }

        public void ReleaseAndRun(IEnumerator OnReadyToRun)
        {
            AppCoroutineHost.Instance.Run(ReleaseAndRunImpl(OnReadyToRun), "ReleaseAndRun");
        }

        /// <summary>
        /// Throws if the scene is still not loaded, so the calling coroutine fails instead of
        /// carrying on without it.
        /// </summary>
        public IEnumerator LoadIfNeed(IUIScene scene)
        {
            yield return instanceMan.LoadIfNeed(scene);

            if (!instanceMan.IsLoaded(scene))
            {
                throw new DravonixException(Result.Failed);
            }
        }

        public void SwitchMainScene(IUIScene scene, IEnumerator OnLoad)
        {
            Global.Assert(scene != null);
            Global.Assert(scene.GetSceneType() == SceneType.SCENE_TYPE_MAJOR, "scene {0}", scene);

            // Example: a major scene is loaded and the target is not, so a full release is needed.
            // If no major scene is loaded, or the target is already loaded, the same level is
            // reused.
            if (NeedReloadMainScene(scene))
            {
                // Need to cross scene in a different scene, so use background loader
                AppCoroutineHost.Instance.Run(ReleaseAndRunImpl(LoadMiniAndMain(scene, OnLoad)), "SwitchMainScene");
            }
            else
            {
                // Actually no need to cross different scene, main omponents can be loaded in the same scene.
                Co.Start(LoadMiniAndMain(scene, OnLoad));
            }
        }

        public void ForceSwitchMainScene(IUIScene scene, IEnumerator OnLoad)
        {
            Global.Assert(scene != null);
            Global.Assert(scene.GetSceneType() == SceneType.SCENE_TYPE_MAJOR, "scene {0}", scene);

            // Unlike SwitchMainScene, this always takes the full-release route.
            AppCoroutineHost.Instance.Run(ReleaseAndRunImpl(LoadMiniAndMain(scene, OnLoad)), "SwitchMainScene");
        }

        public override void OnInit() 
        {
            instanceMan.OnInit();
        }

        public void OnCoroutineHostSceneLoaded()
        {
            OnCoroutineHostSceneLoadedImpl();
        }

        public void OnGUI()
        {
            // The panel appears only while a loaded-but-not-yet-run coroutine is waiting. Resume
            // hands it over to run.
            if (AppConfig.debug.pauseOnSceneLoad && switcher.CanTakeAndRunOnLoad())
            {
                GUILayout.BeginVertical("box");
                GUILayout.Label("Game paused on scene reload. You can check the resource leak.");
                if (Bean<LeakReportMan>.Instance.IsLastSampleLeaked())
                {
                    GUILayout.Label(string.Format("! Leaked : [{0}]",
                        Bean<LeakReportMan>.Instance.LeakInfo()));
                }

                if (GUILayout.Button("Resume"))
                {
                    switcher.TakeAndRunOnLoad();
                }

                GUILayout.EndVertical();
            }
        }

        private IEnumerator ReleaseAndRunImpl(IEnumerator OnReadyToRun)
        {
            // The fade is awaited before anything is destroyed, so the teardown happens behind the
            // fade.
            yield return AppCoroutineHost.Instance.Run(SceneFade.Instance.FadeIn(), "ReleaseAndRunImpl");

            if (OnBeforeSceneRelease != null)
            {
                OnBeforeSceneRelease();
            }

            // destroy mini and prepare load a new main scene
            Bean<SceneMiniUI>.Instance.DestroyScene();
            // The mini UI is destroyed before instances and resources are unloaded.
            ClearBeforeRelease();

            // Go to load loader
            switcher.SetOnLoad(OnReadyToRun);
            // The coroutine is stored before LoadLevel so it is ready when the loader level
            // reports it has loaded.
            OProfiler.Start( "load scene_loader" );
            Application.LoadLevel("scene_loader");
        }

        private void OnCoroutineHostSceneLoadedImpl()
        {
            OProfiler.Complete( "load scene_loader" );
            // Marks the load as complete, then clears escape handlers. In debug builds or the
            // editor, it also logs any leak from the last sample.
            switcher.SetLoaded();

            ClearAfterRelease();

            // find leak
            if (IsDebugMode())
            {
                Bean<LeakReportMan>.Instance.LogIfLastSampleLeak(); 
            }

            // run loading sequence
            if (!AppConfig.debug.pauseOnSceneLoad)
            {
                // When pausing is enabled, this step is left to the Resume button in OnGUI.
                switcher.TakeAndRunOnLoad();
            }
        }

        private bool IsDebugMode()
        {
            return (PlatformInfo.IsDebugBuild || PlatformInfo.IsEditor);
        }

        private bool NeedReloadMainScene(IUIScene mainSceneToLoad)
        {
            return instanceMan.IsLoaded(SceneType.SCENE_TYPE_MAJOR) && !instanceMan.IsLoaded(mainSceneToLoad);
        }

        private IEnumerator LoadMiniAndMain(IUIScene mainSceneToLoad, IEnumerator OnLoad)
        {
            // The loading lock is held only while the mini and main scenes load. It is released
            // before the tutorial break and before OnLoad.
            using (var loading = new UILoadingLock(new IUIStaticMessageItem(IUIStaticMessageItem.Reason.Scene), true))
            {
                yield return instanceMan.LoadIfNeed(Bean<SceneMiniUI>.Instance);
                yield return instanceMan.LoadIfNeed(mainSceneToLoad);
            }

            // Any running tutorial is stopped after the new scenes are in place and before OnLoad
            // runs.
            Bean<TutorialMan>.Instance.BreakCurrentTutorial();

            yield return OnLoad;
        }

        private void ClearBeforeRelease()
        {
            instanceMan.Unload();
            // Marks these resource categories for release, and UnloadUnused then frees them.
            Bean<ResourceMan>.Instance.MarkDelloc(
                ResourceMan.Reason.SceneDependent
                | ResourceMan.Reason.ReferenceCountGameObject
                | ResourceMan.Reason.IconAtlas
                | ResourceMan.Reason.TeamModel
                | ResourceMan.Reason.SingleModel
                | ResourceMan.Reason.BattleModel
                | ResourceMan.Reason.PooledEffect
                | ResourceMan.Reason.FightMovie
                | ResourceMan.Reason.Location
                );
            Bean<ResourceMan>.Instance.UnloadUnused();
            Bean<SoundLoader>.Instance.Clear();
        }

        private void ClearAfterRelease()
        {
            Singleton<UIEscapeMan>.Instance.Clear();
        }
    }
}
