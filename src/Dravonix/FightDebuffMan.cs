/*
 * Keeps debuffs on the monsters of the current battle in the same shape as the player buff
 * manager: trigger calls queue matching debuffs, ExecuteTriggeredDebuffs casts them later, and
 * round start ages, casts and then expires them. The debuffs themselves live on each DataMonster's
 * debuffList; this class holds only the pending queue. After adding or removing, the monster's
 * property change map is rebuilt from scratch by UpdatePropertyChangeDebuff. Visual effects target
 * only the monster carrying the debuff and go out through events.
 */
using System;
using System.Collections.Generic;

namespace Dravonix {
	public class FightDebuffMan : FightGameMan {
		/// <summary>
		/// Holds the debuff objects themselves; the monster for each one is looked up from its
		/// monsterIndex only when the queue is executed.
		/// </summary>
		private readonly List<DataDebuff> queuedDebuffs = new List<DataDebuff>();

		public event Action<int, DataDebuff> OnDebuffAdded; // monster index
		public event Action<int, int> OnDebuffRemoved; // monster index, debuff id

		public event Action<VisualEffect> OnPlayVisualEffect;

		public override void Reset()
		{
			queuedDebuffs.Clear();
		}
		
		public void OnNewBattle()
		{
		}

		public void RemoveDebuffs(DataMonster monster)
		{
			if (monster == null) {
				return;
			}

			// A copy is passed because the helper removes each entry from monster.debuffList while
			// looping over the list it was given.
			using (var debuffListCopy = CollectionUtils.AllocClone(monster.debuffList)) {
				RemoveDebuffs(monster, debuffListCopy);
			}
		}

		public void AddDebuff(DataMonster monster, int debuffId, int life)
		{
			// Null or dead monsters receive nothing, and no effect or event is sent for them.
			if (monster == null || monster.IsDead) {
				return;
			}
			
			var debuff = monster.AddDebuff(debuffId, life);
			PlayPersistentEffect(debuffId, monster.index);
			
			NotifyDebuffAdded(monster.index, debuff);
			UpdatePropertyChangeDebuff(monster);
		}

		public void RemoveLastDebuff(DataMonster monster, int debuffId)
		{
			if (monster == null) {
				return;
			}

			// Effect, event and property rebuild happen only when the monster reports that a
			// debuff was actually removed.
			if (monster.RemoveDebuff(debuffId)) {
				StopPersistentEffect(debuffId, monster.index);
				
				NotifyDebuffRemoved(monster.index, debuffId);
				UpdatePropertyChangeDebuff(monster);
			}
		}
		
		private void RemoveDebuffs(DataMonster monster, List<DataDebuff> toRemove)
		{
			if (monster == null) {
				return;
			}

			// All effects are stopped and entries removed before any event fires, so listeners
			// already see the list without every removed debuff. The property map is rebuilt once
			// at the end.
			foreach (var debuff in toRemove) {
				StopPersistentEffect(debuff.id, monster.index);

				monster.debuffList.Remove(debuff);
			}

			foreach (var debuff in toRemove) {
				NotifyDebuffRemoved(monster.index, debuff.id);
			}
			UpdatePropertyChangeDebuff(monster);
		}
		
		public void ShowExistVisualEffect()
		{
			var battle = DungeonMan.state.battle;
			
			foreach (var monster in battle.monsterList) {
				// Null monster slots are skipped.
				if (monster == null) {
					continue;
				}
				foreach (var debuff in monster.debuffList) {
					PlayPersistentEffect(debuff.id, monster.index);
				}
			}
		}
		
		public void OnRoundStart()
		{
			// Without a current battle, the round start does nothing.
			var battle = DungeonMan.state.battle;
			if (battle == null) {
				return;
			}

			foreach (var monster in battle.monsterList) {
				foreach (var debuff in monster.debuffList) {
					debuff.AddRound();
				}
			}

			ApplyRoundStartDebuff();

			// One temp list is reused across monsters and cleared for each. RemoveDebuffs runs
			// even with nothing to remove, so every monster's property map is rebuilt each round.
			using (var toRemove = TempList<DataDebuff>.Alloc()) {
				foreach (var monster in battle.monsterList) {
					toRemove.Clear();
					foreach (var debuff in monster.debuffList) {
						if (debuff.NeedRemove()) {
							toRemove.Add(debuff);
						}
					}
					
					RemoveDebuffs(monster, toRemove);
				}
			}
		}

		public void TriggerSingleMonsterDebuffs(DataMonster monster, DebuffTriggerType type)
		{
			// Dead monsters queue nothing. The trigger type is compared directly, with no GetOp
			// mapping as in the buff manager.
			if (monster.IsAlive) {
				foreach (var debuff in monster.debuffList) {
					if (debuff.Conf.trigger_type == type) {						
						queuedDebuffs.Add(debuff);
					}
				}
			}	
		}

		public void TriggerAllMonsterDebuffs(DebuffTriggerType type)
		{
			var battle = DungeonMan.state.battle;
			foreach (var monster in battle.monsterList) {
				if (monster.IsAlive) {
					foreach (var debuff in monster.debuffList) {
						if (debuff.Conf.trigger_type == type) {
							queuedDebuffs.Add(debuff);	
						}
					}
				}	
			}
		}

		public void ExecuteTriggeredDebuffs()
		{
			using (var debuffsToExecute = TempList<DataDebuff>.Alloc()) {
				foreach (var debuff in queuedDebuffs) {
					debuffsToExecute.Add(debuff);				
				}
				// Snapshot and clear before casting, so debuffs queued during a cast wait for the
				// next call instead of altering this loop.
				queuedDebuffs.Clear();

				foreach (var debuff in debuffsToExecute) {
					CastOneShotDebuff(debuff.Conf.Effect, MonsterMan.GetMonster(debuff.monsterIndex), debuff);
				}
			}
		}

