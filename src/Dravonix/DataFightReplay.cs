using System;

namespace Dravonix
{
    /// <summary>
    /// A fight as it can be played again: the dungeon, the team and the log of the player's actions.
    /// </summary>
    [Serializable]
    public class DataFightReplay
    {
        public DataDungeon dungeon;
        public DataFightTeam team;
        public DataFightLog log;

        public void AssetValid()
        {
            if (this.dungeon == null)
            {
                throw new DravonixException(Result.ReplayInvalid_DungeonIsNull);
            }
            if (this.team == null)
            {
                throw new DravonixException(Result.ReplayInvalid_TeamIsNull);
            }
            if (this.log == null)
            {
                throw new DravonixException(Result.ReplayInvalid_LogIsNull);
            }
            this.dungeon.AssetValid();
            this.team.AssetValid();
            this.log.AssertValid();
        }
    }
}
