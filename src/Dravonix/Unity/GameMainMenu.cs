using System.Collections;

namespace Dravonix.Unity
{
    /// <summary>
    /// Main-menu state: loads the main-menu scene and shows the screen its command names. After
    /// login (CmdFromLogin) that is the world map, followed by the announcement (not in block
    /// mode) and the sign-in dialog (when today is not signed yet); any other command (a map command from a fight, a result or role creation) goes to
    /// the navigator, which picks the panel by the command's type.
    /// </summary>
    public class GameMainMenu : GameState
    {
        public class CmdFromLogin
        {
        }

        protected override void OnEnterState(object[] parameters)
        {
            object cmd = parameters != null && parameters.Length > 0 ? parameters[0] : null;
            Bean<UISceneMan>.Instance.SwitchMainScene(Bean<SceneMainMenu>.Instance, ShowCommand(cmd));
        }

        private IEnumerator ShowCommand(object cmd)
        {
            SceneMainMenu scene = Bean<SceneMainMenu>.Instance;
            if (cmd == null || cmd is CmdFromLogin)
            {
                yield return scene.TryNavigatorResetGlobalMap().Wait();
                if (cmd != null && !Bean<UserMan>.Instance.IsInBlockMode)
                {
                    yield return scene.ShowDialogAnnounce().Wait();
                }
                if (cmd != null && Bean<GameData>.Instance.net.signindays.needSignToday)
                {
                    yield return scene.ShowDialogSign().Wait();
                }
            }
            else
            {
                scene.TryNavigatorResetRegionMap(cmd);
            }
        }

        /// <summary>
        /// Commits the dungeon start and enters the fight with the dungeon the server made; a
        /// rejected start stays in the menu.
        /// </summary>
        public void StartDungeon(MapDungeon dungeon, long partnerId, DataRoleTeam team)
        {
            Bean<DungeonMan>.Instance.CommitStartDungeon(dungeon, partnerId, team, (result, data) => {
                if (result == Result.Success && data != null && !IsDead)
                {
                    Bean<GameMan>.Instance.SwitchTo(GameStateType.Fight, data);
                }
            });
        }

        /// <summary>
        /// Once the day has changed since login, logs in again to renew the daily data; if that
        /// does not renew it, the daily reboot check reboots.
        /// </summary>
        public IEnumerator CheckSpanDayReLogin()
        {
            UserMan user = Bean<UserMan>.Instance;
            if (!user.NeedSpanDayReLogin())
                yield break;
            var queue = new CommitQueue();
            queue.Add(user.CommitLoginSpanDay);
            user.AddDailyRebootCheck(queue);
            yield return queue.CommitAll().Wait();
        }
    }
}
