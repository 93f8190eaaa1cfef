/*
 * Runs one board fight by driving a set of managers that share the global local-fight record in
 * GameData. Start or StartByRestore opens a fight and sets isInFight. Each player action then logs
 * itself, runs the managers in a fixed order, re-evaluates rounds and battles, and records a
 * checksum and state. Exit resets the managers and clears the flag. Every action runs inside a
 * BeginCollectResult/EndCollectResult pair, and the coordinator's steps reach the returned
 * ActionResult only through AddActionStep while that pair is open. The query methods forward to
 * the managers.
 */
namespace Dravonix
{
    public class FightServer : Bean<FightServer>
    {
        /// <summary>
        /// The coordinator receives eight of the managers. Every FightGameMan, the AI included, is
        /// then given the same shared set through SetEnv, so all of them see one another's state.
        /// </summary>
        public FightServer()
        {
            dungeonMan = new FightDungeonMan();
            monsterMan = new FightMonsterMan();
            boardMan = new FightBoardMan();
            playerMan = new FightPlayerMan();
            skillMan = new FightSkillMan();
            buffMan = new FightBuffMan();
            debuffMan = new FightDebuffMan();
            starMan = new FightStarMan();
            randomMan = new FightRandomMan();

            log = new FightLogger();

            ai = new FightSimulationAI();

            coord = new FightCoordinator(dungeonMan, boardMan, playerMan,
                skillMan, buffMan, debuffMan, monsterMan, starMan);

            coord.OnAddActionStep += AddActionStep;

            SetEnv(dungeonMan);
            SetEnv(monsterMan);
            SetEnv(boardMan);
            SetEnv(playerMan);
            SetEnv(skillMan);
            SetEnv(buffMan);
            SetEnv(debuffMan);
            SetEnv(starMan);
            SetEnv(ai);
        }

        public void InitDebugListener(IFightDebugListener income)
        {
            debugListener = income;
        }

        /// <summary>
        /// Returns null outside a fight; otherwise the replay is built from the shared local-fight
        /// record.
        /// </summary>
        public DataFightReplay SaveReplay()
        {
            if (!IsInFight())
            {
                return null;
            }
            return Bean<GameData>.Instance.localfight.SaveReplay();
        }

        public DataFightStatistics GetStatistics()
        {
            if (!IsInFight())
            {
                return null;
            }

            return Bean<GameData>.Instance.localfight.statistics;
        }

        public DataFightStateCheckSum GetCheckSum()
        {
            if (!IsInFight())
            {
                return null;
            }
            return Bean<GameData>.Instance.localfight.log.checksums[Bean<GameData>.Instance.localfight.log.checksums.Count - 1];
        }

        /*****************************************
         * 
         * 副本流程相关AP　
         *
         *****************************************/

        public ActionResult Start(DataDungeon dungeon, DataFightTeam team, bool restart, DataLocalFight.Type type)
        {
            // Start and StartByRestore both require that no fight is open, and Exit is the only
            // method that clears the flag again.
            Global.Assert(!isInFight);
            isInFight = true;
            Bean<GameData>.Instance.localfight.ClearAllButFriend();
            // The type is set on the shared record before collection starts, so IsInReplay and the
            // related queries already report the new type during the start sequence.
            Bean<GameData>.Instance.localfight.type = type;
            // Collection opens before any manager runs, so the steps produced while the dungeon
            // starts land in the returned result.
            BeginCollectResult();

            randomMan.Start(dungeon.seed);
            dungeonMan.Start(dungeon);
            playerMan.Start(team, dungeon);
            // This must follow dungeonMan.Start, because the board ids are read from the dungeon
            // that call just loaded.
            boardMan.Start(dungeonMan.dungeon.BoardId, dungeonMan.dungeon.ResetBoardIds);
            starMan.Start();

            ai.Start();
            
            log.Start();
            debugListener.OnFightBegin(dungeon.fightId);
            coord.StartDungeon(dungeon, restart);
            // Both board flags are false and CheckFightStatus is not allowed to advance the round,
            // so starting never counts as a player move. Start also records an initial checksum
            // and state, which StartByRestore does not.
            boardMan.CheckBoard(false, false);
            CheckFightStatus(false);
            LogCheckSum();

            return EndCollectResult();
        }

