/*
 * Applies each fight step to a local copy of the board, dungeon state, player and statistics, so
 * the copy matches the fight after every step. The four properties are set only by the
 * StartDungeon and RestoreDungeon handlers, so one of those must be visited before any handler
 * that reads them. Steps that do not touch this data have empty handlers. Subclasses such as the
 * simulator's visitor override the virtual handlers and call back into them. The removal handlers
 * also copy the step's cookRemoved into Statistics.
 */
namespace Dravonix
{
    public class SyncDataStepVisitor : IStepVisitor
    {
        public DataBoard Board { get; private set; }
        public DataDungeonState State { get; private set; }
        public DataFightPlayer Player { get; private set; }
        public DataFightStatistics Statistics { get; private set; }

        public virtual void Visit(StepChangeCells changeCells)
        {
            foreach (DataCell cell in changeCells)
            {
                Board.SetCell(cell.row, cell.col, cell.type, cell.state);
            }
        }

        public virtual void Visit(StepDropAndGenerateCells dropCells)
        {
            // Every source cell is read with GetCell and stored by destination before any SetCell
            // runs, so no drop's source is overwritten by an earlier drop in the same step. The
            // temporary dictionary is disposed when the using block ends.
            using (var transitions = TempDictionary<DataCellPos, DataCell>.Alloc(DataCellPosEqualityComparer.Instance))
            {
                foreach (StepDropAndGenerateCells.Item drop in dropCells.Drops)
                {
                    transitions.Add(drop.to, Board.GetCell(drop.from));
                }
                foreach (var transition in transitions)
                {
                    Board.SetCell(transition.Key.Row, transition.Key.Col, transition.Value.type, transition.Value.state);
                }
            }
            // New cells are written after the drops so they are not overwritten by moved cells;
            // a step with drops and no new cells has none.
            if (dropCells.generateCells != null)
            {
                foreach (DataCell cell in dropCells.generateCells)
                {
                    Board.SetCell(cell.row, cell.col, cell.type, cell.state);
                }
            }
        }

        public virtual void Visit(StepRemoveCells removeCells)
        {
            Board.RemoveCells(removeCells.RemovedCells);
            // cookRemoved is assigned, not added, so Statistics holds only the value from the most
            // recent removal step.
            Statistics.cookRemoved = removeCells.cookRemoved;
        }

        public virtual void Visit(StepRemoveSpecialCells removeCells)
        {
            foreach (var styleGroup in removeCells)
            {
                Board.RemoveCells(styleGroup.cells);
            }
            Statistics.cookRemoved = removeCells.cookRemoved;
        }

        public virtual void Visit(StepSkillRemoveCells removeCells)
        {
            Board.RemoveCells(removeCells.cells);
            Statistics.cookRemoved = removeCells.cookRemoved;
        }
 
        public virtual void Visit(StepSwapCells swapCells)
        {
            // Pairs are swapped one after another in the order the step lists them.
            foreach (DataCellPosPair pair in swapCells)
            {
                Board.SwapCells(pair.Pos1, pair.Pos2);
            }
        }

        public virtual void Visit(StepResetBoard resetBoard)
        {
            foreach (DataCell cell in resetBoard)
            {
                Board.SetCell(cell.row, cell.col, cell.type, cell.state);
            }
        }

        public virtual void Visit(StepStoreAttack storeAttack)
        {
            // Each attack is copied into a new StoreAttack with the same source, cell type and
            // attackX100, then the list is handed to Player.StoreAttack together with the cell
            // count.
            using (var attackList = TempList<FightPlayerMan.StoreAttack>.Alloc())
            {
                foreach (FightPlayerMan.StoreAttack attack in storeAttack.GetCellAttacks())
                {
                    attackList.Add(new FightPlayerMan.StoreAttack(attack.source, attack.attackCellType, attack.attackX100));
                }
                Player.StoreAttack(storeAttack.CellCount, attackList);
            }
        }

        public virtual void Visit(StepCardAttack cardAttack)
        {
        }

        public virtual void Visit(StepStartDungeon startDungeon)
        {
            // A fresh DataFightStatistics starts the counts here, whereas RestoreDungeon below
            // takes the saved statistics instead.
            Board = startDungeon.board;
            State = startDungeon.state;
            Player = startDungeon.player;
            Statistics = new DataFightStatistics();
        }
        
        public virtual void Visit(StepRestoreDungeon step)
        {
            Board = step.board;
            State = step.state;
            Player = step.player;
            Statistics = step.statistics;
        }

