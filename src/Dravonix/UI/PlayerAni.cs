/*
 * Turns player-side fight steps into UI animation: each public method takes one step object and
 * returns a coroutine that drives the hp bar, attack store, card list, buff list, audio and visual
 * effects handed to the constructor. Some methods start extra work with Co.Start or
 * Co.DeferredCall and return before it ends, so a caller yielding on the returned enumerator does
 * not wait for that part. Restore and hurt steps can show the blood danger alert, and heal steps
 * can hide it, through one shared helper. Cell flights last 0.3 seconds, and the waits that follow
 * them use the same value.
 */
using System;
using System.Collections;
using Dravonix.Unity;
using UnityEngine;

namespace Dravonix.UI
{
    /// <summary>
    /// Keeps no state beyond the collaborators injected in the constructor; every method only reads
    /// its step and forwards data to them.
    /// </summary>
    internal class PlayerAni
    {
        private readonly VisualEffectAni visualEffectAni;
        private readonly FightElementLocator locator;
        private readonly GUIFightAttackThermometer uiAttackStore;
        private readonly GUIFightCardList uiCardList;
        private readonly GUIFightAudioPlayer uiAudioPlayer;
        private readonly GUIFightGFXLayer gfxLayer;
        private readonly GUIPlayerHpBar hpBar;
        private readonly GUIBuffList uiBuffList;


        public PlayerAni(VisualEffectAni visualEffectAni,
            GUIFightAttackThermometer uiAttackStore,
            GUIFightCardList uiCardList,
            GUIFightAudioPlayer uiAudioPlayer,
            FightElementLocator locator,
            GUIFightGFXLayer gfxLayer,
            GUIPlayerHpBar hpBar,
            GUIBuffList uiBuffList)
        {
            this.visualEffectAni = visualEffectAni;
            this.uiAttackStore = uiAttackStore;
            this.uiCardList = uiCardList;
            this.uiAudioPlayer = uiAudioPlayer;
            this.locator = locator;
            this.gfxLayer = gfxLayer;
            this.hpBar = hpBar;
            this.uiBuffList = uiBuffList;
        }

        /// <summary>
        /// Plays the alert only when the step asks for it; otherwise the coroutine ends at once
        /// with nothing shown.
        /// </summary>
        public IEnumerator RestoreDungeonAni(StepRestoreDungeon restore)
        {
            if (restore.showBloodDanger)
            {
                yield return ShowBloodDangerAlert(true);
            }
        }

        /// <summary>
        /// Finishes in a single frame: cell nodes are launched toward the store, the store
        /// animation is started separately, and card numbers update at once.
        /// </summary>
        public IEnumerator StoreAttackAni(StepStoreAttack storeAttack)
        {
            foreach (FightPlayerMan.StoreAttack store in storeAttack.GetCellAttacks())
            {
                FlyAni.CreateAndFlyFromPool(
                    gfxLayer,
                    gfxLayer.uiFactory.GetFlyCellNodePool(store.attackCellType),
                    locator.GetCellPos(store.source),
                    (Vector3) locator.GetStorePos(store.attackCellType), 0.3f);
            }
            // Started on its own so the store effect can wait for the flights without delaying the
            // card number updates or the caller.
            Co.Start(AfterStoreAttackAni(storeAttack));
            foreach (var cardAttack in storeAttack.GetCardAttacks())
            {
                GUIFightCard card = uiCardList.GetCard(cardAttack.Key);
                // A card index with no matching card is skipped rather than updated.
                if (card != null)
                {
                    card.AddNumber(cardAttack.Value);
                }
            }
            yield break;
        }

        private IEnumerator AfterStoreAttackAni(StepStoreAttack storeAttack)
        {
            // Matches the 0.3 second flight above, so the store effect begins as the nodes arrive.
            yield return new WaitForSeconds(0.3f);
            yield return
                visualEffectAni.PlayVisualEffect(
                    Config.fightani.store_attack_visual_effect,
                    new DataIndexSet(),
                    new DataIndexSet(),
                    new DataCellPosSet());
            yield return uiAttackStore.StoreAnim(storeAttack);
        }

        public IEnumerator ClearAttackAni(StepBeforeCardAttack beforeCardAttack)
        {
            yield return visualEffectAni.PlayVisualEffect(Config.fightani.store_attack_fill_visual_effect,
                new DataIndexSet(), new DataIndexSet(), new DataCellPosSet());
            // Only cards with a positive value receive a flight from the store; for example, a
            // card whose value is 0 gets none.
            foreach (var cardAttack in beforeCardAttack.cardAttacks)
            {
                if (cardAttack.Value > 0)
                {
                    GUIFightCard card = uiCardList.GetCard(cardAttack.Key);
                    FlyAni.CreateAndFlyFromPool(gfxLayer,
                        gfxLayer.uiFactory.GetFlyCellNodePool(card.Data.Type),
                        locator.GetStorePos(card.Data.Type),
                        (Vector3) locator.GetCardPos(cardAttack.Key), 0.3f);
                }
            }
            // Not awaited, so the clear effect runs alongside the wait and the store clear below.
            Co.Start(visualEffectAni.PlayVisualEffect(Config.fightani.clear_store_attack_visual_effect,
                new DataIndexSet(), new DataIndexSet(), new DataCellPosSet()));
            // Lets the 0.3 second flights land before the store empties, which also takes 0.3
            // seconds.
            yield return new WaitForSeconds(0.3f);
            yield return uiAttackStore.ClearStoreAnim(0.3f);
        }