        public ActionResult StartByRestore(DataLocalFight localfight)
        {
            Global.Assert(!isInFight);
            isInFight = true;
            // 直接本地搜索的情况，本地战斗对象是全局唯一的，不能清空
            if (localfight != Bean<GameData>.Instance.localfight)
            {
                Bean<GameData>.Instance.localfight.ClearAllButFriend();
            }
            Bean<GameData>.Instance.localfight.type = localfight.type;
            BeginCollectResult();


            // Each manager is rebuilt from the saved snapshot instead of being seeded and started.
            // The AI is not restarted, and no opening board check or checksum is taken; only
            // CheckFightStatus runs, without advancing the round.
            randomMan.Restore(localfight.randstate);
            dungeonMan.Restore(localfight.state, localfight.dungeon);
            playerMan.Restore(localfight.player);
            boardMan.Restore(localfight.board);
            starMan.Restore(localfight.statistics);
            log.Restore(localfight.log);

            debugListener.OnFightRestore(localfight.dungeon.fightId);
            coord.RestoreDungeon(localfight.dungeon);
            CheckFightStatus(false);

            return EndCollectResult();
        }

        public void Exit()
        {
            // The flag is cleared first, so the query methods report no fight while the managers
            // reset. The shared local-fight record is not cleared here; the next Start clears it.
            isInFight = false;
            coord.Reset();
            dungeonMan.Reset();
            boardMan.Reset();
            playerMan.Reset();
            skillMan.Reset();
            buffMan.Reset();
            debuffMan.Reset();
            monsterMan.Reset();
            starMan.Reset();
            ai.Reset();

            debugListener.OnFightSystemExit();
        }


        /*****************************************
         * 
         * 战斗相关AP
         *
         *****************************************/

        // 交换两个棋子
        public ActionResult MoveCell(DataCellPos pos0, DataCellPos pos1)
        {
            Global.Assert(isInFight);
            // Each action is logged before collection opens and before any manager changes state.
            log.LogMoveCell(pos0, pos1);
            BeginCollectResult();

            boardMan.UserSwapCell(pos0, pos1);
            boardMan.CheckSwapBombAnyCell(pos0, pos1);
            // MoveCell is the only caller that passes true to CheckBoard's first flag and to
            // CheckFightStatus, so only a player swap can advance to the next round.
            boardMan.CheckBoard(true, false);
            CheckFightStatus(true);

            LogCheckSum();
            return EndCollectResult();
        }

        // 使用一个技能卡
        public ActionResult CastSkill(int cardIndex, DataCellPos cellPos)
        {
            Global.Assert(isInFight);
            log.LogCastSkill(cardIndex, cellPos);
            BeginCollectResult();

            // The skill is applied first and its board effect at the cell afterwards; the board is
            // then resolved without advancing the round.
            skillMan.CastSkill(cardIndex, cellPos);
            boardMan.CastSkillOnPos(cellPos);
            boardMan.CheckBoard(false, false);
            CheckFightStatus(false);

            LogCheckSum();
            return EndCollectResult();
        }

        // 请求复活
        public ActionResult Revive()
        {
            Global.Assert(isInFight);
            log.LogRevive();
            BeginCollectResult();

            // Revive and monster selection skip the board and status checks, but they still log a
            // checksum and state.
            playerMan.Revive();

            LogCheckSum();
            return EndCollectResult();
        }

        // 选中某怪物
        public ActionResult SelectedMonster(int monsterIndex)
        {
            Global.Assert(isInFight);
            log.LogSelectTarget(monsterIndex);
            BeginCollectResult();

            monsterMan.ChangeSelectedMonster(monsterIndex);

            LogCheckSum();
            return EndCollectResult();
        }

        // 引爆所有炸弹
        public ActionResult TutorialExplodeBombs()
        {
            Global.Assert(isInFight);
            log.LogExplodeBombs();
            BeginCollectResult();

            // This differs from the other board checks only in the second flag, which no other
            // call sets to true.
            boardMan.CheckBoard(false, true);
            CheckFightStatus(false);

            LogCheckSum();
            return EndCollectResult();
        }

