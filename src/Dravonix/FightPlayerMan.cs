/*
 * Runs the player side of a battle. It builds or restores the DataFightPlayer and turns removed
 * board cells into healing, evil-cell damage and stored attacks. It converts stored attacks into
 * per-card outputs and applies damage, heals and revives, raising an event for each. One
 * PlayerPropertyChangeMap holds the player's modifiers (attack and HP percentages, color
 * conversion, store size and switches) and is read by the damage, heal, attack and limit
 * calculations. Stored attacks build up in the player until the stored cell count reaches its
 * limit, when AttackAndClearStore turns them into a card attack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix
{
    public class FightPlayerMan: FightGameMan
    {
        /// <summary>
        /// Null until Start or Restore. Only IsPlayerOver checks it for null, so the other methods
        /// need one of those calls first.
        /// </summary>
        public DataFightPlayer player = null;
        /// <summary>
        /// Player modifiers, kept for the manager's lifetime; only Reset clears them, while Start
        /// and Restore do not.
        /// </summary>
        private readonly PlayerPropertyChangeMap changeMap = new PlayerPropertyChangeMap();

        public FightPlayerMan()
        {
        }

        public event Action<DataSimpleArray<long>> OnCardAttack;
        public event Action OnCardSkillCooldown;
        public event Action<int,List<StoreAttack>,DataSimpleArray<long>> OnStoreAttack;
        public event Action<DataCellPosSet,long> OnHurtedByEvilCell;
        public event Action<long> OnHurted;
        public event Action<DataCellPos,long> OnHealedByLifeCell;
        public event Action<long> OnHealed;
        public event Action<long> OnRevive;
        public event Action<long,int,bool> OnPlayerPropertyChanged;
        public event Action OnPlayerKilled;

        /// <summary>
        /// Creates the player from team and dungeon and fills the store with its initial energy. It
        /// then sets each card's output from the stored attacks, so outputs match the store before
        /// the first removal, and registers the player in GameData's local fight data.
        /// </summary>
        public void Start(DataFightTeam team, DataDungeon dungeon)
        {
            player = new DataFightPlayer();
            player.Init(team,dungeon);
            player.InitStore(player.GetInitEnergyStore());
            StoreCardAttacks(CalculateCardAttacks(player.GetStoredAttacks()));
            Bean<GameData>.Instance.localfight.player = player;
        }

        /// <summary>
        /// Uses the snapshot object itself as the live player and recomputes card outputs from its
        /// stored attacks, since outputs are derived from the store.
        /// </summary>
        public void Restore(DataFightPlayer snapshotPlayer)
        {
            player = snapshotPlayer;
            StoreCardAttacks(CalculateCardAttacks(player.GetStoredAttacks()));
            Bean<GameData>.Instance.localfight.player = player;
        }

        public override void Reset()
        {
            changeMap.Reset();
        }

        /// <summary>
        /// Applies the battle-complete heal only when the player is not over and the heal is
        /// positive.
        /// </summary>
        public void BattleStartHealActionIfAlive() {
            if (IsPlayerOver()) {
                return;
            }

            long heal = player.GetBattleCompleteHeal();
            if (heal > 0)
            {
                Heal (heal);
            }
        }

        /// <summary>
        /// Recomputes max HP from the cards and fills HP to it.
        /// </summary>
        public long ResetMaxHp()
        {
            long hpMax = CalcMaxHp();
            player.hpMax = hpMax;
            player.hp = hpMax;
            return hpMax;
        }
        /// <summary>
        /// Handles one removal in order: healing and stored attacks (skipped when the player is
        /// over), then evil-cell damage for a normal removal only, then money through StarMan in
        /// every case.
        /// </summary>
        public void RemoveCellAction(bool isNormalRemvoe,DataBoard board, DataCellPosSet removedCells, int combo)
        {
            CellHealAndStoreAttackIfAlive (board, removedCells, combo);
            if (isNormalRemvoe) {
                EvilCellRemoveAction (removedCells, board);
            }
			StarMan.GetCellMoney (removedCells, board);
        }

        /// <summary>
        /// Totals the removed cells by their effective type after color conversion. Life totals
        /// heal the player, and each attack color becomes one StoreAttack scaled by that color's
        /// attack modifier and the combo ratio. The middle removed cell serves as the source
        /// position for both heal and attack events.
        /// </summary>
        private void CellHealAndStoreAttackIfAlive(DataBoard board, DataCellPosSet removedCells, int combo) {
            if (IsPlayerOver())
            {
                return;
            }

            // Counted on the cells' own types before conversion; this count, not the converted
            // totals, is passed to StoreAttack and the event.
            int attackCellCount = CountCell(board, removedCells, CellType.CELL_TYPE_ANY_ATTACK);
            DataCellPos middleCell = GetMiddleCell(removedCells);
            // Both temporaries are released at the end of their using blocks and must not be kept
            // beyond them.
            using (TempDictionary<CellType, int> actualCountRef = TempDictionary<CellType,int>.Alloc(Singleton<CellTypeEqualityComparer>.Instance)) {
                using (TempList<StoreAttack> attacks = TempList<StoreAttack>.Alloc())
                {
                    CalcActualCellCount(actualCountRef, board, removedCells);
                    foreach (KeyValuePair<CellType, int> pair in actualCountRef) {
                        if (pair.Key == CellType.CELL_TYPE_LIFE) {
                            long singleHeal = player.HealByLifeCell(changeMap, pair.Value, combo);
                            if (singleHeal != 0) {
                                NotifyHealedByLifeCell(middleCell, singleHeal);
                            }
                        } else if ((pair.Key & CellType.CELL_TYPE_ANY_ATTACK) > 0) {
                            int ratio = pair.Value;
                            // The count already carries the transcolor base (100 for a plain cell),
                            // so the result is cells times 100. Example: 3 cells (300), attack ratio
                            // 100 and combo ratio 120 give 300 × 100 × 120 / 10000 = 360.
                            ratio = ratio * this.GetAttackRatio(pair.Key) * FightCalculator.GetComboRatio(combo) / 10000;
                            attacks.Add(new StoreAttack(middleCell, pair.Key, ratio));
                        }
                    }

                    // Nothing is stored or reported when the removal produced no attack color.
                    if (attacks.Count > 0) {
                        player.StoreAttack(attackCellCount, attacks);
                        NotifyStoreAttack(attackCellCount, attacks, CalculateCardAttacks(attacks));
                    }
                }
            }
        }

        private static int CountCell(DataBoard board, DataCellPosSet removedCells, CellType type) {
            int count = 0;
            foreach (DataCellPos pos in removedCells) {
                if (board.GetCell(pos).AcceptType(type)) {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the element at position Count / 2 in the set's enumeration order. Example: 5
        /// cells give middle 2, so the third cell is returned, and 4 cells also give the third. An
        /// empty set returns DataCellPos.Invalid.
        /// </summary>
        private static DataCellPos GetMiddleCell(DataCellPosSet removedCells) {
            int middle = removedCells.Count / 2;
            DataCellPos result = DataCellPos.Invalid;
            foreach (DataCellPos pos in removedCells) {
                result = pos;
                if (middle <= 0) {
                    break;
                }

                middle--;
            }

            return result;
        }

        /// <summary>
        /// Fires the card attack once the stored cell count reaches the store maximum, but only
        /// while the player is not over.
        /// </summary>
        public void AttackIfAliveAndStoreFull() {
            if (IsPlayerOver()) {
                return;
            }

            int cellCount = player.storedCells;
            if (cellCount >= player.storedMaxCells) {
                this.AttackAndClearStore();
            }
        }

        /// <summary>
        /// Does nothing when the store is empty. Outputs are computed before ClearStore because
        /// they are read from the stored attacks. The cards then receive those outputs,
        /// OnCardAttack is raised, and each card's damage is cleared last.
        /// </summary>
        public void AttackAndClearStore()
        {
            if (!player.HasStore())
            {
                return;
            }

            DataSimpleArray<long> attacks = CalculateCardAttacks(player.GetStoredAttacks());
            StoreCardAttacks(attacks);
            player.ClearStore();
            NotifyCardAttack(attacks);
            for (int i = 0; i < player.cardList.Count; ++i)
            {
                DataFightCard card = player.cardList[i];
                if (card != null)
                {
                    card.ClearDamage();
                }
            }
        }

        /// <summary>
        /// Decrements each card's skill cooldown once per round unless the StopSkillCd switch is
        /// set; in that case no cooldown changes and no event is raised.
        /// </summary>
        public void AddRound()
        {
            bool stopSkillTimer = changeMap.switches.StopSkillCd;
			for (int i = 0; i < player.cardList.Count; ++i) {
				DataFightCard card = player.cardList[i];
				if (card != null && !stopSkillTimer) {
					card.DecSkillCd();
				}
			}

			if (!stopSkillTimer) {
				NotifyCardSkillCooldown();
			}
        }

        /// <summary>
        /// Raises OnPlayerKilled on every call made while the player is over; the method keeps no
        /// flag of its own.
        /// </summary>
        public void TestPlayerOver()
        {
            if(IsPlayerOver())
            {
                NotifyPlayerKilled();
            }
        }

        public bool IsPlayerOver()
        {
            // False before Start or Restore; otherwise the player decides, using the modifiers.
            return player != null && player.IsOver(changeMap);
        }

        public void Hurt(long damage, CellType cellType)
        {
            // Skill damage is adjusted for the color and the modifiers before Hurt;
            // HurtIgnoreDefense skips that step. Both report the change returned by Hurt.
            damage = FightCalculator.CalcPlayerDmg(damage, cellType, changeMap);
            long change = player.Hurt(damage, changeMap);
            NotifyHurtedBySkill(change);
        }

        public void HurtIgnoreDefense(long hpChange) {
            long change = player.Hurt(hpChange, changeMap);
            NotifyHurtedBySkill(change);
        }

        public void Heal(long heal) {
            long change = player.Heal(heal);
            NotifyHealedBySkill(change);
        }

        public void Revive()
        {
            // Heals by the missing amount, which brings HP to hpMax, and reports it as a revive.
            long change = player.Heal(player.hpMax - player.hp);
            NotifyRevive(change);
        }

        public PlayerPropertyChangeMap GetPlayerPropertyChangeMap()
        {
            return changeMap;
        }

        public void NotfiyPropertyChange()
        {
            // Reports the current max HP, store limit and DisableDrop switch, so it gives current
            // values only after ApplyPropertyChange.
            NotifyPlayerPropertyChanged(player.hpMax, player.storedMaxCells, changeMap.switches.DisableDrop);
        }

        /// <summary>
        /// Recomputes max HP and the store limit from the modifiers and lowers HP to the new max if
        /// needed; HP is not raised when the max grows. Returns whether either limit changed.
        /// </summary>
        public bool ApplyPropertyChange()
        {
            long hpMax = player.hpMax;
            long hpMax2 = CalcMaxHp();

            player.hpMax = hpMax2;
            if (player.hp > player.hpMax)
            {
                player.hp = player.hpMax;
            }

            int storedMax = player.storedMaxCells;
            int storedMax2 = CalcMaxCellStore();
            player.storedMaxCells = storedMax2;

            return (hpMax != hpMax2 || storedMax != storedMax2);
        }

        /// <summary>
        /// True when HP has just fallen to or below the danger percentage. HP must be positive and
        /// at or below the threshold now, and, unless restore is set, above it before this hurt.
        /// Example: with max 1000 and a threshold of 30, HP 250 after a 100 hurt is 25% now and 35%
        /// before, so the alert shows.
        /// </summary>
        public bool ShowLowHpAlert(long hurt, bool restore = false)
        {
            return player.hp > 0
                && player.hp * 100f / player.hpMax <= Config.fightconst.blood_dangerous_percentage
                && (restore || (player.hp + hurt) * 100f / player.hpMax > Config.fightconst.blood_dangerous_percentage);
        }

        public bool HideLowHpAlert() {
            // True once HP is back above the danger percentage.
            return player.hp * 100f / player.hpMax > Config.fightconst.blood_dangerous_percentage;
        }

        private int GetAttackRatio(CellType cellType) {
            return changeMap.attack.GetAtk(cellType);
        }

        private void NotifyStoreAttack(int cellCount,List<StoreAttack> cellAttacks, DataSimpleArray<long> cardAttacks)
        {
            if (OnStoreAttack != null)
            {
                OnStoreAttack(cellCount,cellAttacks,cardAttacks);
            }
        }

        private void NotifyHurtedBySkill(long damage)
        {
            if (OnHurted != null)
            {
                OnHurted(damage);
            }
        }

        private void NotifyHurtedByEvilCell(DataCellPosSet pos,long hurt)
        {
            if(OnHurtedByEvilCell != null)
            {
                OnHurtedByEvilCell(pos, hurt);
            }
        }

        private void NotifyHealedByLifeCell(DataCellPos pos, long heal)
        {
            if (OnHealedByLifeCell != null)
            {
                OnHealedByLifeCell(pos, heal);
            }
        }

        private void NotifyHealedBySkill(long heal)
        {
            if (OnHealed != null)
            {
                OnHealed(heal);
            }
        }

        private void NotifyRevive(long heal)
        {
            if (OnRevive != null)
            {
                OnRevive(heal);
            }
        }

        private void NotifyCardAttack(DataSimpleArray<long> attacks)
        {
            if (OnCardAttack != null)
            {
                OnCardAttack(attacks);
            }
        }

        private void NotifyCardSkillCooldown()
        {
            if (OnCardSkillCooldown != null)
            {
                OnCardSkillCooldown();
            }
        }

        private void NotifyPlayerPropertyChanged(long hpMax, int cellStoreMax, bool disableDrop)
        {
            if (OnPlayerPropertyChanged != null)
            {
                OnPlayerPropertyChanged(hpMax, cellStoreMax,disableDrop);
            }
        }

        private void NotifyPlayerKilled()
        {
            if(OnPlayerKilled != null)
            {
                OnPlayerKilled();
            }
        }

        /// <summary>
        /// Sums each card's HP scaled by the HP percentage for its color. Example: cards of 500 and
        /// 300 HP with percentages 100 and 120 give 500 + 360 = 860.
        /// </summary>
        private long CalcMaxHp()
        {
            long hpMax = 0;
            for (int i = 0; i < player.cardList.Count; ++i)
            {
                DataFightCard card = player.cardList[i];
                if (card != null)
                {
                    hpMax += card.Hp * changeMap.hp.GetHp(card.Conf.cell_type) / 100;
                }
            }
            return hpMax;
        }

        /// <summary>
        /// Adds into r, for each effective type a cell converts into, the cell's enhanced count
        /// times the conversion base for that pair. A cell that converts into several types adds to
        /// each of them. Example: an enhanced count of 2 and a base of 100 add 200.
        /// </summary>
        private void CalcActualCellCount(Dictionary<CellType, int> r, DataBoard board, DataCellPosSet cells) {
            using (TempList<CellType> actualTypes = TempList<CellType>.Alloc()) {
                foreach (DataCellPos pos in cells) {
                    DataCell cell = board.GetCell(pos);
                    int enhanceCount = cell.GetEnhancedCount();
                    actualTypes.Clear();
                    changeMap.transcolor.GetTranscolors(actualTypes, cell.type);
                    for (int i = 0; i < actualTypes.Count; ++i) {
                        CellType resultType = actualTypes[i];
                        int resultFactor = changeMap.transcolor.GetTranscolorBase(cell.type, resultType);
                        if (r.ContainsKey (resultType)) {
                            r [resultType] += enhanceCount * resultFactor;
                        } else {
                            r [resultType] = enhanceCount * resultFactor;
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// The store limit is the configured base plus the modifier's added size, kept at least 1
        /// and at most the configured maximum. Example: base 5 with -6 added gives 1; with 20 added
        /// and a maximum of 10, it gives 10.
        /// </summary>
        private int CalcMaxCellStore()
        {
            return Math.Min(Config.fightconst.fight_store_max_cells, Math.Max(1, Config.fightconst.fight_store_cells + changeMap.cellStore.SizeAdded));
        }

        /// <summary>
        /// One stored attack: its color, the source cell used for display, and its strength in
        /// hundredths of a cell.
        /// </summary>
        public struct StoreAttack {
			public readonly DataCellPos source;
			public readonly CellType attackCellType;
			public readonly int attackX100;

			public StoreAttack(DataCellPos source, CellType attackCellType, int attackX100) {
                this.source = source;
                this.attackCellType = attackCellType;
                this.attackX100 = attackX100;
            }
        }

		/// <summary>
		/// Projects each stored attack to a color and strength pair, then delegates.
		/// </summary>
		private DataSimpleArray<long> CalculateCardAttacks(IEnumerable<StoreAttack> attacks) {
            IEnumerable<KeyValuePair<CellType,int>> attackPairs = System.Linq.Enumerable.Select(attacks, delegate(StoreAttack store) {
                return new KeyValuePair<CellType,int> (store.attackCellType, store.attackX100);
            });

            return this.CalculateCardAttacks (attackPairs);
		}

        /// <summary>
        /// Sums, per card index, the output of every attack whose color matches the card's color;
        /// cards with no matching attack get nothing added.
        /// </summary>
        private DataSimpleArray<long> CalculateCardAttacks(IEnumerable<KeyValuePair<CellType,int>> attacks)
        {
            DataSimpleArray<long> ret = new DataSimpleArray<long>();
            foreach (KeyValuePair<CellType,int> store in attacks)
            {
                CellType attackCellType = store.Key;
                int attackX100 = store.Value;
                for (int i = 0; i < player.cardList.Count; ++i)
                {
                    DataFightCard card = player.cardList[i];
                    if (card != null && card.Conf.cell_type == attackCellType)
                    {
                        long cardOutput = card.CalculateOutput(attackX100);
                        ret[card.index] += cardOutput;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Overwrites each card's output with the value at its index.
        /// </summary>
        private void StoreCardAttacks(DataSimpleArray<long> attacks)
        {
            foreach (DataFightCard card in player.cardList)
            {
                if (card != null)
                {
                    card.SetOutput(attacks[card.index]);
                }
            }
        }

        /// <summary>
        /// Collects the removed cells in the evil state. If there are any, the player is hurt by
        /// their count through the modifiers, and only non-zero damage is reported.
        /// </summary>
        private void EvilCellRemoveAction(DataCellPosSet cells,DataBoard board)
        {
            DataCellPosSet evilCells = DataCellPosSet.Empty;
            foreach (DataCellPos pos in cells)
            {
                if (board.GetCell(pos).state == CellState.CELL_STATE_EVIL)
                {
                    evilCells = evilCells.Add(pos);
                }
            }

            if (evilCells != DataCellPosSet.Empty)
            {
                long change = player.HurtByEvilCell(changeMap,evilCells.Count);
                if(change != 0)
                {
					NotifyHurtedByEvilCell(evilCells, change);
                }
            }
        }
    }
}
