/*
 * Sets up the client's managers in two passes: RegisterBeans builds each one with
 * Bean<T>.CreateInstance and hands it to the BeanMan singleton, and then BeanMan initialises them.
 * Each pass sits in its own labelled OProfiler scope. Since initialisation follows the list, the
 * list is also the startup order, and while a bean runs its OnInit only the beans registered above
 * it have finished theirs.
 */
namespace Dravonix.Unity
{
    /// <summary>
    /// Creates and registers every bean the game client uses, then runs their OnInit in
    /// registration order (App.Awake calls it once, before anything else touches a bean).
    /// </summary>
    public class GameBeanInit
    {
        public static void InitAllBeans()
        {
            // The using block disposes the profiler as the block ends, so this scope covers
            // construction and registration only.
            using (new OProfiler("ctor and register")) {
                RegisterBeans();
            }
            using (new OProfiler("call on init")) {
                // Runs only after the whole list is registered, so no OnInit sees a partly filled
                // BeanMan.
                Singleton<BeanMan>.Instance.InitAllBeans();
            }
        }

        /// <summary>
        /// The order is the OnInit order: NetworkMan (which creates the commitor) comes before
        /// UiDialogMan, which hands its commitor UI to it.
        /// </summary>
        private static void RegisterBeans()
        {
            BeanMan beans = Singleton<BeanMan>.Instance;
            // data and network
            beans.RegisterBean(Bean<GameData>.CreateInstance());
            beans.RegisterBean(Bean<SerialCounter>.CreateInstance());
            beans.RegisterBean(Bean<TimeMan>.CreateInstance());
            beans.RegisterBean(Bean<NetworkTaskMan>.CreateInstance());
            beans.RegisterBean(Bean<NetworkCore>.CreateInstance());
            // NetworkMan follows NetworkTaskMan and NetworkCore, so both have run their OnInit
            // before its own runs.
            beans.RegisterBean(Bean<NetworkMan>.CreateInstance());
            // game logic
            beans.RegisterBean(Bean<UserMan>.CreateInstance());
            beans.RegisterBean(Bean<RoleMan>.CreateInstance());
            beans.RegisterBean(Bean<CardMan>.CreateInstance());
            beans.RegisterBean(Bean<TeamMan>.CreateInstance());
            beans.RegisterBean(Bean<ItemMan>.CreateInstance());
            beans.RegisterBean(Bean<DungeonMan>.CreateInstance());
            beans.RegisterBean(Bean<MapMan>.CreateInstance());
            beans.RegisterBean(Bean<FightServer>.CreateInstance());
            beans.RegisterBean(Bean<FightMan>.CreateInstance());
            beans.RegisterBean(Bean<FriendMan>.CreateInstance());
            beans.RegisterBean(Bean<MailMan>.CreateInstance());
            beans.RegisterBean(Bean<LotteryMan>.CreateInstance());
            beans.RegisterBean(Bean<TaskMan>.CreateInstance());
            beans.RegisterBean(Bean<ActivityMan>.CreateInstance());
            beans.RegisterBean(Bean<RankMan>.CreateInstance());
            beans.RegisterBean(Bean<VipMan>.CreateInstance());
            beans.RegisterBean(Bean<SettingsMan>.CreateInstance());
            beans.RegisterBean(Bean<DebugCommitMan>.CreateInstance());
            beans.RegisterBean(Bean<GameTipMan>.CreateInstance());
            // application, SDK and resources
            beans.RegisterBean(Bean<AppMan>.CreateInstance());
            beans.RegisterBean(Bean<SDKMan>.CreateInstance());
            // AnalyzeLogMan.SendLog reads SDKMan and sends through LogSender; both exist from here
            // on.
            beans.RegisterBean(Bean<LogSender>.CreateInstance());
            beans.RegisterBean(Bean<LeakReportMan>.CreateInstance());
            beans.RegisterBean(Bean<BundleLoader>.CreateInstance());
            beans.RegisterBean(Bean<SceneLoader>.CreateInstance());
            beans.RegisterBean(Bean<ResourceMan>.CreateInstance());
            beans.RegisterBean(Bean<ResourceReleaseMan>.CreateInstance());
            // AtlasResources reaches ResourceMan and BundleLoader through Bean<T>.Instance when an
            // atlas is asked for; both are registered above it.
            beans.RegisterBean(Bean<AtlasResources>.CreateInstance());
            beans.RegisterBean(Bean<SoundLoader>.CreateInstance());
            beans.RegisterBean(Bean<TimeScaleMan>.CreateInstance());
            // user interface and scenes
            beans.RegisterBean(Bean<UiMan>.CreateInstance());
            beans.RegisterBean(Bean<UiDialogMan>.CreateInstance());
            beans.RegisterBean(Bean<UITipMan>.CreateInstance());
            beans.RegisterBean(Bean<UISceneMan>.CreateInstance());
            beans.RegisterBean(Bean<SceneEnter>.CreateInstance());
            beans.RegisterBean(Bean<SceneMiniUI>.CreateInstance());
            beans.RegisterBean(Bean<SceneStartFilm>.CreateInstance());
            beans.RegisterBean(Bean<SceneCreateRole>.CreateInstance());
            beans.RegisterBean(Bean<SceneMainMenu>.CreateInstance());
            beans.RegisterBean(Bean<SceneFight>.CreateInstance());
            beans.RegisterBean(Bean<SceneFightResult>.CreateInstance());
            beans.RegisterBean(Bean<SceneCardAcquire>.CreateInstance());
            beans.RegisterBean(Bean<SceneCardEvolve>.CreateInstance());
            beans.RegisterBean(Bean<SceneTutorial>.CreateInstance());
            beans.RegisterBean(Bean<TutorialMan>.CreateInstance());
            beans.RegisterBean(Bean<OConsole>.CreateInstance());
            // Registered last, so GameMan's OnInit runs after every other bean's.
            beans.RegisterBean(Bean<GameMan>.CreateInstance());
        }
    }
}