        public ActionResult TutorialKillMonsters()
        {
            Global.Assert(isInFight);
            log.LogKillMonsters();
            BeginCollectResult();

            monsterMan.KillAllMonsters();
            CheckFightStatus(false);

            LogCheckSum();
            return EndCollectResult();
        }

        public bool IsInFight()
        {
            return isInFight;
        }

        public bool IsInReplay()
        {
            return isInFight && Bean<GameData>.Instance.localfight.type == DataLocalFight.Type.Replay;
        }

        public bool IsInNormalFight()
        {
            return isInFight && Bean<GameData>.Instance.localfight.type == DataLocalFight.Type.Normal;
        }

        public bool IsInManualFight()
        {
            // Returns true for any fight type other than Replay, so Normal and every other
            // non-replay type count as manual.
            return isInFight && Bean<GameData>.Instance.localfight.type != DataLocalFight.Type.Replay;
        }

        public bool IsWin()
        {
            return isInFight && Bean<GameData>.Instance.localfight.state.IsWin();
        }

        public Result CanCastSkill(int cardIndex)
        {
            return skillMan.CanCastSkill(cardIndex);
        }

        public Result CanCastSkill(int cardIndex, DataCellPos pos)
        {
            return skillMan.CanCastSkill(cardIndex, pos);
        }

        public DataCellPosSet GetSkillPosSet(int cardIndex)
        {
            return skillMan.GetSkillPosSet(cardIndex);
        }

        public bool IsSkillDisabled()
        {
            return skillMan.IsSkillDiabled();
        }

        public bool IsSkillCdStopped()
        {
            return skillMan.IsSkillCdStopped();
        }