		private void ApplyRoundStartDebuff()
		{
			var battle = DungeonMan.state.battle;
			foreach (var monster in battle.monsterList) {
				if (!monster.IsAlive) {
					continue;
				}

				// Iterates a clone because a cast can change the monster's debuff list; dead
				// monsters are skipped entirely.
				using (var debuffListCopy = CollectionUtils.AllocClone(monster.debuffList)) {
					foreach (var debuff in debuffListCopy) {
						if (debuff.Conf.trigger_type == DebuffTriggerType.DEBUFF_TRIGGER_ROUND_STRAT
							&& debuff.CanCast()) {
							var effect = debuff.Conf.Effect;
							CastOneShotDebuff(effect, monster, debuff);
						}
					}
				}
			}
		}

		private void CastOneShotDebuff(ConfDebuffEffect effect, DataMonster monster, DataDebuff debuff)
		{
			if (effect is ConfDebuffEffectOneShot) {
				ConfDebuffEffectOneShot debuffEffect = effect as ConfDebuffEffectOneShot;
				var result = debuffEffect.Cast(monster);
				// Debuffs carry no trigger cell, so InvalidCell is passed to Prepare.
				result.Prepare(Random, BoardMan.board, PlayerMan.player, DungeonMan.state, DataCell.InvalidCell);
				if (result.HasEffect) {
					var triggerEffect = debuff.Conf.TriggerVisualEffect;
					if (triggerEffect != null) {
						NotifyPlayVisualEffect(result.GetVisualEffect(triggerEffect, VisualEffect.Flag.PlayOnce));						
					}
					result.TakeEffect(Coordinator);
				}
			} else if (effect is ConfDebuffEffectCombineEffect) {
				using (var context = AllocContext(debuff, monster)) {
					ConfDebuffEffectCombineEffect combineEffect = effect as ConfDebuffEffectCombineEffect;
					foreach (var e in combineEffect.effects) {
						var subEffect = Config.Get<ConfDebuffEffect>(e.effect_id);
						// Any non-null sub-effect that passes its condition recurses, so nested
						// combine effects are followed, unlike the buff path, which casts only
						// one-shot sub-effects.
						if (subEffect != null && e.condition.Test(context)) {
							CastOneShotDebuff(subEffect, monster, debuff);
						}
					}
				}
			}
		}

		private void PlayPersistentEffect(int debuffid, int monsterIndex)
		{
			// The config is looked up by id; an unknown id sends no effect.
			var debuffConf = Config.Get<ConfDebuff>(debuffid);
			if (debuffConf == null) {
				return;
			}

			var existsEffect = debuffConf.ExistsVisualEffect;
			if (existsEffect != null) {
				var monsterIndexes = new DataIndexSet(monsterIndex);
				NotifyPlayVisualEffect(new VisualEffect(
					existsEffect,
					VisualEffect.Flag.AddPersist,
					monsters : monsterIndexes
				));
			}
		}

		private void StopPersistentEffect(int debuffid, int monsterIndex)
		{
			var debuffConf = Config.Get<ConfDebuff>(debuffid);
			if (debuffConf == null) {
				return;
			}

			var existsEffect = debuffConf.ExistsVisualEffect;
			if (existsEffect != null) {						
				var monsterIndexes = new DataIndexSet(monsterIndex);
				NotifyPlayVisualEffect(new VisualEffect(
						existsEffect,
						VisualEffect.Flag.RemovePersist,
						monsters : monsterIndexes
				));
			}
		}
		
		private ConditionDebuffContext AllocContext(DataDebuff debuff, DataMonster monster)
		{
			var context = ConditionDebuffContext.Alloc();
			context.debuff = debuff;
			context.monster = monster;
			context.player = PlayerMan.player;
			context.board = BoardMan.board;
			return context;
		}

		private void UpdatePropertyChangeDebuff(DataMonster monster)
		{
			// The map is reset to default first, so a monster without property change keeps
			// default values. Each property-change debuff then writes in; plain effects receive
			// debuff.round, while combine effects test their conditions against a context that is
			// allocated for every debuff but used only in that case.
			var change = MonsterMan.GetMonsterPropertyChangeMap(monster.serial);
			change.ResetToDefault();
			if (monster.HasPropertyChange()) {
				foreach (var debuff in monster.debuffList) {
					using (var context = AllocContext(debuff, monster)) {
						if (debuff.Conf.trigger_type == DebuffTriggerType.DEBUFF_TRIGGER_CHANGE_PROPERTY) {
							var effect = debuff.Conf.Effect;
							if (effect is ConfDebuffEffectChangeProperty) {
								(effect as ConfDebuffEffectChangeProperty).ChangeProperty(change, debuff.round);
							} else if (effect is ConfDebuffEffectCombineEffect) {
								(effect as ConfDebuffEffectCombineEffect).ChangeProperty(change, context);
							}
						}
					}
				}
			}
		}

		private void NotifyDebuffAdded(int monsterIndex, DataDebuff debuff)
		{
			if (OnDebuffAdded != null) {
				OnDebuffAdded.Invoke(monsterIndex, debuff);
			}
		}
		
		private void NotifyDebuffRemoved(int monsterIndex, int debuffId)
		{
			if (OnDebuffRemoved != null) {
				OnDebuffRemoved.Invoke(monsterIndex, debuffId);
			}
		}

		// visual effect
		private void NotifyPlayVisualEffect(VisualEffect effect)
		{
			if (OnPlayVisualEffect != null) {
				OnPlayVisualEffect.Invoke(effect);
			}
		}
	}
}
