/*
 * Tallies what a fight has done so far (removed cells per colour bit and per cell state, damage,
 * rounds, money, revives) and grades it into DungeonStatus stars. Each removed cell goes through
 * AddRemoveCells; GetRemoveCellTypes and GetRemoveCellState read the tallies back, and GetStars
 * passes the whole object to the dungeon's star requirements. Clone gives a fully separate copy,
 * because the two count arrays are the only shared references.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
    /// <summary>
    /// What a fight has done so far, for stars, score and awards. removeCounts counts removed
    /// cells per single-bit CellType (index = bit number); removeStateCounts counts them per
    /// CellState (index from StateIndex, since the state values are not contiguous).
    /// </summary>
    [Serializable]
    public class DataFightStatistics
    {
        /// <summary>
        /// removeCounts covers bits 0 to 12 of CellType; higher bits are never counted.
        /// </summary>
        private const int TypeCount = 13;
        /// <summary>
        /// Taken once, in the order GetValues returns, and used as the index table for
        /// removeStateCounts.
        /// </summary>
        private static readonly CellState[] States = (CellState[])Enum.GetValues(typeof(CellState));

        public int cookRemoved;
        public int money;
        public int[] removeCounts = new int[TypeCount];
        public int[] removeStateCounts = new int[States.Length];
        public int reviveCount;
        public int rounds;
        public long totalDamage;

        public void AddRemoveCells(CellType type, CellState state)
        {
            // A type with several bits set is counted once under each bit; a type with bits 0 and
            // 2 set raises removeCounts[0] and removeCounts[2] by one each.
            for (int i = 0; i < TypeCount; i++)
            {
                if (((int)type & (1 << i)) != 0)
                {
                    this.removeCounts[i]++;
                }
            }
            // A state missing from States gives -1 and is not counted.
            int s = Array.IndexOf(States, state);
            if (s >= 0)
            {
                this.removeStateCounts[s]++;
            }
        }

        public IEnumerable<KeyValuePair<CellType, int>> GetRemoveCellTypes()
        {
            for (int i = 0; i < this.removeCounts.Length; i++)
            {
                if (this.removeCounts[i] > 0)
                {
                    // Each index maps back to its single-bit type, so index 3 is reported as
                    // (CellType)8.
                    yield return new KeyValuePair<CellType, int>((CellType)(1 << i), this.removeCounts[i]);
                }
            }
        }

        public int GetRemoveCellState(CellState state)
        {
            int s = Array.IndexOf(States, state);
            // The length check also guards an array shorter than States, returning 0 instead of
            // throwing.
            return (s >= 0 && s < this.removeStateCounts.Length) ? this.removeStateCounts[s] : 0;
        }

        /// <summary>
        /// Cleared, plus Star2 and Star3 when the dungeon's first and second star requirements pass.
        /// </summary>
        public DungeonStatus GetStars(ConfDungeon dungeon)
        {
            // Star2 and Star3 are tested independently, so a fight can earn Star3 without Star2.
            DungeonStatus status = DungeonStatus.Cleared;
            if (this.TestStar(dungeon, 0))
            {
                status |= DungeonStatus.Star2;
            }
            if (this.TestStar(dungeon, 1))
            {
                status |= DungeonStatus.Star3;
            }
            return status;
        }

        private bool TestStar(ConfDungeon dungeon, int i)
        {
            // A star id of 0 fails the star without looking anything up.
            int id = dungeon.stars.GetItemEx(i);
            if (id == 0)
            {
                return false;
            }
            ConfDungeonStarRequirement req = Config.Get<ConfDungeonStarRequirement>(id, true);
            return req != null && req.Test(this);
        }

        public DataFightStatistics Clone()
        {
            DataFightStatistics clone = (DataFightStatistics)base.MemberwiseClone();
            // MemberwiseClone shares the arrays, so they are copied here; otherwise counting on
            // the clone would change the original.
            clone.removeCounts = (int[])this.removeCounts.Clone();
            clone.removeStateCounts = (int[])this.removeStateCounts.Clone();
            return clone;
        }
    }
}
