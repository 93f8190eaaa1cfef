/*
 * Builds a battle from a dungeon's battle entry by creating one DataMonster per listed monster id,
 * then answers targeting questions over that list: which monsters live, which one is selected and
 * which one an attack should hit. Monster lookups go through GetMonster, which turns any
 * out-of-range index, including the -1 of no selection, into null. Clone also clones each monster,
 * so a copy can be changed without touching the original's monsters.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
    /// <summary>
    /// One battle of a dungeon: its monsters, in the order the dungeon lists them, and the battle's
    /// round.
    /// </summary>
    [Serializable]
    public class DataBattle
    {
        public int index;
        public List<DataMonster> monsterList = new List<DataMonster>();
        public int round;
        /// <summary>
        /// -1 means no monster is selected; NoSelectedMonster treats any negative value that way,
        /// and GetMonster returns null for it.
        /// </summary>
        public int selectedMonsterIndex = -1;

        public DataBattle()
        {
        }

        public DataBattle(IRandomGenerator random, DataDungeon.BattleAndDrop battleAndDrop, int index)
        {
            this.index = index;
            for (int i = 0; i < battleAndDrop.monsters.Count; i++)
            {
                // Each monster's index is its position in the list, which GetMonster relies on.
                // Serials are index * 100 + i + 1, so battle 2's third monster (i = 2) gets 203;
                // they stay distinct across battles while each battle holds at most 100 monsters.
                this.monsterList.Add(new DataMonster(random, battleAndDrop.monsters[i], i, (uint)(index * 100 + i + 1)));
            }
        }

        public int AliveMonsterCount
        {
            get { return this.monsterList.FindAll(m => m.IsAlive).Count; }
        }

        public DataMonster GetMonster(int monsterIndex)
        {
            return (monsterIndex >= 0 && monsterIndex < this.monsterList.Count) ? this.monsterList[monsterIndex] : null;
        }

        public bool NoSelectedMonster()
        {
            return this.selectedMonsterIndex < 0;
        }

        public DataMonster GetSelectedMonster()
        {
            return this.GetMonster(this.selectedMonsterIndex);
        }

        /// <summary>
        /// The selected monster while it lives, else the first living one; null when all are dead.
        /// </summary>
        public DataMonster GetTargetMonster()
        {
            DataMonster selected = this.GetSelectedMonster();
            if (selected != null && selected.IsAlive)
            {
                return selected;
            }
            // Find returns null when no monster lives, so callers must check the result.
            return this.monsterList.Find(m => m.IsAlive);
        }

        public DataIndexSet GetAliveMonsters()
        {
            DataIndexSet set = new DataIndexSet();
            foreach (DataMonster monster in this.monsterList)
            {
                if (monster.IsAlive)
                {
                    // The result of Add is assigned back, because Add hands back the set to keep
                    // using.
                    set = set.Add(monster.index);
                }
            }
            return set;
        }

        public void GetAliveMonsters(List<DataMonster> outList)
        {
            outList.AddRange(this.monsterList.FindAll(m => m.IsAlive));
        }

        public DataBattle Clone()
        {
            // MemberwiseClone copies index, round and selection by value; only the monster list
            // needs fresh copies.
            DataBattle clone = (DataBattle)base.MemberwiseClone();
            clone.monsterList = this.monsterList.ConvertAll(m => m.Clone());
            return clone;
        }
    }
}
