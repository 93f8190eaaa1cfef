/*
 * Boot tests build a fresh App through BootApp.Create and check three things. Awake leaves a
 * non-null Bean<T>.Instance for every listed client type. The first EngineLoop.Step, not Awake,
 * puts GameMan into its boot-up state. Loading a scene bundle from a path that has no file reports
 * Result.Failed to its callback. The "Boot" collection runs them one at a time because they share
 * the App and the engine loop.
 */
using System;
using System.Reflection;
using Dravonix.Unity;
using UnityEngine;
using Xunit;

namespace Dravonix.Tests
{
    [Collection("Boot")]
    public class AppBootTests
    {
        /// <summary>
        /// The types whose Bean&lt;T&gt;.Instance must be set once Awake has run. A type left out
        /// of this list is never checked, and a listed type with no instance fails the first test
        /// with its name.
        /// </summary>
        static readonly Type[] ClientBeans = {
            typeof(ActivityMan), typeof(AppMan), typeof(AtlasResources), typeof(BundleLoader), typeof(CardMan), typeof(DebugCommitMan),
            typeof(DungeonMan), typeof(FightMan), typeof(FightServer), typeof(FriendMan), typeof(GameData),
            typeof(GameMan), typeof(GameTipMan), typeof(ItemMan), typeof(LeakReportMan), typeof(LogSender),
            typeof(LotteryMan), typeof(MailMan), typeof(MapMan), typeof(NetworkCore), typeof(NetworkMan),
            typeof(NetworkTaskMan), typeof(OConsole), typeof(RankMan), typeof(ResourceMan), typeof(ResourceReleaseMan),
            typeof(RoleMan), typeof(SDKMan), typeof(SceneCardAcquire), typeof(SceneCardEvolve), typeof(SceneCreateRole),
            typeof(SceneEnter), typeof(SceneFight), typeof(SceneFightResult), typeof(SceneLoader), typeof(SceneMainMenu),
            typeof(SceneMiniUI), typeof(SceneStartFilm), typeof(SceneTutorial), typeof(SerialCounter), typeof(SettingsMan),
            typeof(SoundLoader), typeof(TaskMan), typeof(TeamMan), typeof(TimeMan), typeof(TimeScaleMan),
            typeof(TutorialMan), typeof(UISceneMan), typeof(UITipMan), typeof(UiDialogMan), typeof(UiMan),
            typeof(UserMan), typeof(VipMan),
        };

        [Fact]
        public void AwakeRegistersAndInitsEveryClientBean()
        {
            BootApp.Create();

            foreach (var type in ClientBeans)
            {
                // Bean<T> is generic, so each Type is closed over it with MakeGenericType and its
                // public static Instance property is read by reflection. The target of GetValue is
                // null because the property is static.
                object bean = typeof(Bean<>).MakeGenericType(type).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
                Assert.True(bean != null, type.Name + " has no instance");
            }
            // Set only by SDKMan.OnInit, which asks the device for its channel.
            Assert.Equal(0, Bean<SDKMan>.Instance.Channel);
            Assert.NotNull(Bean<SDKMan>.Instance.OS);
        }

        [Fact]
        public void StartEntersBootUpThroughGameMan()
        {
            BootApp.Create();
            // Create has run Awake but the loop has not stepped yet, so no boot-up state exists
            // yet. The assertion after the step shows that the state comes from the first step.
            Assert.Null(Bean<GameMan>.Instance.GetState<GameBootUp>());

            EngineLoop.Step();

            Assert.NotNull(Bean<GameMan>.Instance.GetState<GameBootUp>());
            Assert.False(Bean<GameMan>.Instance.State.IsBootable());
        }

        [Fact]
        public void AMissingSceneBundleReportsFailure()
        {
            BootApp.Create();
            var result = Result.None;
            // This folder under the temp path is never created by the test, so the bundle file
            // cannot exist and the load has to fail.
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dravonix-no-scene", "scene_loader.unity3d");

            AppCoroutineHost.Instance.Run(Bean<SceneLoader>.Instance.LoadAdditive(file, r => result = r), "LoadAdditive");
            // Ten steps give the coroutine room to run to its end. If the callback has not run by
            // then, result is still Result.None and the assertion below fails.
            for (int i = 0; i < 10; i++) EngineLoop.Step();

            Assert.Equal(Result.Failed, result);
        }
    }
}