        public virtual void Visit(StepBattleStart battleStart)
        {
			// battleIndex and battle are set together, so later handlers reading State.battle see
			// the battle this step started.
			State.battleIndex = battleStart.battle.index;
			State.battle = battleStart.battle;
        }

        public virtual void Visit(StepBattleEnd battleEnd)
        {
        }

        public virtual void Visit(StepSelectMonster selectMonster)
        {
            // This and the monster handlers below act on State.battle, which BattleStart or
            // RestoreDungeon supplies.
            State.battle.selectedMonsterIndex = selectMonster.monsterIndex;
        }

        public virtual void Visit(StepBeforeCardAttack beforeCardAttack)
        {
            Player.ClearStore();
        }

        public virtual void Visit(StepHealMonster healMonster)
        {
            State.battle.GetMonster(healMonster.monsterIndex).AddHp(healMonster.heal);
        }

        public virtual void Visit(StepHurtMonster hurtMonster)
        {
            State.battle.GetMonster(hurtMonster.monsterIndex).ReduceHp(hurtMonster.damage);
            Statistics.totalDamage += hurtMonster.damage;
        }

        public virtual void Visit(StepAddMonsterActionCount addActionCount)
        {
            DataMonster monster = State.battle.GetMonster(addActionCount.monsterIndex);
            // The two flags are independent: one step can add an action, clear the cooldown round,
            // do both, or do neither.
            if (addActionCount.addCount)
            {
                monster.AddActionCount();
            }
            if (addActionCount.clearCd)
            {
                monster.ClearRound();
            }
        }

        public virtual void Visit(StepMonsterAction monsterAction)
        {
        }

        public virtual void Visit(StepMonsterOver monsterOver)
        {
        }

        public virtual void Visit(StepMonsterShout shout)
        {
        }

        /// <summary>
        /// Unlike most handlers, this one is not virtual, so a subclass cannot override it; the
        /// same holds for the model change, revive, float text and wait unlock handlers.
        /// </summary>
        public void Visit(StepMonsterAttackAnimation ani)
        {
        }

        public void Visit(StepMonsterChangeModel monsterChangeModel)
        {
        }

        public virtual void Visit(StepAfterCardAttack afterAttack)
        {
        }

        public void Visit(StepDungeonRevive revive)
        {
        }

        public virtual void Visit(StepDungeonWin win)
        {
        }

        public virtual void Visit(StepStartRound stepStartRound)
        {
            // Both counters advance together: the dungeon-wide round and the current battle's
            // round.
            State.round++;
            State.battle.round++;
        }

        public virtual void Visit(StepCardSkillCoolDown cardSkillCoolDown)
        {
            // Empty card slots are null and are skipped.
            foreach (DataFightCard card in Player.cardList)
            {
                if (card != null)
                {
                    card.DecSkillCd();
                }
            }
        }

        public virtual void Visit(StepGotMoney stepGotMoney)
        {
            Statistics.money += stepGotMoney.money;
        }

        public virtual void Visit(StepHealPlayer healPlayer)
        {
            // Hp changes by the step's amount, with no bounds applied here.
            Player.hp += healPlayer.heal;
        }

        public virtual void Visit(StepHurtPlayer hurtPlayer)
        {
            Player.hp -= hurtPlayer.hurt;
        }

        public virtual void Visit(StepPlayerChangeProperty changeProperty)
        {
        }

        public virtual void Visit(StepCastSkill stepCastSkill)
        {
        }

        public virtual void Visit(StepPlayVisualEffect stepPlayVisualEffect)
        {
        }

        public virtual void Visit(StepRemoveBuff removeBuff)
        {
        }

        public virtual void Visit(StepAddBuff addBuff)
        {
        }

        public virtual void Visit(StepAddDebuff addDebuff)
        {
        }

        public virtual void Visit(StepRemoveDebuff removeDebuff)
        {
        }

        public virtual void Visit(StepDungeonLose dungeonLose)
        {
        }

        public virtual void Visit(StepBeforeMonsterAction beforeMonsterAction)
        {
        }

        public virtual void Visit(StepComboEnded comboEnded)
        {
        }

        public virtual void Visit(StepRemoveStyle style)
        {
        }

        public void Visit(StepFloatTextInfo info)
        {

        }

        public void Visit(StepWaitUnlock unlock)
        {

        }
    }
}
