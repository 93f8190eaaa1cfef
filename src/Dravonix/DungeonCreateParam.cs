/*
 * Holds a map dungeon, a friend partner and a team together; the full constructor substitutes
 * TeamMan's default team when team is null.
 */
namespace Dravonix
{
    public class DungeonCreateParam
    {
        public MapDungeon dungeon;
        public DataFriend partner;
        public DataRoleTeam team;

        public DungeonCreateParam(){
        }

        public DungeonCreateParam(MapDungeon dungeon, DataFriend partner, DataRoleTeam team){
            this.dungeon = dungeon;
            this.partner = partner;
            this.team = team ?? Bean<TeamMan>.Instance.DefaultTeam;
        }

        /// <summary>
        /// Needs dungeon to be set first, which the parameterless constructor does not do.
        /// </summary>
        public ConfDungeon Dungeon {
            get {
                return dungeon.Dungeon;
            }
        }
    }
}