        public IEnumerator AttackAni(StepCardAttack cardAttack)
        {
            GUIFightCard card = uiCardList.GetCard(cardAttack.cardIndex);
            // The checkpoint is sent before the attack animation begins.
            Bean<SceneFight>.Instance.NotifyAnimationCheckpoint("CardAttack", null);
            card.PlayAttackAnimation(cardAttack.monsterIndex);
            uiAudioPlayer.PlayNormalAttack();
            // The card's number is cleared only after the hit moment, so it disappears as the blow
            // lands.
            yield return card.WaitForAttackAnimationHit().Wait();
            card.ClearNumber();
            // The hit effect is picked at random from the configured list and aimed from the
            // attacking card's index to the monster's index.
            yield return
                visualEffectAni.PlayVisualEffect(
                    new VisualEffect(
                        Config.Get<ConfVisualEffect>(Rand.RandomSelect(Config.fightani.monster_hit_visual_effects)),
                        default(VisualEffect.Flag),
                        new DataCellPosSet(), new DataCellPosSet(),
                        new DataIndexSet(cardAttack.cardIndex), new DataIndexSet(),
                        new DataIndexSet(cardAttack.monsterIndex), new DataIndexSet()));
        }

        /// <summary>
        /// Resets the number on every card in the list, not only the ones that attacked.
        /// </summary>
        public IEnumerator AfterAttackAni(StepAfterCardAttack attack)
        {
            foreach (GUIFightCard card in uiCardList)
            {
                card.ClearNumber();
            }
            yield break;
        }

        public IEnumerator HealAni(StepHealPlayer healPlayer)
        {
            // With a valid source cell, a life cell flies to the hp bar and the hp change is
            // delayed 0.3 seconds to match its arrival; otherwise the change plays at once.
            if (healPlayer.pos.IsValid)
            {
                FlyAni.CreateCellNodeFromPoolAndFly(gfxLayer,
                    locator.GetCellPos(healPlayer.pos), locator.CalcHpBarPos(), CellType.CELL_TYPE_LIFE,
                    0.3f);
                Co.DeferredCall(() => { hpBar.PlayHpChangeAni(healPlayer.heal); }, 0.3f);
            }
            else
            {
                hpBar.PlayHpChangeAni(healPlayer.heal);
            }
            // When the hp change was deferred, this hide can start before the bar has moved.
            if (healPlayer.hideBloodDanger)
            {
                yield return ShowBloodDangerAlert(false);
            }
        }

        public IEnumerator HurtAni(StepHurtPlayer hurtPlayer)
        {
            DataCellPosSet cells = hurtPlayer.cells;
            // With no cells, the hp change plays at once; otherwise it waits for the evil cell
            // effect on those cells. The damage is negated, so a hurt of 5 is passed as -5.
            if (cells.IsEmpty())
            {
                hpBar.PlayHpChangeAni(-hurtPlayer.hurt);
            }
            else
            {
                yield return
                    visualEffectAni.PlayVisualEffect(Config.fightconst.evil_cell_hurt_effect_id, new DataIndexSet(),
                        new DataIndexSet(),
                        hurtPlayer.cells);
                hpBar.PlayHpChangeAni(-hurtPlayer.hurt);
            }
            if (hurtPlayer.showBloodDanger)
            {
                yield return ShowBloodDangerAlert(true);
            }
        }

        public IEnumerator ChangePropertyAni(StepPlayerChangeProperty changeProperty)
        {
            // Only sets the new maxima; no animation is played.
            hpBar.SetMaxHp(changeProperty.hpMax);
            uiAttackStore.SetMaxSize(changeProperty.cellStoreMax);
            yield break;
        }

        public IEnumerator CastSkillAni(StepCastSkill stepCastSkill)
        {
            // Resets the card's round counter and increments its cast count before checking the
            // skill tutorial.
            GUIFightCard card = uiCardList.GetCard(stepCastSkill.cardIndex);
            card.ClearRound();
            card.AddCastCount();
            FightTutorial.TriggerSkillTutorial();
            yield break;
        }

        public IEnumerator AddBuffAni(StepAddBuff addBuff)
        {
            uiBuffList.AddBuff(addBuff.buff);
            yield break;
        }

        public IEnumerator RemoveBuffAni(StepRemoveBuff removeBuff)
        {
            uiBuffList.RemoveBuff(removeBuff.buffId);
            yield break;
        }

        private IEnumerator ShowBloodDangerAlert(bool visible)
        {
            // If this effect is missing from config, nothing plays and the coroutine ends at once.
            ConfVisualEffect conf = Config.Get<ConfVisualEffect>(Config.fightani.blood_dangerous_visual_effect);
            if (conf != null)
            {
                // One effect serves both show and hide, with the AddPersist or RemovePersist flag choosing
                // which; no cell or index targets are given.
                yield return visualEffectAni.PlayVisualEffect(new VisualEffect(conf,
                    visible ? VisualEffect.Flag.AddPersist : VisualEffect.Flag.RemovePersist,
                    new DataCellPosSet(), new DataCellPosSet(), new DataIndexSet(), new DataIndexSet(),
                    new DataIndexSet(), new DataIndexSet()));
            }
        }
    }
}
