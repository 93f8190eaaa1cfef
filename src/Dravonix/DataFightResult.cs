/*
 * Copies a fight's outcome out of a DataLocalFight and its statistics into plain fields that can
 * be stored and compared. SyncResult overwrites every field each time, so calling it again after
 * more actions brings the result up to date.
 */
using System;

namespace Dravonix
{
    /// <summary>
    /// The outcome of a fight as the log records it after every action and the validator compares.
    /// </summary>
    [Serializable]
    public class DataFightResult
    {
        public int cookRemoved;
        public bool finished;
        public int money;
        public int reviveCount;
        public long score;
        public DungeonStatus status;
        public long totalDamage;
        public bool win;

        public void SyncResult(DataLocalFight localFight)
        {
            DataFightStatistics statistics = localFight.statistics;
            this.finished = localFight.state.state != DataDungeonState.State.NotFinished;
            this.win = localFight.IsSuccess();
            this.money = statistics.money;
            this.reviveCount = statistics.reviveCount;
            this.cookRemoved = statistics.cookRemoved;
            this.totalDamage = statistics.totalDamage;
            // Stars are worked out only for a win; any other outcome, finished or not, records
            // DungeonStatus.New.
            this.status = this.win ? localFight.CalcStars() : DungeonStatus.New;
            // The score is computed even for a lost or unfinished fight.
            this.score = Bean<DungeonMan>.Instance.CalcFightScore(localFight.dungeon.ConfDungeon, statistics);
        }

        public DataFightResult Clone()
        {
            return (DataFightResult)base.MemberwiseClone();
        }
    }
}
