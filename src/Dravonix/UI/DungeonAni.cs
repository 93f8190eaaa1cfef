/*
 * Turns dungeon-level fight steps (start, restore, battle start, win, loss, round start, cooldown,
 * revive) into coroutines that drive one shared GUIFight, its scene manager, the tutorial manager
 * and the result panels. Start and restore both fill the GUIFight with the dungeon, state, HP,
 * board, attack store and status, and then run LoadDungeon. LoadDungeon's callback clears the
 * monster HUDs and fills the card list. Board post-processing comes after that, once the loading
 * mask is gone or the board has been shown. WaitUnlock and WaitUnlockAll pass the lock system's
 * coroutines straight to callers so they can wait on pending animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix.Unity;

namespace Dravonix.UI
{
    public class DungeonAni
    {
        /// <summary>
        /// Shared fight GUI that every method here reads and writes. It is the same object passed
        /// to the FightGuiAni helpers.
        /// </summary>
        private readonly GUIFight gui;
        /// <summary>
        /// Only WaitUnlock and WaitUnlockAll read this field.
        /// </summary>
        private readonly AnimationLockSystem lockSystemAni;

        public DungeonAni(GUIFight gui, AnimationLockSystem lockSystemAni)
        {
            this.gui = gui;
            this.lockSystemAni = lockSystemAni;
        }

        /// <summary>
        /// Copies the board config's drop lock into the GUI, then shows the lock icon if either the
        /// board or a buff disables drops. It visits every cell to fire its tutorial, and calls
        /// ShowMoney for each cell whose type or state is gold, so three gold cells give three
        /// calls.
        /// </summary>
        private void PostProcessNewBoard(DataBoard board)
        {
            gui.uiBoard.BoardDisableDrop = board.Conf.disable_drop;
            gui.uiFightPanel.ShowDropLock(gui.uiBoard.BoardDisableDrop || gui.uiBoard.BuffDisableDrop);

            foreach (DataCellPos pos in board)
            {
                DataCell cell = board.GetCell(pos);
                FightTutorial.TriggerCellTutorial(cell);

                if (cell.type == CellType.CELL_TYPE_GOLD || cell.state == CellState.CELL_STATE_GOLD)
                {
                    gui.uiStatus.ShowMoney();
                }
            }
        }

        /// <summary>
        /// A fresh start sets HP to hpMax, where restore uses the current hp. The status begins
        /// with no drops and zero round, money, damage and cook counters.
        /// </summary>
        public IEnumerator StartDungeonAni(StepStartDungeon start)
        {
            gui.Dungeon = start.dungeon;
            gui.State = start.state;

            gui.uiPlayerHpBar.SetMaxHp(start.player.hpMax);
            gui.uiPlayerHpBar.SetHp(start.player.hpMax);

            gui.uiBoard.InitBoard(start.board);

            gui.uiAttackStore.Init(start.player, gui.uiCardList);

            gui.uiStatus.SetStatusData(start.dungeon.ConfDungeon, null, 0, 0, 0, 0);
            gui.DisableLeaderSkill = start.dungeon.ConfDungeon.disable_leader_skill;
            gui.BattleCount = start.dungeon.BattleCount;
            // The card list is filled in LoadDungeon's callback, so this wait must finish before
            // RestoreDungeonAnim or the board and card reveal below.
            yield return LoadDungeon(start.dungeon, start.player);
            // A restart skips the entry film and scene intro. It hides the mask with an animation,
            // sets up the board, then shows the begin tip.
            if (start.restart)
            {
                gui.uiCardList.RestoreDungeonAnim();

                yield return gui.HideLoadingMaskAni();

                PostProcessNewBoard(start.board);

                yield return ShowBeginTip(start.dungeon.ConfDungeon);
            }
            else
            {
                // The mask is hidden at once here, because the intro animations that follow cover
                // the transition.
                gui.HideLoadingMask();

                gui.StartDungeonAni();

                // When a before-dungeon face-to-face film is configured, nothing more happens
                // here. The scene intro and the board and card reveal are then run by
                // TriggerFaceToFaceAnim after the film, from StartFirstBattleAni.
                bool hasEnterDungeonFilm = Bean<DungeonMan>.Instance.GetFightFaceToFaceAnim(FightFaceToFaceTrigger.FIGHT_FACETOFACE_TRIGGER_BEFORE_DUNGEON, start.dungeon.dungeonId) != null;
                if (!hasEnterDungeonFilm)
                {
                    yield return gui.dungeonSceneMan.StartDungeonAnim();

                    yield return FightGuiAni.AfterStartDungeonAni(gui);

                    // The board and card reveal and the begin tip run side by side. The board is
                    // post-processed only after both have finished.
                    yield return Co.Parallel(FightGuiAni.ShowBoardAndCards(gui), ShowBeginTip(start.dungeon.ConfDungeon));

                    PostProcessNewBoard(start.board);
                }
            }
        }

        /// <summary>
        /// A begin_tip_id of 0 means no tip, and the coroutine ends without yielding.
        /// </summary>
        private IEnumerator ShowBeginTip(ConfDungeon conf)
        {
            if (conf.begin_tip_id != 0)
            {
                yield return gui.beginTip.Show(conf.BeginTips);
            }
        }

        /// <summary>
        /// Resumes a dungeon already in progress. It uses the player's current hp and buffs,
        /// rebuilds the status from the saved statistics and the drops collected so far, then
        /// restores the scene battle and the monster HUDs, including any selected monster.
        /// </summary>
        public IEnumerator RestoreDungeonAni(StepRestoreDungeon restore)
        {
            gui.Dungeon = restore.dungeon;
            gui.State = restore.state;

            gui.uiPlayerHpBar.SetMaxHp(restore.player.hpMax);
            gui.uiPlayerHpBar.SetHp(restore.player.hp);

            gui.uiBoard.InitBoard(restore.board);

            gui.uiBuffList.SyncBuffList(restore.player.buffList);

            gui.uiAttackStore.Init(restore.player, gui.uiCardList);

            gui.DisableLeaderSkill = restore.dungeon.ConfDungeon.disable_leader_skill;
            gui.BattleCount = restore.dungeon.BattleCount;

            gui.uiStatus.SetStatusData(restore.dungeon.ConfDungeon,
                                       GetDrops(restore.dungeon, restore.state),
                                       restore.state.round,
                                       restore.statistics.money,
                                       restore.statistics.totalDamage,
                                       restore.statistics.cookRemoved);

            yield return LoadDungeon(restore.dungeon, restore.player);

            gui.uiCardList.RestoreDungeonAnim();

            yield return gui.HideLoadingMaskAni();

            // Runs after the mask is hidden, so the restored battle is placed into the loaded
            // scene.
            gui.dungeonSceneMan.currentScene.RestoreBattle(restore.dungeon.dungeonId, restore.state.battle);

            gui.uiMonsterHudList.InitMonsterList(restore.state.battle.monsterList);
            if (!restore.state.battle.NoSelectedMonster())
            {
                gui.uiMonsterHudList.ShowSelection(restore.state.battle.selectedMonsterIndex);
            }

            PostProcessNewBoard(restore.board);

            FightTutorial.TriggerSkillTutorial();
        }

        /// <summary>
        /// Lazy iterator: its body runs only when the sequence is enumerated. It first yields the
        /// drops of finished battles (indexes below battleIndex), then the current battle's drop if
        /// that drop's monster is missing or dead.
        /// </summary>
        private static IEnumerable<DataDungeon.Drop> GetDrops(DataDungeon dungeon, DataDungeonState state)
        {
            for (int i = 0; i < state.battleIndex; ++i)
            {
                DataDungeon.BattleAndDrop finishedBattle = dungeon.battleAndDrops[i];
                if (finishedBattle.drop == null) continue;
                // A drop counts if it has a card (cardId > 0), or an item with both id and count
                // above zero. For example, cardId 0, itemId 5 and itemCount 0 is skipped.
                if (finishedBattle.drop.cardId <= 0 && (finishedBattle.drop.itemId <= 0 || finishedBattle.drop.itemCount <= 0)) continue;
                yield return finishedBattle.drop;
            }

            DataBattle battle = state.battle;
            DataDungeon.BattleAndDrop battleDrop = dungeon.battleAndDrops[battle.index];
            if (battle != null && battleDrop.drop != null)
            {
                // The drop's monsterIndex selects which monster of the current battle carries it.
                // The drop is counted as collected only once that monster is gone.
                DataMonster dropMonster = battle.monsterList[battleDrop.drop.monsterIndex];
                if (dropMonster == null || dropMonster.IsDead)
                {
                    yield return battleDrop.drop;
                }
            }
        }

        /// <summary>
        /// The scene manager is initialised with the GUI and container before each load. The load
        /// callback clears the monster HUDs, fills the card list from the player's cards and
        /// initialises the card status panel.
        /// </summary>
        private IEnumerator LoadDungeon(DataDungeon dungeon, DataFightPlayer player)
        {
            gui.dungeonSceneMan.Init(gui, gui.uiDungeonContainer);

            yield return gui.dungeonSceneMan.LoadDungeon(dungeon, gui.uiDungeonContainer.gameObject, () =>
            {
                gui.uiMonsterHudList.ClearMonsterList();
                gui.uiCardList.InitWithCardList(player.cardList);
                gui.uiCardStatusPanel.InitData(gui);
            });
        }

        public IEnumerator StartBattleAni(StepBattleStart newbattle)
        {
            // The scene has no DataBattle until a battle has been moved to, so a null here marks
            // the dungeon's first battle.
            bool firstBattle = gui.dungeonSceneMan.currentScene.DataBattle == null;

            if (!firstBattle)
            {
                // The battle-end conversation for the battle being left is queried before
                // MoveToNextBattle runs.
                yield return Bean<TutorialMan>.Instance.TriggerDungeonConversation(ConfFightConversation.FightConversationTrigger.FIGHT_CONVERSATION_TRIGGER_BATTLE_END, newbattle.dungeonId, gui.dungeonSceneMan.currentScene.GetCurrentBattleId());
            }
            yield return gui.dungeonSceneMan.currentScene.MoveToNextBattle(newbattle.dungeonId, newbattle.battle);

            int newBattleId = Bean<FightMan>.Instance.GetBattleId(newbattle.battle);

            if (firstBattle)
            {
                // The dungeon-entry sequence plays after the scene has moved to the first battle
                // and before the monster HUDs are filled.
                yield return StartFirstBattleAni(newbattle.dungeonId, newBattleId, newbattle.player);
            }

            // 刷新怪物数据到MonsterList
            gui.uiMonsterHudList.InitMonsterList(newbattle.battle.monsterList);

            // 进入下一个battle时的表现
            yield return Bean<TutorialMan>.Instance.TriggerDungeonConversation(ConfFightConversation.FightConversationTrigger.FIGHT_CONVERSATION_TRIGGER_BATTLE_START, newbattle.dungeonId, newBattleId);
            // Not yielded: the enter-battle tutorial is only triggered, and the step ends here.
            Bean<TutorialMan>.Instance.Trigger(TutorialTrigger.TUTORIAL_TRIGGER_ENTER_BATTLE, newBattleId);
        }

        /// <summary>
        /// Plays in a fixed order: the before-dungeon film, then the dungeon-start conversation,
        /// then the enter-dungeon tutorial. Each step waits for the previous one.
        /// </summary>
        public IEnumerator StartFirstBattleAni(int dungeonId, int battleId, DataFightPlayer player)
        {
            // 进关卡时的表现
            yield return TriggerFaceToFaceAnim(FightFaceToFaceTrigger.FIGHT_FACETOFACE_TRIGGER_BEFORE_DUNGEON, dungeonId, player.cardList);

            yield return Bean<TutorialMan>.Instance.TriggerDungeonConversation(ConfFightConversation.FightConversationTrigger.FIGHT_CONVERSATION_TRIGGER_DUNGEON_START, dungeonId, battleId);

            yield return Bean<TutorialMan>.Instance.TriggerEnterDungeon(dungeonId);
        }

        /// <summary>
        /// Dungeon id, stars and player come from FightServer, not from the step. The battle-end
        /// conversation fires only when a battle is loaded. Result panels are skipped when the
        /// config is missing or marked WhereEverythingBegins, but WinDungeon is called in every
        /// case.
        /// </summary>
        public IEnumerator DungeonWinAni(StepDungeonWin win)
        {
            gui.LockOperationOnDungeonWin();
            //由于在OnBoardCellChanged中使用了lockSystemAni.WaitAll，在极端情况下可能会出现死锁，因此强制中断剧情显示
            yield return Bean<TutorialMan>.Instance.BreakCurrentTutorial();

            int dungeonId = Bean<FightServer>.Instance.GetDungeonId();
            DungeonStatus stars = Bean<FightServer>.Instance.GetDungeonStatus();
            DataFightPlayer player = Bean<FightServer>.Instance.GetFightPlayer();

            // 关卡胜利前的表现
            if (gui.dungeonSceneMan.currentScene.DataBattle != null)
            {
                yield return Bean<TutorialMan>.Instance.TriggerDungeonConversation(ConfFightConversation.FightConversationTrigger.FIGHT_CONVERSATION_TRIGGER_BATTLE_END, dungeonId, gui.dungeonSceneMan.currentScene.GetCurrentBattleId());
            }

            yield return TriggerFaceToFaceAnim(FightFaceToFaceTrigger.FIGHT_FACETOFACE_TRIGGER_POST_DUNGEONWIN, dungeonId, player.cardList);

            ConfDungeon conf = Config.Get<ConfDungeon>(dungeonId, true);
            if (conf != null && !conf.WhereEverythingBegins)
            {
                //总得显示评级吧
                if (conf.score_target == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_WIN)
                {
                    //不是三星才显示星级条件提示UI面板
                    if (!DungeonStatusHelper.HasAllStar(stars))
                    {
                        // Not yielded, so the condition panel stays up alongside ShowWin until
                        // both are hidden below.
                        gui.uiFightConditionPanel.Show(win);
                    }

                    yield return gui.uiResultPanel.ShowWin(stars);
                }
                // 当评价目标不是胜利时
                else
                {
                    DataFightStatistics stat = Bean<FightServer>.Instance.GetStatistics();
                    // The remove-cook target shows cookRemoved. Any other non-win target shows
                    // totalDamage.
                    yield return gui.uiResultPanel.ShowFinish(conf.score_target == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_REMOVE_COOK ? stat.cookRemoved : stat.totalDamage);
                }

                // 显示提示信息
                yield return gui.uiFightResultTip.Show(Bean<GameTipMan>.Instance.GetWinFightTip());

                // 关卡胜利后的表现
                gui.uiResultPanel.Hide();
                gui.uiFightConditionPanel.Hide();
            }
            Bean<SceneFight>.Instance.WinDungeon();
        }

        /// <summary>
        /// Does nothing outside a normal fight. Restart and revive are exclusive through else-if:
        /// when a restart is allowed, revive is never offered. Declining either offer, or a revive
        /// commit that is not accepted, falls through to the lose flow below.
        /// </summary>
        public IEnumerator DungeonLostAni()
        {
            if (Bean<FightServer>.Instance.IsInNormalFight())
            {
                //允许重播,且不是编队测试,则询问玩家是否重试
                if (Bean<FightServer>.Instance.CanRestart())
                {
					var wait = Bean<UiDialogMan>.Instance.ShowDialogYesNo(Locale.L("fight.lose.restart.prompt"), Locale.L("fight.lose.restart.yes"), Locale.L("fight.lose.restart.no"));
                    yield return wait.Wait();
                    if (wait.Result)
                    {
                        Bean<SceneFight>.Instance.RestartDungeon();
                        yield break;
                    }
                }
                else if (Bean<FightServer>.Instance.CanRevive())
                {
                    // The token is used only if the player holds the alternative item with at
                    // least the cost count. For example, a cost of 3 with 2 held gives false.
                    bool useToken = Bean<GameData>.Instance.net.items.HasItem(Config.fightconst.revive_alternative_item_id) 
                                    && (Bean<GameData>.Instance.net.items.GetItem(Config.fightconst.revive_alternative_item_id).count >= Config.fightconst.revive_alternative_item_cost_count);
                    WaitResult<bool> wait = null;
                    wait = gui.uiResultPanel.ShowLose(useToken);
                    yield return wait.Wait();
                    if(wait.Result == true)
                    {
                        WaitResult<CommitResult> result = Bean<DungeonMan>.Instance.CommitBuyRevive();
                        yield return result.Wait();
                        // Only an accepted commit revives. Any other result continues into the
                        // lose sequence.
                        if (result.Result.IsAccpeted)
                        {
                            gui.Revive();
                            yield break;
                        }
                    }
                    
                }

                gui.uiResultPanel.Hide();
                //因为由于直接跳转场景而不是真正结束该次Fight，因此需要取消tutorial
                Bean<TutorialMan>.Instance.BreakCurrentTutorial();
                DataDungeon dungeon = Bean<FightServer>.Instance.GetDungeon();
                // The lose tip stays visible for as long as the yielded result tip below.
                gui.uiFightLoseTip.Show(dungeon.ConfDungeon,Bean<FightServer>.Instance.GetFightPlayer().GetTeam());
                yield return gui.uiFightResultTip.Show(Bean<GameTipMan>.Instance.GetLoseFightTip());
                gui.uiFightLoseTip.Hide();
                Bean<SceneFight>.Instance.LoseDungeon();
            }
        }

        /// <summary>
        /// Advances the round counter on every monster HUD and on the status bar, fires skill
        /// tutorials, then waits for the buff-cast tutorial.
        /// </summary>
        public IEnumerator RoundStartAni(StepStartRound stepStartRound)
        {
            foreach (GUIMonsterHud monsterhud in gui.uiMonsterHudList)
            {
                monsterhud.AddRound();
            }
            gui.uiStatus.AddRound();

            FightTutorial.TriggerSkillTutorial();
            yield return Bean<TutorialMan>.Instance.TriggerBuffCast();
        }

        //每回合结束时将所有卡片的cd减1
        public IEnumerator CardSkillCooldown(StepCardSkillCoolDown cd)
        {
            foreach (GUIFightCard card in gui.uiCardList)
            {
                card.AddRound();
            }
            yield break;
        }

        /// <summary>
        /// Shows the text and ends at once, so step processing is not held up.
        /// </summary>
        public IEnumerator ShowFloatInfo(StepFloatTextInfo info)
        {
            Bean<UiDialogMan>.Instance.View.ShowFloatMessage(info.info);
            yield break;
        }

        /// <summary>
        /// Not an iterator, so lockSystemAni.Wait is called as soon as this method is called, not
        /// when the result is first stepped.
        /// </summary>
        public IEnumerator WaitUnlock(FightAniLockReason flag)
        {
            return lockSystemAni.Wait(flag);
        }

        /// <summary>
        /// Yielding null resumes on the next frame.
        /// </summary>
        public IEnumerator WaitOneFrame()
        {
            yield return null;
        }

        public IEnumerator WaitUnlockAll()
        {
            return lockSystemAni.WaitAll();
        }

        public IEnumerator VisualEffectAni(StepPlayVisualEffect stepPlayVisualEffect)
        {
            yield return gui.visualEffectAni.PlayVisualEffect(stepPlayVisualEffect.effect);
        }

        /// <summary>
        /// Shows a notice only during replays, then refreshes every card's skill cooldown icon
        /// after the revive.
        /// </summary>
        public IEnumerator DungeonReviveAni()
        {
            if (Bean<FightServer>.Instance.IsInReplay())
            {
                Bean<UiDialogMan>.Instance.View.ShowFloatMessage(Locale.L("replay.notify.revive"));
            }
            foreach (GUIFightCard card in gui.uiCardList)
            {
                card.UpdateCardSkillCdIcon();
            }
            yield break;
        }

        /// <summary>
        /// Does nothing when no film is configured for the trigger. For every trigger other than
        /// before-dungeon, the board is hidden, and the final argument is always the opposite of
        /// doHideBoard.
        /// </summary>
        private IEnumerator TriggerFaceToFaceAnim(FightFaceToFaceTrigger trigger, int dungeonId, List<DataFightCard> cardList)
        {
            ConfFightFaceToFaceAnim conf = Bean<DungeonMan>.Instance.GetFightFaceToFaceAnim(trigger, dungeonId);
            if (conf != null)
            {
                // Before-dungeon gives doHideBoard false and true for the last argument. Every
                // other trigger gives the reverse.
                bool doHideBoard = trigger != FightFaceToFaceTrigger.FIGHT_FACETOFACE_TRIGGER_BEFORE_DUNGEON;
                yield return Bean<SceneFight>.Instance.LoadFaceToFaceAndPlay(conf.ui_file, cardList, doHideBoard, !doHideBoard);

                //战前seq的动画结束才初始化战斗界面
                if (conf.trigger == FightFaceToFaceTrigger.FIGHT_FACETOFACE_TRIGGER_BEFORE_DUNGEON)
                {
                    // The same reveal that StartDungeonAni skips when an entry film exists.
                    yield return FightGuiAni.AfterStartDungeonAni(gui);
                    yield return FightGuiAni.ShowBoardAndCards(gui);
                }
            }
        }
    }
}