        public bool CanSelectedMonster(int targetPos)
        {
            if (!isInFight)
            {
                return false;
            }
            if (dungeonMan.IsFinishedOrKilled())
            {
                return false;
            }
            // A non-negative value names a monster slot, which must exist in the current battle
            // and be alive. Among negative values only -1 is accepted. For example, -1 gives true,
            // -2 gives false, and 3 gives true only when a battle is active and its monster at 3
            // is alive.
            if (targetPos >= 0)
            {
                if (dungeonMan.state.battle != null)
                {
                    DataMonster monster = dungeonMan.state.battle.GetMonster(targetPos);
                    return monster != null && monster.IsAlive;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return targetPos == -1;
            }
        }

        public bool CanRevive()
        {
            return dungeonMan.CanRevive();
        }

        public bool CanTutorialExplodeBombs()
        {
            return !dungeonMan.IsFinishedOrKilled();
        }

        public bool CanTutorialKillMonsters()
        {
            return !dungeonMan.IsFinishedOrKilled();
        }

        public bool CanRestart()
        {
            return dungeonMan.dungeon.ConfDungeon.enable_restart;
        }

        public DataCellPosPair FindBestMove()
        {
            return ai.FindBestMove();
        }

        public bool CanMoveCell(DataCellPos pos1, DataCellPos pos2)
        {
            if (dungeonMan.IsFinishedOrKilled())
            {
                return false;
            }
            return CheckSwapable(pos1, pos2) == BoardSwapState.Swapable;
        }

        public BoardSwapState CheckSwapable(DataCellPos pos1, DataCellPos pos2)
        {
            return boardMan.board.CheckSwapable(pos1, pos2);
        }

        public DataCell GetCell(DataCellPos pos)
        {
            return boardMan.board.GetCell(pos);
        }

        public DataFightPlayer GetFightPlayer()
        {
            return playerMan.player;
        }

        public int GetDungeonId()
        {
            // Falls back to 0 when no dungeon is loaded, whereas GetDungeon returns null in that
            // case.
            return dungeonMan.dungeon != null ? dungeonMan.dungeon.dungeonId : 0;
        }

        public DataDungeon GetDungeon()
        {
            return dungeonMan.dungeon;
        }

        public DataDungeonState GetDungeonState()
        {
            return dungeonMan.state;
        }

        public DataMonster GetSelectedMonster()
        {
            return monsterMan.GetSelectedMonster();
        }

        /// <summary>
        /// 怪物攻击力总和,不包括balance_index和monster_buff部分，
        /// 由于技能会改变随机治疗等计算方式，所以在此实现计算
        /// 由于怪物会有异常转怪物的情况所以需要参数传递怪物
        /// </summary>
        public long CalcMonsterAttack(DataMonster monster)
        {
            return monsterMan.CalcMonsterAttack(monster);
        }

        /// <summary>
        /// 怪物防御
        /// </summary>
        public long CalcMonsterDef(DataMonster monster)
        {
            return monsterMan.CalcMonsterDef(monster);
        }

        public DungeonStatus GetDungeonStatus()
        {
            return starMan.GetStars(dungeonMan.dungeon.ConfDungeon);
        }

        public string GetStarTip(int star)
        {
            return starMan.GetStarTip(dungeonMan.dungeon.ConfDungeon, star);
        }

        /*****************************************
         * 
         * 私有函数　
         *
         *****************************************/

        private void SetEnv(FightGameMan man)
        {
            // Every manager receives the same references, so SetEnv relies on the constructor
            // having built all of them first.
            man.SetEnv(this, randomMan, coord, boardMan, dungeonMan,
                        playerMan, monsterMan, buffMan, debuffMan, starMan);
        }

        private void LogCheckSum()
        {
            // The step index is read before the checksum and state are logged. With five recorded
            // actions it is 4, the position of the last action.
            int stepIndex = Bean<GameData>.Instance.localfight.log.actions.Count - 1;
            log.LogCheckSum(FightDebugUtils.GetCheckSum());
            log.LogState(Bean<GameData>.Instance.localfight);
            // The listener is told last, once the checksum and state have been passed to the
            // logger.
            debugListener.OnStepStateUpdate(stepIndex, Bean<GameData>.Instance.localfight);
        }

        private void CheckFightStatus(bool nextRound)
        {
            // 普通技能在第三回合开始起才会生效
            if (starMan.Round() >= 2)
            {
                // Order matters here: the player's attack resolves first, the battle transition is
                // tried next, and the game-over test always runs last, after any round change.
                playerMan.AttackIfAliveAndStoreFull();
            }
            // When TryNextBattle returns true, the round is not advanced even after a move.
            // NextRound runs only when it returns false and nextRound is true.
            if (!dungeonMan.TryNextBattle() && nextRound)
            {
                dungeonMan.NextRound();
            }
            playerMan.TestPlayerOver();
        }

        private void AddActionStep(IStep step)
        {
            // A step raised outside an open Begin/End pair is logged as an error and dropped
            // rather than thrown, so the caller is not interrupted.
            if (currentResult == null)
            {
                LogMan.Error("You sould call fight APIs in BeginCollectResult/EndCollectResult pair");
                return;
            }
            currentResult.Add(step);
        }

        private void BeginCollectResult()
        {
            // A nested call replaces the open result without saving it. The steps gathered before
            // it are lost, the inner EndCollectResult returns the new result, and the outer one
            // then returns null.
            if (currentResult != null)
            {
                // 错误不致命
                LogMan.Error("Nested BeginCollectResult detected. This will cause wrong results.");
            }
            currentResult = new ActionResult();
        }

        private ActionResult EndCollectResult()
        {
            // Clearing the field closes the collection window, so AddActionStep rejects any
            // coordinator step after this point.
            ActionResult tmp = currentResult;
            currentResult = null;
            return tmp;
        }

        // 数据成员
        private readonly FightDungeonMan dungeonMan;
        private readonly FightBoardMan boardMan;
        private readonly FightPlayerMan playerMan;
        private readonly FightSkillMan skillMan;
        private readonly FightBuffMan buffMan;
        private readonly FightDebuffMan debuffMan;
        private readonly FightMonsterMan monsterMan;
        private readonly FightStarMan starMan;
        private readonly FightRandomMan randomMan;

        private bool isInFight;

        private readonly FightCoordinator coord;
        private readonly FightLogger log;
        private readonly FightSimulationAI ai;

        /// <summary>
        /// Starts as an empty listener, so the listener calls in Start, Exit and LogCheckSum have
        /// an object to call even if InitDebugListener is never used.
        /// </summary>
        private IFightDebugListener debugListener = new FightDebugEmptyListener();

        /// <summary>
        /// Non-null only between BeginCollectResult and EndCollectResult.
        /// </summary>
        private ActionResult currentResult;
    }
}
