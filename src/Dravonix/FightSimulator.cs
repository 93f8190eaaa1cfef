/*
 * Drives one automated fight against a locally generated dungeon and records it as comma-separated
 * lines. AutoRun passes each server call to DoAction, which resets the per-action counters, hands
 * the returned ActionResult to a nested step visitor and appends one line built from the counters
 * the visitor filled in. The visitor extends SyncDataStepVisitor, so the local board, state and
 * player stay in step. It writes into the simulator's private fields: per-action values, run-wide
 * totals, the current round, and the finish and win flags that stop AutoRun. WriteResult and
 * WriteInfo then write either the lines or the totals to a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;

namespace Dravonix
{
    public class FightSimulator
    {
        /// <summary>
        /// Each pass first tries every card's skill at a random legal target, then makes the swap
        /// chosen by FindBestMove. The loop ends when a win or lose step sets finish, or when the
        /// round copied from StartRound steps exceeds Config.simulator.max_round. Phases 0, 1 and 2
        /// mark the start, move and skill lines in the output.
        /// </summary>
        public void AutoRun(int dungeonId, DataFightTeam team)
        {
            DataDungeon dungeon = GenerateTestDungeon(dungeonId);

            // The visitor has to exist before the first DoAction, because every action result is
            // accepted by it.
            visitor = new FigitSimulatorStepVisitor(this);

            Bean<FightServer>.Instance.InitDebugListener(Singleton<FightDebugEmptyListener>.Instance);
            DoAction(0, () => {
                return Bean<FightServer>.Instance.Start(dungeon, team, false, DataLocalFight.Type.LocaleSimulation);
            });

            // nextRound starts at 0 and is updated only by the visitor's StartRound handler, so
            // this limit check depends on the server emitting those steps.
            while (nextRound <= Config.simulator.max_round && !finish)
            {
                // cast skill first
                foreach (DataFightCard card in visitor.Player.cardList)
                {
                    if (card == null)
                    {
                        continue;
                    }

                    int index = card.index;
                    if (Bean<FightServer>.Instance.CanCastSkill(index) == Result.Success)
                    {
                        // The target is drawn from the positions the server allows; an empty set
                        // yields an invalid position, and the card is skipped for this pass.
                        DataCellPos pos = RandomPos(Bean<FightServer>.Instance.GetSkillPosSet(index));
                        if (pos.IsValid)
                        {
                            DoAction(2, () => {
                                return Bean<FightServer>.Instance.CastSkill(index, pos);
                            });
                            // A skill can end the fight; the fight is exited here, as returning
                            // leaves out the swap and the Exit call below.
                            if (finish)
                            {
                                Bean<FightServer>.Instance.Exit();
                                return;
                            }
                        }
                    }
                }

                // move and pop cells
                DataCellPosPair swap = Bean<FightServer>.Instance.FindBestMove();
                // One move per pass; after it the loop condition rechecks finish, so a win or loss
                // caused by the move ends the run through the Exit call below.
                DoAction(1, () => {
                    return Bean<FightServer>.Instance.MoveCell(swap.Pos1, swap.Pos2);
                });
            }

            Bean<FightServer>.Instance.Exit();
        }

        public void WriteResult(string prefix = "")
        {
            // lines holds one entry per DoAction for the whole run; no header is written here, but
            // LogHead names the columns of each entry.
            File.WriteAllLines(prefix + "result.txt", lines.ToArray());
        }

        /// <summary>
        /// Writes the column header, a separator and the run totals instead of the per-action
        /// lines. It uses the same file name as WriteResult, so whichever call runs later replaces
        /// the other's output.
        /// </summary>
        public void WriteInfo(string prefix = "")
        {
            List<string> strings = new List<string>();
            strings.Add(LogHead());
            strings.Add("-------------------------------------------------------");
            strings.AddRange(new[] {
                string.Format("Total CellCount: {0}", StringUtil.FormatEnumerable(removeCountByTypeMap, false)),
                string.Format("Total Dmg: {0}", StringUtil.FormatEnumerable(totalDamage, false)),
                string.Format("finish: {0}, win: {1}", finish, win)
            });

            File.WriteAllLines(prefix + "result.txt", strings.ToArray());
        }

        public void ClearResult()
        {
            // Only the current action's step log is emptied; lines, totals and flags stay as they
            // are.
            steplog.Clear();
        }

        private string LogHead()
        {
            // Column order must match the array built in AddLog; the five colour columns hold that
            // action's damage for each cell type.
            return "nextround, phase, maxCombo, red, green, blue, yellow, purple, heal, removed, boardreset, player_hp_lost, x4, x5, cross, logs";
        }

        private DataCellPos RandomPos(DataCellPosSet posSet)
        {
            // An empty set gives DataCellPos.Invalid, which AutoRun checks with IsValid before
            // casting; otherwise the index comes from Rand.RandomInt(0, posSet.Count).
            if (posSet == DataCellPosSet.Empty)
                return DataCellPos.Invalid;
            return posSet.GetAt(Rand.RandomInt(0, posSet.Count));
        }

        private void DoAction(int stepPhase, Func<ActionResult> action)
        {
            // phase and the reset counters must be in place before action() runs, because the
            // visitor adds to them while accepting the result and AddLog reads them right after.
            phase = stepPhase;
            InitPhaseData();
            action().Accept(visitor);
            AddLog();
        }

        private void AddLog()
        {
            // Values follow LogHead's order. Life damage is tracked in the dictionary but has no
            // column. For an action with no board reset and two removed cells, boardreset prints 0
            // and removed prints 2. The step log prints as [a,b], with its entries joined by
            // commas.
            object[] os = { nextRound, phase, maxCombo,
                            damage[CellType.CELL_TYPE_RED], damage[CellType.CELL_TYPE_GREEN], damage[CellType.CELL_TYPE_BLUE], damage[CellType.CELL_TYPE_YELLOW], damage[CellType.CELL_TYPE_PURPLE],
                            heal,
                            removed,
                            boardRest ? "1" : "0",
                            playerHpLost,
                            styleJoin4,
                            styleJoin5,
                            styleCross,
                            string.Format("[{0}]", string.Join(",", steplog.ToArray()))
                        };
            // Every value goes through ToString, and the results are joined with ", " to match the
            // header's separators.
            lines.Add(string.Join(", ", os.Select(o => o.ToString()).ToArray()));
        }

        private void InitPhaseData()
        {
            maxCombo = 0;
            // A new dictionary is built for each action with all six keys seeded at zero, because
            // the visitor's += on a missing key would throw KeyNotFoundException.
            damage = new Dictionary<CellType, long>(CellTypeEqualityComparer.Instance);
            damage[CellType.CELL_TYPE_RED] = 0;
            damage[CellType.CELL_TYPE_GREEN] = 0;
            damage[CellType.CELL_TYPE_BLUE] = 0;
            damage[CellType.CELL_TYPE_YELLOW] = 0;
            damage[CellType.CELL_TYPE_PURPLE] = 0;
            damage[CellType.CELL_TYPE_LIFE] = 0;
            steplog.Clear();
            removed = 0;
            heal = 0;
            playerHpLost = 0;
            boardRest = false;
            styleJoin4 = 0;
            styleJoin5 = 0;
            styleCross = 0;
        }

        /// <summary>
        /// Returns null when the dungeon config is missing or produces no battles.
        /// </summary>
        private DataDungeon GenerateTestDungeon(int dungeonId)
        {
            ConfDungeon confDungeon = Config.Get<ConfDungeon>(dungeonId, true);
            if (confDungeon == null)
            {
                return null;
            }

            long body = 0;
            var battleAndDrops = confDungeon.GenerateBattleAndDropsLocalDebug(ref body);
            if (battleAndDrops == null)
                return null;

            return new DataDungeon {
                dungeonId = dungeonId,
                battleAndDrops = battleAndDrops
            };
        }

        /// <summary>
        /// Applies each step to the shared board and state through the base class and records it in
        /// the simulator's fields and step log. Handlers that need the board as it was read from it
        /// before calling base; handlers that need the updated state call base first.
        /// </summary>
        private class FigitSimulatorStepVisitor : SyncDataStepVisitor
        {
            private readonly FightSimulator simulator;

            public FigitSimulatorStepVisitor(FightSimulator simulator)
            {
                this.simulator = simulator;
            }

            #region visets

            public override void Visit(StepStartDungeon startDungeon)
            {
                base.Visit(startDungeon);
                simulator.steplog.Add(string.Format("startDungeon({0})", 
                    string.Join(",", startDungeon.player.cardList.Select(o => {
                        if (o == null)
                            return "null";
                        return string.Format("[id{0}({1},atk{2},hp{3},heal{4})]", o.id, o.Type, o.Atk, o.Hp, o.Heal);
                    }).ToArray())));
            }

            public override void Visit(StepHealPlayer healPlayer)
            {
                base.Visit(healPlayer);
                simulator.heal += healPlayer.heal;
                simulator.steplog.Add(string.Format("healPlayer({0})", healPlayer.heal));
            }

            public override void Visit(StepHurtPlayer hurtPlayer)
            {
                base.Visit(hurtPlayer);
                simulator.playerHpLost += hurtPlayer.hurt;
                simulator.steplog.Add(string.Format("hurtPlayer({0})", hurtPlayer.hurt));
            }

            public override void Visit(StepRemoveCells removeCells)
            {
                // maxCombo keeps the highest combo seen within the current action; InitPhaseData
                // resets it.
                if (removeCells.Combo > simulator.maxCombo)
                {
                    simulator.maxCombo = removeCells.Combo;
                }
                // Cell types are read from the board before base.Visit calls Board.RemoveCells, so
                // the counts come from the board as it was before removal.
                foreach (DataCellPos pos in removeCells)
                {
                    DataCell cell = Board.GetCell(pos);
                    // The increment needs the cell's type to be one of the twelve keys seeded in
                    // removeCountByTypeMap.
                    simulator.removeCountByTypeMap[cell.type]++;
                }
                simulator.removed += removeCells.RemovedCells.Count;
                simulator.steplog.Add(string.Format("removeCells({0})", removeCells.RemovedCells));
                base.Visit(removeCells);
            }

            public override void Visit(StepRemoveStyle style)
            {
                simulator.styleJoin4 += style.styleJoin4;
                simulator.styleJoin5 += style.styleJoin5;
                simulator.styleCross += style.styleCross;
                // Only non-zero counts appear, each with a leading comma: two four-joins and one
                // cross give "style(,j4=2,cross=1)".
                simulator.steplog.Add(string.Format("style({0}{1}{2})", 
                        style.styleJoin4 > 0 ? ",j4=" + style.styleJoin4 : string.Empty, 
                        style.styleJoin5 > 0 ? ",j5+=" + style.styleJoin5 : string.Empty, 
                        style.styleCross > 0 ? ",cross=" + style.styleCross : string.Empty
                    ));
                base.Visit(style);
            }

            public override void Visit(StepRemoveSpecialCells removeCells)
            {
                foreach (var styleGroup in removeCells)
                {
                    // Starting from an empty set and taking the union leaves just this group's
                    // cells, which are logged together with the trigger cell's state and position.
                    DataCellPosSet posset = new DataCellPosSet();
                    foreach (DataCellPos pos in styleGroup.cells)
                    {
                        DataCell cell = Board.GetCell(pos);
                        simulator.removeCountByTypeMap[cell.type]++;
                    }
                    simulator.removed += styleGroup.cells.Count;
                    posset = posset.Union(styleGroup.cells);
                    simulator.steplog.Add(string.Format("specialRemoveCells({0}_{1},{2})", styleGroup.trigger.state, styleGroup.trigger.Pos, posset));
                }
                base.Visit(removeCells);
            }

            public override void Visit(StepSkillRemoveCells removeCells)
            {
                foreach (DataCellPos pos in removeCells.cells)
                {
                    DataCell cell = Board.GetCell(pos);
                    simulator.removeCountByTypeMap[cell.type]++;
                }
                simulator.removed += removeCells.cells.Count;
                simulator.steplog.Add(string.Format("skillRemoveCells({0})", removeCells.cells));
                base.Visit(removeCells);
            }

            public override void Visit(StepResetBoard resetBoard)
            {
                simulator.boardRest = true;
                simulator.steplog.Add(string.Format("resetBoard()"));
                base.Visit(resetBoard);
            }

            public override void Visit(StepCardAttack cardAttack)
            {
                simulator.steplog.Add(string.Format("cardAttack({0},{1})", cardAttack.cardIndex, cardAttack.damage));
                base.Visit(cardAttack);
            }

            public override void Visit(StepHurtMonster hurtMonter)
            {
                // damage holds this action's amount and totalDamage the whole run's; both are
                // keyed by damage type and need that key to be present.
                simulator.damage[hurtMonter.damageType] += hurtMonter.damage;
                simulator.totalDamage[hurtMonter.damageType] += hurtMonter.damage;
                simulator.steplog.Add(string.Format("hurtMonter({0},{1})", hurtMonter.damageType, hurtMonter.damage));
                base.Visit(hurtMonter);
            }

            public override void Visit(StepStartRound stepStartRound)
            {
                // base.Visit runs first because it increments State.round, which is then copied
                // into nextRound for AutoRun's round limit.
                base.Visit(stepStartRound);
                simulator.nextRound = State.round;
                simulator.steplog.Add(string.Format("startRound({0})", State.round));
            }

            public override void Visit(StepDungeonWin win)
            {
                base.Visit(win);
                // Setting finish ends AutoRun's loop, or triggers its early exit when a skill
                // ended the fight.
                simulator.finish = true;
                simulator.win = true;
                simulator.steplog.Add(string.Format("win()"));
            }

            public override void Visit(StepDungeonLose lose)
            {
                base.Visit(lose);
                simulator.finish = true;
                simulator.win = false;
                simulator.steplog.Add(string.Format("lose()"));
            }

            #endregion
        }

        private FigitSimulatorStepVisitor visitor;
        /// <summary>
        /// Replaced by InitPhaseData before every action, so it holds only that action's damage.
        /// </summary>
        private Dictionary<CellType, long> damage = new Dictionary<CellType, long>(CellTypeEqualityComparer.Instance);
        private int maxCombo;
        private readonly List<string> lines = new List<string>();
        private int phase;
        private int nextRound;
        private long heal;
        private readonly List<string> steplog = new List<string>();
        private int removed;
        private int styleJoin4;
        private int styleJoin5;
        private int styleCross;
        private bool boardRest;
        /// <summary>
        /// Run-wide removal counts by cell type, reported by WriteInfo; no method here resets them.
        /// </summary>
        private readonly Dictionary<CellType, int> removeCountByTypeMap = new Dictionary<CellType, int>(CellTypeEqualityComparer.Instance) { { CellType.CELL_TYPE_RED, 0 }, { CellType.CELL_TYPE_GREEN, 0 },
                                    { CellType.CELL_TYPE_BLUE, 0 }, { CellType.CELL_TYPE_YELLOW, 0 },{ CellType.CELL_TYPE_PURPLE, 0 }, { CellType.CELL_TYPE_LIFE, 0 }, 
                                    { CellType.CELL_TYPE_IRON, 0 }, { CellType.CELL_TYPE_ADOBE, 0 }, { CellType.CELL_TYPE_MACTH_ANY_ATTACK, 0 }, 
                                    { CellType.CELL_TYPE_GOLD, 0 }, { CellType.CELL_TYPE_DROP_BOTTOM, 0 }, { CellType.CELL_TYPE_BOMB_ANY, 0 }            
        };
        private long playerHpLost;
        /// <summary>
        /// Run-wide damage by type, reported by WriteInfo; only these six keys exist.
        /// </summary>
        private readonly Dictionary<CellType, long> totalDamage = new Dictionary<CellType, long>(CellTypeEqualityComparer.Instance) { { CellType.CELL_TYPE_RED, 0 }, { CellType.CELL_TYPE_GREEN, 0 },
                                    { CellType.CELL_TYPE_BLUE, 0 }, { CellType.CELL_TYPE_YELLOW, 0 },{ CellType.CELL_TYPE_PURPLE, 0 }, { CellType.CELL_TYPE_LIFE, 0 },
        };
        private bool finish;
        private bool win;
    }
}
