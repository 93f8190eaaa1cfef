/*
 * Turns each fight step into coroutine animation tasks and hands them to the fight's scheduler.
 * The animation work itself goes to board, player, monster and dungeon animators that the
 * constructor builds from the GUIFight's widgets. Every Visit method goes through Schedule, so
 * tasks are handed on in the order the steps are visited. Between a StepBeforeCardAttack and its
 * StepAfterCardAttack, tasks are instead chained per card index once a StepCardAttack names the
 * card, and the after-step runs all those chains in parallel.
 */
namespace Dravonix.UI {
using Dravonix.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightAniVisitor: IStepVisitor {
  GUIFight fight;

  BoardAni boardAni;
  PlayerAni playerAni;
  MonsterAni monsterAni;
  DungeonAni dungeonAni;
  /// <summary>
  /// A single instance is passed to both monsterAni and dungeonAni, so both work against the same
  /// lock state that the wait-unlock tasks wait on.
  /// </summary>
  AnimationLockSystem lockSystemAni;

  /// <summary>
  /// Holds, per card index, the head of a sequential chain of tasks collected during a card attack;
  /// null entries are skipped when the chains are merged in the after-attack visit.
  /// </summary>
  DataSimpleArray<IEnumerator> cardAttackTasks;
  /// <summary>
  /// True only between the before- and after-card-attack visits; attackCardId stays -1 until the
  /// first StepCardAttack, so tasks scheduled before it still go straight to the fight.
  /// </summary>
  bool inCardAttack = false;
  int attackCardId;
  /// <summary>
  /// Counts StepCardAttack visits since the last before-attack step and is used to stagger each
  /// card's start time.
  /// </summary>
  int attackCount = 0;

  public FightAniVisitor(GUIFight fight) {
    this.fight = fight;

    lockSystemAni = new AnimationLockSystem();
    boardAni = new BoardAni(fight.uiBoard, fight.uiAudioPlayer, fight.locator, fight.uiGfxLayer, fight.uiStatus, fight.uiFightPanel, fight.uiBoardMask);
    playerAni = new PlayerAni(fight.visualEffectAni, fight.uiAttackStore, fight.uiCardList, fight.uiAudioPlayer, fight.locator, fight.uiGfxLayer, fight.uiPlayerHpBar, fight.uiBuffList);
    monsterAni = new MonsterAni(lockSystemAni, fight.visualEffectAni, fight.uiMonsterHudList, fight.dungeonSceneMan, fight.uiDungeonContainer, fight.uiStatus);
    dungeonAni = new DungeonAni(fight, lockSystemAni);
  }

  /// <summary>
  /// Runs the chain built so far to completion before the new task, so repeated calls grow one
  /// sequence per card.
  /// </summary>
  IEnumerator QueueTask(IEnumerator prev, IEnumerator cur, string info) {
    yield return prev;
    yield return cur;
  }

  /// <summary>
  /// Sends a task either to the current card's chain or to the fight's own scheduler; the card
  /// branch needs both the attack window open and a card index set by a StepCardAttack.
  /// </summary>
  public void Schedule(IEnumerator task, string info) {
    if (inCardAttack && attackCardId >= 0) {
      cardAttackTasks[attackCardId] = QueueTask(cardAttackTasks[attackCardId], task, info);
    } else {
      fight.Schedule(task, info);
    }
  }

  public void Visit(StepChangeCells changeCells) {
    Schedule(boardAni.ChangeCellsAni(changeCells), "boardAni.ChangeCellsAni(changeCells)");
  }

  public void Visit(StepDropAndGenerateCells dropCells) {
    Schedule(boardAni.DropAndGenerateCellsAni(dropCells), "boardAni.DropAndGenerateCellsAni(dropCells)");
  }

  public void Visit(StepRemoveCells cells) {
    Schedule(boardAni.RemoveCellsAni(cells), "boardAni.RemoveCellsAni(cells)");
  }

  public void Visit(StepRemoveSpecialCells removeCells) {
    Schedule(boardAni.RemoveSpecialCellsAni(removeCells), "boardAni.RemoveSpecialCellsAni(removeCells)");
  }

  public void Visit(StepSkillRemoveCells removeCells) {
    Schedule(boardAni.RemoveSkillCellsAni(removeCells), "boardAni.RemoveSkillCellsAni(removeCells)");
  }

  public void Visit(StepSwapCells swapCells) {
    Schedule(boardAni.SwapCellsAni(swapCells),"boardAni.SwapCellsAni(swapCells)");
  }

  public void Visit(StepResetBoard resetBoard) {
    Schedule(boardAni.ResetBoardAni(resetBoard), "boardAni.ResetBoardAni(resetBoard)");
  }

  public void Visit(StepStoreAttack storeAttack) {
    Schedule(playerAni.StoreAttackAni(storeAttack), "playerAni.StoreAttackAni(storeAttack)");
  }

  public void Visit(StepCardSkillCoolDown cooldown) {
    Schedule(dungeonAni.CardSkillCooldown(cooldown), "dungeonAni.CardSkillCooldown(cooldown)");
  }

  public void Visit(StepStartDungeon startDungeon) {
    Schedule(dungeonAni.StartDungeonAni(startDungeon), "dungeonAni.StartDungeonAni(startDungeon)");
  }

  public void Visit(StepRestoreDungeon restoreDungeon) {
    // Dungeon, player and board restore animations are scheduled from the same step in that order.
    Schedule(dungeonAni.RestoreDungeonAni(restoreDungeon), "dungeonAni.RestoreDungeonAni(restoreDungeon)");
    Schedule(playerAni.RestoreDungeonAni(restoreDungeon), "playerAni.RestoreDungeonAni(restoreDungeon)");
    Schedule(boardAni.RestoreDungeonAni(restoreDungeon), "boardAni.RestoreDungeonAni(restoreDungeon)");
  }

  public void Visit(StepBattleStart battleStart) {
    Schedule(boardAni.BoardDarkenAni(), "boardAni.BoardDarkenAni()");
    Schedule(dungeonAni.StartBattleAni(battleStart), "dungeonAni.StartBattleAni(newBattle)");
  }

  public void Visit(StepBattleEnd battleEnd) {
    Schedule(dungeonAni.WaitUnlockAll(), "dungeonAni.WaitUnlockAll()");
  }

  public void Visit(StepSelectMonster selectMonster) {
    Schedule(monsterAni.SelectMonsterAni(selectMonster), "monsterAni.SelectMonsterAni(selectMonster)");
  }

  public void Visit(StepHealMonster healMonster) {
    Schedule(monsterAni.MonsterHealAni(healMonster), "monsterAni.MonsterHealAni(healMonster)");
  }

  public void Visit(StepBeforeCardAttack beforeCardAttack) {

    // A nested window only logs an error; the state below is still reset, so chains gathered for
    // the open window are dropped without being scheduled.
    if (inCardAttack) {
      LogMan.Error("Nested Before-End CardAttack detected which causes errors");
    }
    
    // These two are scheduled before inCardAttack is set, so they go directly to the fight
    // scheduler rather than into a card chain.
    Schedule(boardAni.BoardDarkenAni(), "boardAni.BoardDarkenAni()");
    Schedule(playerAni.ClearAttackAni(beforeCardAttack), "playerAni.ClearAttackAni(beforeCardAttack)");

    inCardAttack = true;
    // A value of -1 keeps Schedule on the fight path until a StepCardAttack supplies a card index.
    attackCardId = -1;
    attackCount = 0;
    cardAttackTasks.Clear();
  }

  public void Visit(StepCardAttack cardAttack) {
    // Setting the index first makes the delay and attack below land in this card's chain, and
    // every later step, such as a monster hurt, joins the same chain until another StepCardAttack
    // changes the index.
    attackCardId = cardAttack.cardIndex;
    // The delay is attackCount * 0.3 s, so once the chains run in parallel the first card starts
    // at 0 s, the second at 0.3 s and the third at 0.6 s; a card index seen twice gets a second
    // delay and attack appended to its own chain.
    Schedule(Co.WaitForSeconds(attackCount * 0.3f), "Co.WaitForSeconds(attackCount*0.3f)");
    ++attackCount;
    Schedule(playerAni.AttackAni(cardAttack), "playerAni.AttackAni(cardAttack)");
  }

  public void Visit(StepHurtMonster hurtMonster) {
    Schedule(monsterAni.MonsterHurtAni(hurtMonster), "monsterAni.MonsterHurtAni(hurtMonster)");
  }

  public void Visit(StepMonsterOver monsterOver) {
    Schedule(monsterAni.MonsterOverAni(monsterOver), "monsterAni.MonsterOverAni(monsterOver)");
  }

  /// <summary>
  /// Takes ownership of the pooled list, which the using block disposes only after Co.Parallel has
  /// finished with every chain.
  /// </summary>
  IEnumerator ParallelAttack(TempList<IEnumerator> list) {
    using (list) {
      yield return Co.Parallel(list);
    }
  }

  public void Visit(StepAfterCardAttack afterAttack) {
    // The flag is cleared first so that the merged parallel task and the after-attack animation
    // below go to the fight scheduler instead of being appended to the last card's chain.
    inCardAttack = false;
    var list = TempList<IEnumerator>.Alloc();
    // Cards that never received a task have no chain and are left out of the parallel run.
    foreach (var kv in cardAttackTasks) {
      if (kv.Value != null) {
        list.Add(kv.Value);
      }
    }
    Schedule(ParallelAttack(list), "ParallelAttack(list)");

    Schedule(playerAni.AfterAttackAni(afterAttack), "playerAni.AfterAttackAni(afterAttack)");
  }

  public void Visit(StepAddMonsterActionCount addActionCount) {
    Schedule(monsterAni.MonsterActionIncAndRestartCd(addActionCount), "monsterAni.MonsterActionIncAndRestartCd(addActionCount)");    
  }

  public void Visit(StepMonsterAction monsterAction) {
    // No animation is scheduled; the tutorial hook fires as soon as the step is visited, not when
    // the queued animations reach this point.
    Bean<TutorialMan>.Instance.TriggerAfterMonsterAction(monsterAction.actionId);
  }

  public void Visit(StepMonsterShout shout) {
    Schedule(monsterAni.MonsterShoutAni(shout), "monsterAni.MonsterShoutAni(shout)");
  }

  public void Visit(StepMonsterAttackAnimation ani) {
    Schedule(monsterAni.MonsterAttackAnimationAni(ani), "monsterAni.MonsterAttackAnimationAni(ani)");    
  }

  public void Visit(StepMonsterChangeModel monsterChangeModel) {
    Schedule(monsterAni.MonsterChangeModelAni(monsterChangeModel), "monsterAni.MonsterChangeModelAni(monsterChangeModel)");    
  }

  public void Visit(StepDungeonRevive revive) {
    Schedule(dungeonAni.DungeonReviveAni(), "dungeonAni.DungeonReviveAni()");    
  }

  public void Visit(StepDungeonWin win) {
    Schedule(dungeonAni.DungeonWinAni(win), "dungeonAni.DungeonWinAni(win)");
  }

  public void Visit(StepStartRound stepStartRound) {
    Schedule(dungeonAni.RoundStartAni(stepStartRound), "dungeonAni.RoundStartAni(stepStartRound)");
    Schedule(boardAni.RoundStartAni(stepStartRound), "boardAni.RoundStartAni(stepStartRound)");
  }

  public void Visit(StepGotMoney stepGotMoney) {
    Schedule(boardAni.GotMoneyAni(stepGotMoney), "boardAni.GotMoneyAni(stepGotMoney)");
  }

  public void Visit(StepHealPlayer healPlayer) {
    Schedule(playerAni.HealAni(healPlayer), "playerAni.HealAni(healPlayer)");
  }

  public void Visit(StepHurtPlayer hurtPlayer) {
    Schedule(playerAni.HurtAni(hurtPlayer), "playerAni.HurtAni(hurtPlayer)");
    Schedule(boardAni.HurtAni(hurtPlayer), "boardAni.HurtAni(hurtPlayer)");
  }

  public void Visit(StepPlayerChangeProperty changeProperty) {
    Schedule(playerAni.ChangePropertyAni(changeProperty), "playerAni.ChangePropertyAni(changeProperty)");
    Schedule(boardAni.ChangePropertyAni(changeProperty), "boardAni.ChangePropertyAni(changeProperty)");
  }

  public void Visit(StepCastSkill stepCastSkill) {
    Schedule(playerAni.CastSkillAni(stepCastSkill), "playerAni.CastSkillAni(stepCastSkill)");
  }

  public void Visit(StepPlayVisualEffect stepPlayVisualEffect) {
    Schedule(dungeonAni.VisualEffectAni(stepPlayVisualEffect), "dungeonAni.VisualEffectAni(stepPlayVisualEffect)");
  }

  public void Visit(StepRemoveBuff removeBuff) {
    Schedule(playerAni.RemoveBuffAni(removeBuff), "playerAni.RemoveBuffAni(removeBuff)");
  }

  public void Visit(StepAddBuff addBuff) {
    Schedule(playerAni.AddBuffAni(addBuff), "playerAni.AddBuffAni(addBuff)");
  }

  public void Visit(StepAddDebuff addDebuff) {
    Schedule(monsterAni.AddDebuffAni(addDebuff), "monsterAni.AddDebuffAni(addDebuff)");
  }

  public void Visit(StepRemoveDebuff removeDebuff) {
    Schedule(monsterAni.RemoveDebuffAni(removeDebuff), "monsterAni.RemoveDebuffAni(removeDebuff)");
  }

  public void Visit(StepDungeonLose dungeonLose) {
    Schedule(dungeonAni.DungeonLostAni(), "dungeonAni.DungeonLostAni()");
  }

  public void Visit(StepBeforeMonsterAction beforeMonsterAction) {
    Schedule(monsterAni.BeforeMonsterActionAni(beforeMonsterAction), "monsterAni.BeforeMonsterActionAni(beforeMonsterAction)");
  }

  public void Visit(StepComboEnded comboEnded) {
    Schedule(boardAni.ComboEndedAni(comboEnded), "boardAni.ComboEndedAni(comboEnded)");
  }

  public void Visit(StepRemoveStyle style) {
    // no graph effect
  }

  public void Visit(StepFloatTextInfo info) {
    Schedule(dungeonAni.ShowFloatInfo(info), "dungeonAni.ShowFloatInfo(info)");
  }

  public void Visit(StepWaitUnlock waitUnlock) {
    // Waits on the single lock flag carried by the step rather than using the unlock-all wait of
    // battle end.
    Schedule(dungeonAni.WaitUnlock(waitUnlock.flag), "dungeonAni.Wait(info)");
  }

  public void SchedulePlayBegin() {
    // Together with SchedulePlayEnd this brackets a batch of scheduled steps: a one-frame wait
    // before them and the dungeon animator's unlock-all wait after them.
    Schedule(dungeonAni.WaitOneFrame(), "dungeonAni.WaitOneFrame()");
  }

  public void SchedulePlayEnd() {
    Schedule(dungeonAni.WaitUnlockAll(), "dungeonAni.WaitUnlockAll()");
  }
}

} // namespace Dravonix.UI
