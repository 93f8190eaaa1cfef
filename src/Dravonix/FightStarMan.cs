/*
 * Keeps the fight's statistics record (rounds, cells removed by type and state, damage dealt,
 * revives and money) and turns it into star results and tips for a dungeon. Start and Restore are
 * the only methods here that assign statistics, so one of them must run first. Both also publish
 * the same object to the GameData instance's local fight, so every later update is visible there.
 * Cell removal is grouped into steps: BeginCellRemoveStep opens a step, and RemoveCell counts each
 * position at most once within it.
 */
using System;

namespace Dravonix
{
        public class FightStarMan : FightGameMan
        {
                public DataFightStatistics statistics;
                /// <summary>
                /// Positions already counted since the last BeginCellRemoveStep; RemoveCell skips
                /// them.
                /// </summary>
                private DataCellPosSet removedCell;

                public FightStarMan()
                {
                }

                /// <summary>
                /// Raised from GetCellMoney once for each cell that yields a positive amount.
                /// </summary>
                public event Action<DataCellPos, int> OnGotMoney;

                public void Start()
                {
                        statistics = new DataFightStatistics();
                        Bean<GameData>.Instance.localfight.statistics = this.statistics;
                }

                public void Restore(DataFightStatistics income)
                {
                        statistics = income;
                        Bean<GameData>.Instance.localfight.statistics = this.statistics;
                }

                public void IncreaseRound()
                {
                        statistics.rounds += 1;
                }

                public int Round()
                {
                        return statistics.rounds;
                }

                public void BeginCellRemoveStep()
                {
                        // Resets to the default set value, so counting in the new step starts
                        // fresh.
                        removedCell = default(DataCellPosSet);
                }

                /// <summary>
                /// Counts only positions not yet seen in this step, then merges pos into
                /// removedCell. Example: RemoveCell({A,B}) then RemoveCell({B,C}) counts A, B and C
                /// once each. A cook-type cell is counted both in cookRemoved and in the type and
                /// state tally.
                /// </summary>
                public void RemoveCell(DataCellPosSet pos)
                {
                        foreach (var position in pos.Except(removedCell))
                        {
                                var cell = BoardMan.board.GetCell(position);
                                if (cell.IsCookType())
                                        statistics.cookRemoved++;
                                statistics.AddRemoveCells(cell.type, cell.state);
                        }

                        removedCell = removedCell.Union(pos);
                }

                public DungeonStatus GetStars(ConfDungeon dungeon)
                {
                        return statistics.GetStars(dungeon);
                }

                /// <summary>
                /// Star 0 gives the plain pass tip. Star n above 0 reads the requirement id at
                /// index n-1 of the dungeon's star list. An id of 0, a missing requirement or a
                /// negative star gives null.
                /// </summary>
                public string GetStarTip(ConfDungeon dungeon, int star)
                {
                        if (star == 0)
                        {
                                return Locale.L("fight.win.pass");
                        }
                        if (star > 0)
                        {
                                var id = dungeon.stars.GetItemEx(star - 1);
                                if (id != 0)
                                {
                                        var req = Config.Get<ConfDungeonStarRequirement>(id, true);
                                        if (req != null)
                                        {
                                                return req.FormatTip(statistics);
                                        }
                                }
                        }
                        return null;
                }

                /// <summary>
                /// Lists the round count and then each removed-cell tally entry, one per line.
                /// </summary>
                public override string ToString()
                {
                        var s = "Fight Statistics:\n"
                            + "    Rounds: " + statistics.rounds + ".\n"
                            + "    Remove Cells:\n";

                        foreach (var p in statistics.GetRemoveCellTypes())
                                s += "      " + p.Key + ": " + p.Value + "\n";

                        return s;
                }

                public void OnMonsterHurted(long dmg)
                {
                        this.statistics.totalDamage += dmg;
                }

                public void OnRevive()
                {
                        this.statistics.reviveCount += 1;
                }

                #region Money

                /// <summary>
                /// Money is computed per cell from the current dungeon config. Cells worth 0 or
                /// less add nothing and raise no event.
                /// </summary>
                public void GetCellMoney(DataCellPosSet cells, DataBoard board)
                {
                        foreach (var pos in cells)
                        {
                                var cell = board.GetCell(pos);
                                var money = cell.CalcMoney(this.DungeonMan.GetDungeonConf());
                                if (money > 0)
                                {
                                        this.StarMan.AddMoney(money);
                                        NotifyGotMoney(pos, money);
                                }
                        }
                }

                public void AddMoney(int addedMoney)
                {
                        this.statistics.money += addedMoney;
                }

                private void NotifyGotMoney(DataCellPos pos, int money)
                {
                        if (OnGotMoney != null)
                        {
                                OnGotMoney(pos, money);
                        }
                }
                #endregion
        }
}
