/*
 * Holds the player's side of a fight and changes its hp and attack store as cells are cleared.
 * Init builds one slot per team position, null for an empty position, and sums the cards' hp into
 * hpMax; each slot's position matches its card's index, which GetCard and GetTeam rely on.
 * InitStore seeds the store, StoreAttack grows it, GetStoredAttacks reads it back and ClearStore
 * empties it, all indexed by the StoreTypes order. Hurt honours the death prevention switch and
 * Heal caps at hpMax; both return the change actually applied.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
    /// <summary>
    /// The player's side of a fight: the team's cards by slot, buffs, hp and the attack store.
    /// storedAttack holds the stored attack (cells x100) per colour, in the order red, green,
    /// blue, yellow, purple; storedCells counts the attack cells stored since the last release.
    /// </summary>
    [Serializable]
    public class DataFightPlayer
    {
        /// <summary>
        /// This order fixes what each storedAttack slot means. GetInitEnergyStore fills slots 0 to
        /// 4 in the same order by hand, so the two must change together.
        /// </summary>
        private static readonly CellType[] StoreTypes = new CellType[] {
            CellType.CELL_TYPE_RED, CellType.CELL_TYPE_GREEN, CellType.CELL_TYPE_BLUE,
            CellType.CELL_TYPE_YELLOW, CellType.CELL_TYPE_PURPLE,
        };

        public List<DataBuff> buffList = new List<DataBuff>();
        public List<DataFightCard> cardList = new List<DataFightCard>();
        public long hp;
        public long hpMax;
        /// <summary>
        /// Sized from StoreTypes, though InitStore swaps in a copy of whatever array it is given.
        /// </summary>
        public int[] storedAttack = new int[StoreTypes.Length];
        public int storedCells;
        public int storedMaxCells;

        public void Init(DataFightTeam team, DataDungeon dungeon)
        {
            this.cardList.Clear();
            this.hpMax = 0;
            // Every position from 0 to TeamSize - 1 gets a slot, null if it is empty, so
            // cardList[i] holds the card whose index is i.
            for (int i = 0; i < DataFightTeam.TeamSize; i++)
            {
                DataCard card = team.members[i];
                DataFightCard fightCard = (card != null) ? new DataFightCard(card, i) : null;
                this.cardList.Add(fightCard);
                if (fightCard != null)
                {
                    this.hpMax += fightCard.Hp;
                }
            }
            this.hp = this.hpMax;
            this.storedMaxCells = Config.fightconst.fight_store_cells;
        }

        public DataFightCard GetCard(int index)
        {
            return (index >= 0 && index < this.cardList.Count) ? this.cardList[index] : null;
        }

        public DataFightTeam GetTeam()
        {
            DataFightTeam team = new DataFightTeam();
            foreach (DataFightCard card in this.cardList)
            {
                if (card != null)
                {
                    // SetMember puts each card back at its own slot, so empty positions stay empty
                    // in the rebuilt team.
                    team.SetMember(card.index, card);
                }
            }
            return team;
        }

        public void AddBuff(DataBuff buff)
        {
            this.buffList.Add(buff);
        }

        /// <summary>
        /// The cards' equipment sets the store each fight starts with, per colour.
        /// </summary>
        public int[] GetInitEnergyStore()
        {
            int[] store = new int[StoreTypes.Length];
            foreach (DataFightCard card in this.cardList)
            {
                if (card != null)
                {
                    store[0] += card.EquipEnergyStoreRedInit;
                    store[1] += card.EquipEnergyStoreGreenInit;
                    store[2] += card.EquipEnergyStoreBlueInit;
                    store[3] += card.EquipEnergyStoreYellowInit;
                    store[4] += card.EquipEnergyStorePurpleInit;
                }
            }
            return store;
        }

        public void InitStore(int[] store)
        {
            // Stores a copy, so later StoreAttack calls do not change the caller's array, such as
            // the one GetInitEnergyStore returned.
            this.storedAttack = (int[])store.Clone();
            this.storedCells = 0;
        }

        public void StoreAttack(int cellCount, List<FightPlayerMan.StoreAttack> attacks)
        {
            this.storedCells += cellCount;
            foreach (FightPlayerMan.StoreAttack attack in attacks)
            {
                // Colours outside the five store types, such as CELL_TYPE_NULL, give -1 and add no
                // attack, though their cells were already counted in storedCells above.
                int i = Array.IndexOf(StoreTypes, attack.attackCellType);
                if (i >= 0)
                {
                    this.storedAttack[i] += attack.attackX100;
                }
            }
        }

        public IEnumerable<FightPlayerMan.StoreAttack> GetStoredAttacks()
        {
            for (int i = 0; i < StoreTypes.Length; i++)
            {
                // Slots at 0 yield nothing, and no cell position is attached to a stored attack.
                if (this.storedAttack[i] != 0)
                {
                    yield return new FightPlayerMan.StoreAttack(DataCellPos.Invalid, StoreTypes[i], this.storedAttack[i]);
                }
            }
        }

        public bool HasStore()
        {
            return Array.Exists(this.storedAttack, a => a != 0);
        }

        public void ClearStore()
        {
            // Clears in place and keeps the array's length.
            Array.Clear(this.storedAttack, 0, this.storedAttack.Length);
            this.storedCells = 0;
        }

        public bool IsOver(PlayerPropertyChangeMap map)
        {
            // With death prevented, the fight is not over even at 0 hp or below.
            return this.hp <= 0 && !map.switches.PreventDeath;
        }

        /// <summary>
        /// Returns the hp lost. While death is prevented, hp stays at 1 or more.
        /// </summary>
        public long Hurt(long damage, PlayerPropertyChangeMap map)
        {
            long before = this.hp;
            this.hp -= damage;
            if (map.switches.PreventDeath && this.hp < 1)
            {
                // Math.Min(before, 1) holds hp at 1, or at the earlier value if that was already
                // below 1, so preventing death never raises hp. Example: hp 50 and damage 80 give
                // -30, then 1, and 49 is returned as lost.
                this.hp = Math.Min(before, 1);
            }
            return before - this.hp;
        }

        public long Heal(long heal)
        {
            long before = this.hp;
            // Example: hp 90 of 100 healed by 30 ends at 100 and returns 10.
            this.hp = Math.Min(this.hpMax, this.hp + heal);
            return this.hp - before;
        }

        /// <summary>
        /// Life cells heal by the sum of the cards' heal, each scaled by its colour's heal percent,
        /// times the cells (x100) and the combo ratio.
        /// </summary>
        public long HealByLifeCell(PlayerPropertyChangeMap map, int cellCountX100, int combo)
        {
            long heal = 0;
            foreach (DataFightCard card in this.cardList)
            {
                if (card != null)
                {
                    // Integer division per card: Heal 250 at a 120 percent colour bonus adds 300.
                    heal += card.Heal * map.heal.GetHeal(card.Type) / 100;
                }
            }
            return this.Heal(FightCalculator.CalcHeal(heal, cellCountX100, combo));
        }

        public long HurtByEvilCell(PlayerPropertyChangeMap map, int cellCount)
        {
            // The damage depends only on the cell count and hpMax, not on the current hp.
            return this.Hurt(FightCalculator.CalcEvilDamage(cellCount, this.hpMax), map);
        }

        public long GetBattleCompleteHeal()
        {
            long heal = 0;
            foreach (DataFightCard card in this.cardList)
            {
                if (card != null)
                {
                    heal += card.EquipBattleCompleteHeal;
                }
            }
            return heal;
        }

        public DataFightPlayer Clone()
        {
            DataFightPlayer clone = (DataFightPlayer)base.MemberwiseClone();
            clone.buffList = this.buffList.ConvertAll(b => b.Clone());
            // Empty slots stay null in the copy.
            clone.cardList = this.cardList.ConvertAll(c => (c != null) ? c.Clone() : null);
            clone.storedAttack = (int[])this.storedAttack.Clone();
            return clone;
        }
    }
}
