/*
 * Turns monster-related fight steps into scene and HUD updates. Each method looks up, by the
 * step's monster index, the GUIMonster in the current dungeon scene and/or the GUIMonsterHud in
 * the HUD list. Hurt, heal, shout and death start their long animations with Co.Start and return
 * at once, so step processing carries on. Attack, model change and conversation steps yield. On
 * death, MonsterOverAni marks the monster over, may start the last-hit slowdown, and runs
 * PlayMonsterOverAnimation, which spawns a rareness bowl, flies it to the status bar and records
 * the drop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix.Unity;

namespace Dravonix.UI
{
    internal partial class MonsterAni
    {
        /// <summary>
        /// Seconds the bowl rests after the death animation before it flies.
        /// </summary>
        private const float WaitBeforeBowlFly = 2.0f;
        private const float TimeBowlFly = 0.5f;

        /// <summary>
        /// Controller name given to TimeScaleMan. The same name is used to scale and to remove, so
        /// only this slowdown is cleared.
        /// </summary>
        private const string LastHitTimeScaleController = "FightDungeonLastHit";

        private readonly AnimationLockSystem lockSys;
        private readonly VisualEffectAni visualEffectAni;
        private readonly GUIMonsterHudList uiMonsterHudList;
        private readonly DungeonSceneMan dungeonSceneMan;
        private readonly GUIDungeonContainer uiDungeonContainer;
        private readonly GUIFightStatus uiStatus;

        public MonsterAni(AnimationLockSystem lockSys, VisualEffectAni visualEffectAni, GUIMonsterHudList uiMonsterHudList, DungeonSceneMan dungeonSceneMan, GUIDungeonContainer uiDungeonContainer, GUIFightStatus uiStatus)
        {
            this.lockSys = lockSys;
            this.visualEffectAni = visualEffectAni;
            this.uiMonsterHudList = uiMonsterHudList;
            this.dungeonSceneMan = dungeonSceneMan;
            this.uiDungeonContainer = uiDungeonContainer;
            this.uiStatus = uiStatus;
        }

        /// <summary>
        /// A negative index hides the selection. An index of 0 or above selects that monster.
        /// </summary>
        public IEnumerator SelectMonsterAni(StepSelectMonster select)
        {
            if (select.monsterIndex >= 0)
            {
                uiMonsterHudList.ShowSelection(select.monsterIndex);
            }
            else
            {
                uiMonsterHudList.HideSelection();
            }
            yield break;
        }

        /// <summary>
        /// Monsters that are missing or already marked over get no hit feedback. A slight hit plays
        /// the shield effect once on that one monster instead of the hit animation.
        /// </summary>
        private IEnumerator PlaySingleMonsterHurtAni(StepHurtMonster attack)
        {
            DungeonScene scene = dungeonSceneMan.currentScene;
            GUIMonster monster = scene.GetMonster(attack.monsterIndex);
            if (monster == null || monster.IsOver == true)
            {
                yield break;
            }
            
            if (attack.isSlightly)
            {
                yield return visualEffectAni.PlayVisualEffect(
                    new VisualEffect(
                        Config.Get<ConfVisualEffect>(Config.fightani.monster_shield_visual_effect),
                        VisualEffect.Flag.PlayOnce,
                        monsters: new DataIndexSet(attack.monsterIndex)));
            }
            else
            {
                yield return monster.PlayHitAni();
            }
        }

        public IEnumerator MonsterHealAni(StepHealMonster healMonster)
        {
            GUIMonsterHud monsterHud = uiMonsterHudList.GetMonsterHud(healMonster.monsterIndex);
            // Heal amounts are positive, so the HP bar rises. The number animation runs unawaited,
            // using the life cell type for its look.
            monsterHud.PlayHpChangeAni(healMonster.heal);

            Co.Start(monsterHud.PlayMonsterHpNumberAni(healMonster.heal, CellType.CELL_TYPE_LIFE));
            yield break;
        }

        public IEnumerator MonsterHurtAni(StepHurtMonster attack)
        {
            GUIMonsterHud monsterHud = uiMonsterHudList.GetMonsterHud(attack.monsterIndex);
            // Damage is negated for the HP bar and added to the status total. The number and hit
            // animations both run unawaited, so the step ends at once.
            monsterHud.PlayHpChangeAni(-attack.damage);
            uiStatus.AddTotalDamage(attack.damage);
            Co.Start(monsterHud.PlayMonsterHpNumberAni(attack.damage, attack.damageType));

            Co.Start(PlaySingleMonsterHurtAni(attack));

            yield break;
        }

        /// <summary>
        /// Updates the HUD's data, and the scene monster's data only when it is a different object.
        /// This keeps shared data from being changed twice: with shared data, addCount gives one
        /// increment, not two.
        /// </summary>
        public IEnumerator MonsterActionIncAndRestartCd(StepAddMonsterActionCount monsterAction)
        {
            GUIMonster monster = dungeonSceneMan.currentScene.GetMonster(monsterAction.monsterIndex);
            GUIMonsterHud hud = uiMonsterHudList.GetMonsterHud(monsterAction.monsterIndex);

            if (monsterAction.addCount)
            {
                hud.Data.AddActionCount();
            }
            if (monsterAction.clearCd)
            {
                hud.Data.ClearRound();
            }

            if (monster.Data != hud.Data)
            {
                if (monsterAction.addCount)
                {
                    monster.Data.AddActionCount();
                }
                if (monsterAction.clearCd)
                {
                    monster.Data.ClearRound();
                }
            }
            yield break;
        }

        /// <summary>
        /// A monster that is selected is deselected first. Without showMonsterDead, the step only
        /// waits one second. Otherwise it sets IsOver, which makes later hurt animations skip the
        /// monster, and starts the death animation without waiting for it.
        /// </summary>
        public IEnumerator MonsterOverAni(StepMonsterOver monsterOver)
        {
            // 取消对怪物的选择
            if (uiMonsterHudList.GetSelection() == monsterOver.monsterIndex)
            {
                uiMonsterHudList.HideSelection();
            }

            //隐藏怪物血条和CD
            GUIMonsterHud hud = uiMonsterHudList.GetMonsterHud(monsterOver.monsterIndex);

            GUIMonster monster = dungeonSceneMan.currentScene.GetMonster(monsterOver.monsterIndex);
            if (!monsterOver.showMonsterDead)
            {
                yield return new WaitForSeconds(1.0f);
            }
            else
            {
                monster.IsOver = true;
                hud.OnMonsterOver();
                if(monsterOver.isDungeonLastHit)
                {
                    Co.Start(LastHitSlowdown());
                }
                Co.Start(PlayMonsterOverAnimation(monsterOver,monster));
            }
        }

        public IEnumerator MonsterShoutAni(StepMonsterShout shout)
        {
            GUIMonsterHud monsterHud = uiMonsterHudList.GetMonsterHud(shout.monsterIndex);
            Co.Start(monsterHud.ShoutAnim(shout.text));
            yield break;
        }

        public IEnumerator MonsterAttackAnimationAni(StepMonsterAttackAnimation ani)
        {
            GUIMonster monster = dungeonSceneMan.currentScene.GetMonster(ani.monsterIndex);

            Co.Start(monster.PlayAttackAni());

            // The attack animation runs on its own. The step holds for a fixed 0.4 seconds rather
            // than until the animation ends.
            yield return new WaitForSeconds(0.4f);
        }

        /// <summary>
        /// Skipped when the scene has no monster at that index. The new model file is marked for
        /// allocation and LoadAndUnload runs before SetModel, so the model is loaded when it is
        /// applied.
        /// </summary>
        public IEnumerator MonsterChangeModelAni(StepMonsterChangeModel changeModel)
        {
            GUIMonster monster = dungeonSceneMan.currentScene.GetMonster(changeModel.mon.index);
            if (monster != null)
            {
                monster.Data.ChangeModel(changeModel.model);

                // 显示怪物模型
                Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(monster.Data.CurrentModelFile, ResourceMan.Reason.BattleModel);
                Bean<ResourceMan>.Instance.LoadAndUnload();

                monster.SetModel(monster.Data.CurrentModelFile);

                yield return monster.PlayMonsterShowVisualEffect();
            }
        }

        /// <summary>
        /// Ramps the time scale to 0.2 over 0.3, waits 0.3 seconds, then ramps back to 1. The
        /// finally block removes the controller when the iterator completes or is disposed.
        /// </summary>
        private static IEnumerator LastHitSlowdown()
        {
            try
            {
                yield return Bean<TimeScaleMan>.Instance.Scale(LastHitTimeScaleController, 0.2f, 0.3f);
                yield return new WaitForSeconds(0.3f);
                yield return Bean<TimeScaleMan>.Instance.Scale(LastHitTimeScaleController, 1f, 0.3f);
            }
            finally
            {
                Bean<TimeScaleMan>.Instance.RemoveController(LastHitTimeScaleController);
            }
        }

        /// <summary>
        /// Plays the death animation. A monster that drops a card leaves a bowl of the card's rareness,
        /// which waits WaitBeforeBowlFly seconds, flies to bowlFlyTargetPos in TimeBowlFly seconds and
        /// is then counted in the status bar's drop list.
        /// </summary>
        private IEnumerator PlayMonsterOverAnimation(StepMonsterOver monsterOver, GUIMonster monster)
        {
            var drop = monsterOver.drop;
            GameObject bowl = null;
            // A bowl is spawned only for a nonzero card id with a prototype found. The drop is
            // still added to the status without a bowl, as for item drops.
            if (drop != null && drop.cardId != 0)
            {
                var proto = GetDropItemProto(Config.Get<ConfCard>(drop.cardId, true), uiDungeonContainer);
                if (proto != null)
                {
                    // Spawned at the monster's position before the death animation, so it is
                    // visible while the monster dies.
                    bowl = (GameObject)Object.Instantiate(proto, monster.transform.position, Quaternion.identity);
                }
            }

            yield return monster.PlayOverAni();

            if (bowl != null)
            {
                yield return new WaitForSeconds(WaitBeforeBowlFly);
                var from = bowl.transform.position;
                var to = uiDungeonContainer.bowlFlyTargetPos.position;
                // Linear flight over TimeBowlFly. At t = 0.25 the bowl is halfway. Because t stays
                // below 0.5, the last frame lands just short of the target before the bowl is
                // destroyed.
                for (float t = 0; t < TimeBowlFly; t += Time.deltaTime)
                {
                    bowl.transform.position = Vector3.Lerp(from, to, t / TimeBowlFly);
                    yield return null;
                }
                Object.Destroy(bowl);
            }

            if (drop != null)
            {
                uiStatus.AddDrop(drop);
            }
        }

        /// <summary>
        /// Rareness 1 maps to protoBowls[0]. Rareness 0 or below falls back to the first bowl, and
        /// values past the array to the last, each with a warning. For example, with 3 bowls,
        /// rareness 5 gives index 4, so the last bowl is used. FirstOrDefault gives null for an
        /// empty array, and the caller then spawns no bowl.
        /// </summary>
        private static GameObject GetDropItemProto(ConfCard card, GUIDungeonContainer uiDungeonContainer)
        {
            GameObject[] bowls = uiDungeonContainer.protoBowls;
            var index = card.rareness - 1;
            if (index < 0)
            {
                LogMan.Warning("Cannot find icon for rareness " + card.rareness);
                return bowls.FirstOrDefault();
            }
            else if (index >= bowls.Length)
            {
                LogMan.Warning("Cannot find icon for rareness " + card.rareness);
                return bowls.LastOrDefaultEx();
            }
            else
            {
                return bowls[index];
            }
        }

        public IEnumerator AddDebuffAni(StepAddDebuff addDebuff)
        {
            GUIMonsterHud hud = uiMonsterHudList.GetMonsterHud(addDebuff.monsterIndex);
            hud.AddDebuff(addDebuff.debuff.id);

            yield break;
        }
        public IEnumerator RemoveDebuffAni(StepRemoveDebuff removeDebuff)
        {
            GUIMonsterHud hud = uiMonsterHudList.GetMonsterHud(removeDebuff.monsterIndex);
            hud.RemoveDebuff(removeDebuff.debuffId);
            yield break;
        }

        /// <summary>
        /// The conversation is keyed by dungeon id and action id. The step waits until it finishes.
        /// </summary>
        public IEnumerator BeforeMonsterActionAni(StepBeforeMonsterAction beforeMonsterAction)
        {
            // 怪物行为之前剧情对话
            yield return Bean<TutorialMan>.Instance.TriggerDungeonConversation(ConfFightConversation.FightConversationTrigger.FIGHT_CONVERSATION_TRIGGER_MONSTER_ACTION, beforeMonsterAction.dungeonId, beforeMonsterAction.actionId);
        }
    }
}
