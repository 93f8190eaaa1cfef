using System;

namespace Dravonix
{
    /// <summary>
    /// Where a fight stands: the current battle, its index (-1 before the first), the round and
    /// whether the dungeon is finished.
    /// </summary>
    [Serializable]
    public class DataDungeonState
    {
        public DataBattle battle;
        public int battleIndex = -1;
        public int round;
        public State state;

        public bool IsWin()
        {
            return this.state == State.Finish_Win;
        }

        public DataDungeonState Clone()
        {
            DataDungeonState clone = (DataDungeonState)base.MemberwiseClone();
            clone.battle = (this.battle != null) ? this.battle.Clone() : null;
            return clone;
        }

        public enum State
        {
            NotFinished,
            Finish_Win,
            Failed
        }
    }
}
