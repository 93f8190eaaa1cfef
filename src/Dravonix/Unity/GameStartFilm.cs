using System.Collections;

namespace Dravonix.Unity
{
    /// <summary>
    /// First-run state, before a role exists: plays the intro film, then the prologue fight
    /// (dungeonconst.dungeon_where_everything_begins), made locally since the server has no role
    /// yet. Without that dungeon on the map it goes straight to role creation.
    /// </summary>
    public class GameStartFilm : GameState
    {
        protected override void OnEnterState(object[] parameters)
        {
            Bean<UISceneMan>.Instance.SwitchMainScene(Bean<SceneStartFilm>.Instance, WatchFilmAndBegin());
        }

        private IEnumerator WatchFilmAndBegin()
        {
            yield return Bean<SceneStartFilm>.Instance.WatchFilm();
            MapDungeon prologue = Bean<MapMan>.Instance.GetMapDungeon(Config.dungeonconst.dungeon_where_everything_begins);
            if (prologue == null)
            {
                Bean<GameMan>.Instance.SwitchTo(GameStateType.CreateRole);
                yield break;
            }
            DataDungeon dungeon = Bean<DungeonMan>.Instance.GenerateDungeonLocalDebug(
                new DungeonCreateParam(prologue, null, null), ref Bean<GameData>.Instance.net.card.nextserial);
            Bean<GameMan>.Instance.SwitchTo(GameStateType.Fight, dungeon);
        }
    }
}
