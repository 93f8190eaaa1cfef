/*
 * Creates the game's manager beans, registers them with the shared BeanMan, then initializes them,
 * timing each part with OProfiler. InitAllBeans completes the registration of every bean before
 * making the single BeanMan.InitAllBeans call, so no bean is initialized while others are still
 * unregistered. FightServer, which FightSimulator reaches through Bean<FightServer>.Instance, is
 * among the beans created here.
 */
namespace Dravonix
{
    public class FightSimulatorBeanInit
    {
        /// <summary>
        /// The two using blocks give separate profiler scopes, one for creating and registering and
        /// one for initializing; each OProfiler is disposed when its block ends.
        /// </summary>
        public static void InitAllBeans()
        {
            {
                using (new OProfiler("ctor and register")) {
                    RegisterBeans();
                }
            }
            {
                using (new OProfiler("call on init")) {
                    InitBeans();
                }
            }
        }

        /// <summary>
        /// Each bean is created with Bean&lt;T&gt;.CreateInstance and passed straight to
        /// RegisterBean inside its own profiler scope, named after the bean, so the timing of each
        /// creation is kept apart from the others. Beans are registered in the order listed here.
        /// The bare outer braces only limit scope and change nothing at runtime.
        /// </summary>
        private static void RegisterBeans()
        {
            {
                using (new OProfiler("CardMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<CardMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("DebugCommitMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<DebugCommitMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("DungeonMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<DungeonMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("MapMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<MapMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("FightServer")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<FightServer>.CreateInstance());
                }
            }
            {
                using (new OProfiler("FightMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<FightMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("FriendMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<FriendMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("GameData")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<GameData>.CreateInstance());
                }
            }
            {
                using (new OProfiler("ItemMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<ItemMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("LotteryMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<LotteryMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("NetworkCore")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<NetworkCore>.CreateInstance());
                }
            }
            {
                using (new OProfiler("NetworkMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<NetworkMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("NetworkTaskMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<NetworkTaskMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("RoleMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<RoleMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("SerialCounter")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<SerialCounter>.CreateInstance());
                }
            }
            {
                using (new OProfiler("SettingsMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<SettingsMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("TimeMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<TimeMan>.CreateInstance());
                }
            }
            {
                // The profiler label here is DataMan while the bean created is UserMan, so this
                // timing shows up under the DataMan label.
                using (new OProfiler("DataMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<UserMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("TeamMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<TeamMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("ActivityMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<ActivityMan>.CreateInstance());
                }
            }
            {
                using (new OProfiler("RankMan")) {
                    Singleton<BeanMan>.Instance.RegisterBean(Bean<RankMan>.CreateInstance());
                }
            }
        }

        /// <summary>
        /// Hands initialization of everything registered so far to BeanMan.InitAllBeans in one
        /// call.
        /// </summary>
        private static void InitBeans()
        {
            Singleton<BeanMan>.Instance.InitAllBeans();
        }
    }
}
