/*
 * Keeps the player's buffs during a fight: adding them, ageing and expiring them, clearing them on
 * fight events, and casting their effects. Trigger calls only queue matching buffs in queuedBuffs,
 * and ExecuteTriggeredBuffs later drains that queue and casts them, so the two calls work as a
 * pair. Property-changing buffs are never applied one by one: AddBuff, RemoveLastBuff,
 * OnRoundStart and CheckNeedClear rebuild the player's property change map from the whole buff
 * list and ask PlayerMan to notify only when something changed. Visual effects and add or remove
 * notices leave through events.
 */
using System;
using System.Collections.Generic;

namespace Dravonix {
	public class FightBuffMan : FightGameMan {
		/// <summary>
		/// Buffs collected by TriggerBuffs and waiting for ExecuteTriggeredBuffs. Each trigger call
		/// appends again, so the same buff can sit here more than once and will then be cast once
		/// per entry.
		/// </summary>
		private readonly List<BuffWithParam> queuedBuffs = new List<BuffWithParam>();

		public event Action<DataBuff> OnBuffAdded;
		public event Action<int> OnBuffRemoved;

		public event Action<VisualEffect> OnPlayVisualEffect;

		/// <summary>
		/// Only the pending queue is cleared; the buffs themselves live on PlayerMan.player and are
		/// not touched here.
		/// </summary>
		public override void Reset()
		{
			queuedBuffs.Clear();
		}

		/// <summary>
		/// An invalid buff is dropped with no event. Otherwise it is stored, its persistent effect
		/// starts, OnBuffAdded fires, and only then is the property map rebuilt, so listeners see
		/// the new buff before any property change notice.
		/// </summary>
		public void AddBuff(int buffId, int life)
		{
			DataBuff buff = new DataBuff(buffId, life);

			if (!buff.IsValid()) {
				return;
			}

			PlayerMan.player.AddBuff(buff);
			PlayPersistentEffect(buff);
			
			NotifyBuffAdded(buff);
			ApplyPropertyChange();
		}

		/// <summary>
		/// FindLastIndex picks the most recently appended match, so with two copies of buffId only
		/// the later one is removed. The property map is rebuilt even when no match is found.
		/// </summary>
		public void RemoveLastBuff(int buffId)
		{
			int index = PlayerMan.player.buffList.FindLastIndex(o => o.id == buffId);
			if (index != -1) {
				RemoveBuff(index);
			}

			ApplyPropertyChange();
		}

		/// <summary>
		/// Rebuilds and applies the property map without the notification that ApplyPropertyChange
		/// sends.
		/// </summary>
		public void InitPlayerPropertyChangeMap()
		{
			UpdatePlayerPropertyChangeMap();
			PlayerMan.ApplyPropertyChange();
		}

		private void ApplyPropertyChange()
		{
			var playerPropertyChanged = UpdatePlayerPropertyChangeMap();
			// PlayerMan.ApplyPropertyChange is the left operand of ||, so it runs on every call,
			// even when the tracker already reports a change.
			if (PlayerMan.ApplyPropertyChange() || playerPropertyChanged != PlayerPropertyChangeTracker.Changed.None) {
				PlayerMan.NotfiyPropertyChange();
			}
		}

		public void ExecuteTriggeredBuffs()
		{
			// The queue is copied and cleared before casting, so effects that trigger more buffs
			// append to a fresh queue instead of altering the list being enumerated; those new
			// entries wait for the next call.
			using (var buffsToExcute = TempList<BuffWithParam>.Alloc()) {
				foreach (var buff in queuedBuffs) {
					buffsToExcute.Add(buff);
				}
				queuedBuffs.Clear();

				foreach (var buff in buffsToExcute) { // execute oneshot buffs
					var effect = buff.buff.Conf.Effect;
					CastOneShotBuffEffect(buff, effect);
				}
			}
		}

		/// <summary>
		/// A null env_buffs array means no environment buffs. These buffs are added with no visual
		/// effect, no event and no property rebuild.
		/// </summary>
		public void InitEnvironmentBuff()
		{
			if (DungeonMan.dungeon.ConfDungeon.env_buffs != null) {
				foreach (var envBuffId in DungeonMan.dungeon.ConfDungeon.env_buffs) {
					AddPersistentBuff(envBuffId);
				}
			}
		}

		/// <summary>
		/// Only non-null cards with their leader skill enabled and a leader skill config
		/// contribute. Each buff keeps the card index, so its one-shot effects are later cast from
		/// that card.
		/// </summary>
		public void InitLeaderSkill()
		{
			for (int i = 0; i < PlayerMan.player.cardList.Count; i++) {
				DataFightCard card = PlayerMan.player.cardList[i];
				if (card != null && DataFightCard.IsCardLeaderSkillEnabled(card.index)) {
					ConfLeaderSkill leaderSkill = card.LeaderSkill;
					if (leaderSkill == null) {
						continue;
					}
					for (int j = 0; j < leaderSkill.buff_ids.Length; j += 1) {
						int buffId = leaderSkill.buff_ids[j];
						// A buff id of 0 marks an empty slot and is skipped, which keeps the
						// assert in AddLeaderSkillBuff from firing.
						if (buffId == 0) {
							continue;
						}
						AddLeaderSkillBuff(buffId, card.index);
					}
				}
			}
		}

		/// <summary>
		/// The order is age, cast, then expire: a buff that NeedClear reports after this round's
		/// AddRound still gets its round-start cast if CanCast allows it.
		/// </summary>
		public void OnRoundStart()
		{
			foreach (var buff in PlayerMan.player.buffList) {
				buff.AddRound();
			}

			ExecuteRoundStartBuff();

			// Expired buffs are collected first because RemoveBuff changes buffList, which cannot
			// happen while it is being enumerated.
			using (var buffsToRemove = TempList<DataBuff>.Alloc()) {
				foreach (var buff in PlayerMan.player.buffList) {
					if (buff.NeedClear()) {
						buffsToRemove.Add(buff);
					}
				}

				foreach (var buff in buffsToRemove) {
					RemoveBuff(buff);
				}
			}
			
			ApplyPropertyChange();
		}

		public void OnPlayerAttack()
		{
			CheckNeedClear(BuffClearFlag.BUFF_CLEAR_FLAG_ON_ATTACK);
		}

		public void OnPlayerDamaged()
		{
			CheckNeedClear(BuffClearFlag.BUFF_CLEAR_FLAG_ON_DAMAGE);
		}
		
		public void OnNewBattle()
		{
			CheckNeedClear(BuffClearFlag.BUFF_CLEAR_FLAG_ON_NEW_BATTLE);
		}

		public void OnBoardReset()
		{
			CheckNeedClear(BuffClearFlag.BUFF_CLEAR_FLAG_BOARD_RESET);
		}
		
		/// <summary>
		/// Resends AddPersist for every current buff without changing any state.
		/// </summary>
		public void ShowExistVisualEffect()
		{
			foreach (var buff in PlayerMan.player.buffList) {
				PlayPersistentEffect(buff);
			}
		}

		public void TriggerBuffs(BuffTriggerType triggerType)
		{
			// collect buffs. do not cast buff effect here.
			foreach (var buff in PlayerMan.player.buffList) {
				// The configured trigger type is mapped through GetOp before the comparison, so
				// several configured types can match one trigger.
				if (BuffTriggerTypeOps.GetOp(buff.Conf.buff_trigger_type) == triggerType) {
					queuedBuffs.Add(new BuffWithParam(buff));
				}
			}
		}

		public void TriggerBuffs(BuffTriggerWithParam trigger)
		{
			// collect buffs. do not cast buff effect here.
			foreach (var buff in PlayerMan.player.buffList) {
				if (BuffTriggerTypeOps.GetOp(buff.Conf.buff_trigger_type) == trigger.type) {
					// The trigger cell travels with the buff and is passed to Prepare when the
					// effect is cast.
					queuedBuffs.Add(new BuffWithParam(buff, trigger.cell));
				}
			}
		}

		/// <summary>
		/// Unlike AddBuff, no life is given, and no effect, event or property rebuild follows.
		/// </summary>
		private void AddPersistentBuff(int buffId)
		{
			var buff = new DataBuff {
				id = buffId,
				isPersistent = true,
			};
			if (buff.IsValid()) {
				PlayerMan.player.AddBuff(buff);
			}
		}
		
		private void AddLeaderSkillBuff(int buffId, int cardIndex)
		{
			Global.Assert(buffId != 0);
			var buff = new DataBuff {
				id = buffId,
				isPersistent = true,
				isLeaderSkill = true,
				cardIndex = cardIndex
			};
			if (buff.IsValid()) {
				PlayerMan.player.AddBuff(buff);
			}
		}

		private void RemoveBuff(DataBuff buff)
		{
			int index = PlayerMan.player.buffList.IndexOf(buff);
			if (index != -1) {
				RemoveBuff(index);
			}
		}

		/// <summary>
		/// The persistent effect is stopped while the buff is still at hand, then it is removed and
		/// OnBuffRemoved carries only its id. Callers rebuild the property map themselves.
		/// </summary>
		private void RemoveBuff(int buffIndex)
		{
			var buff = PlayerMan.player.buffList[buffIndex];
			StopPersistentEffect(buff);
			PlayerMan.player.buffList.RemoveAt(buffIndex);
			NotifyBuffRemoved(buff.id);
		}

		private void CheckNeedClear(BuffClearFlag flag)
		{
			// Buffs are collected first and removed afterwards, since RemoveBuff edits the list
			// being scanned; the property map is rebuilt only if at least one buff went.
			var buffsToRemove = new List<DataBuff>();

			foreach (var buff in PlayerMan.player.buffList) {
				if (buff.Conf.CanClearByFlag(flag)) {
					buffsToRemove.Add(buff);
				}
			}

			foreach (var buff in buffsToRemove) {
				RemoveBuff(buff);
			}

			if (buffsToRemove.Count > 0) {
				ApplyPropertyChange();
			}
		}

		private void PlayPersistentEffect(DataBuff buff)
		{
			if (buff == null || buff.Conf == null) {
				return;
			}
			
			var existsEffect = buff.Conf.ExistsVisualEffect;
			if (existsEffect != null) {
				// The effect targets every non-null card, not only the card that owns the buff.
				var cardIndexes = GetCardIndexes();
				NotifyPlayVisualEffect(new VisualEffect(
					existsEffect,
					VisualEffect.Flag.AddPersist,
					cards : cardIndexes
				));
			}
		}
		
		private void StopPersistentEffect(DataBuff buff)
		{
			if (buff == null || buff.Conf == null) {
				return;
			}
			
			var existsEffect = buff.Conf.ExistsVisualEffect;
			if (existsEffect != null) {
				var cardIndexes = GetCardIndexes();
				NotifyPlayVisualEffect(new VisualEffect(
						existsEffect,
						VisualEffect.Flag.RemovePersist,
						cards : cardIndexes
				));
			}
		}

		private void ExecuteRoundStartBuff()
		{
			// Iterates a clone because casting can add or remove buffs on the player. Leader skill
			// buffs are skipped once PlayerMan.IsPlayerOver reports true.
			using (var buffs = CollectionUtils.AllocClone(PlayerMan.player.buffList)) {
				foreach (var buff in buffs) {
					if (BuffTriggerTypeOps.GetOp(buff.Conf.buff_trigger_type) == BuffTriggerType.BUFF_TRIGGER_ROUND_START
						&& buff.CanCast()) {
						if (buff.isLeaderSkill && PlayerMan.IsPlayerOver()) {
							continue;
						}

						CastOneShotBuffEffect(new BuffWithParam(buff), buff.Conf.Effect);
					}
				}
			}
		}

		// oneshot buff means buff that can be cast.
		private void CastOneShotBuffEffect(BuffWithParam buffWithParam, ConfBuffEffect effect)
		{
			var buff = buffWithParam.buff;
			if (buff == null) {
				return;
			}
			
			if (effect is ConfBuffEffectOneShot) {
				ConfBuffEffectOneShot buffEffect = effect as ConfBuffEffectOneShot;

				// The effect is cast from the card at the buff's cardIndex; with no card there,
				// nothing happens. The trigger visual plays only when the prepared result has an
				// effect, and before TakeEffect runs.
				var card = PlayerMan.player.GetCard(buff.cardIndex);
				if (card != null) {
					var result = buffEffect.Cast(card);
					result.Prepare(Random, BoardMan.board, PlayerMan.player, DungeonMan.state, buffWithParam.cell);
					if (result.HasEffect) {
						var triggerEffect = buff.Conf.TriggerVisualEffect;
						if (triggerEffect != null) {
							NotifyPlayVisualEffect(result.GetVisualEffect(triggerEffect, VisualEffect.Flag.PlayOnce));	
						}
						result.TakeEffect(Coordinator);
					}
				}
			} else if (effect is ConfBuffEffectCombineEffect) {
				ConfBuffEffectCombineEffect combineEffect = effect as ConfBuffEffectCombineEffect;
				using (ConditionBuffContext context = AllocContext(buff)) {
					foreach (var e in combineEffect.effects) {
						var subEffect = Config.Get<ConfBuffEffect>(e.effect_id);
						// Only one-shot sub-effects whose condition passes are cast, so a nested
						// combine effect is never followed here. Each sub-cast gets a new
						// BuffWithParam without the original trigger cell.
						if (subEffect is ConfBuffEffectOneShot && e.condition.Test(context)) {
							CastOneShotBuffEffect(new BuffWithParam(buff), subEffect);
						}
					}
				}
			}
		}

		// Return changed or not.
		private PlayerPropertyChangeTracker.Changed UpdatePlayerPropertyChangeMap()
		{
			// Begin records the map before it is reset and rebuilt from every property-change
			// buff, and End compares against that record. Rebuilding from scratch means a removed
			// buff's contribution disappears without any undo step.
			var tracker = new PlayerPropertyChangeTracker();
			var change = PlayerMan.GetPlayerPropertyChangeMap();
			tracker.Begin(change);
			change.Reset();
			foreach (var buff in PlayerMan.player.buffList) {
				if (BuffTriggerTypeOps.GetOp(buff.Conf.buff_trigger_type) == BuffTriggerType.BUFF_TRIGGER_CHANGE_PROPERTY) {
					ApplyPlayerPropertyChange(change, buff, buff.Conf.Effect);
				}
			}
			return tracker.End(change);
		}

		private void ApplyPlayerPropertyChange(PlayerPropertyChangeMap change, DataBuff buff, ConfBuffEffect effect)
		{
			// Persistent effects write into the map; combine effects test each condition and then
			// recurse, so nested combines are followed here. Other effect types add nothing.
			if (effect is ConfBuffEffectPersistent) {
				ConfBuffEffectPersistent buffEffect = effect as ConfBuffEffectPersistent;
				buffEffect.ChangePlayerProperty(change);
			} else if (effect is ConfBuffEffectCombineEffect) { // combine effect. get effect one by one.
				ConfBuffEffectCombineEffect combineEffect = effect as ConfBuffEffectCombineEffect;
				using (ConditionBuffContext context = AllocContext(buff)) {
					foreach (var e in combineEffect.effects) {
						if (e.condition.Test(context)) {
							var subEffect = Config.Get<ConfBuffEffect>(e.effect_id);
							ApplyPlayerPropertyChange(change, buff, subEffect);
						}
					}
				}
			}
		}

		/// <summary>
		/// The context comes from a pool; every caller here wraps it in using so it is returned.
		/// </summary>
		private ConditionBuffContext AllocContext(DataBuff buff)
		{
			var context = ConditionBuffContext.Alloc();
			context.buff = buff;
			context.player = PlayerMan.player;
			context.board = BoardMan.board;
			return context;
		}

		private void NotifyBuffAdded(DataBuff buff)
		{
			// A null check means a missing subscriber is not an error.
			if (OnBuffAdded != null) {
				OnBuffAdded(buff);
			}
		}
		private void NotifyBuffRemoved(int buffId)
		{
			if (OnBuffRemoved != null) {
				OnBuffRemoved(buffId);
			}
		}

		// visual effect
		private void NotifyPlayVisualEffect(VisualEffect effect)
		{
			if (OnPlayVisualEffect != null) {
				OnPlayVisualEffect.Invoke(effect);
			}
		}

		private DataIndexSet GetCardIndexes()
		{
			var cardIndexes = new DataIndexSet();
			foreach (var card in PlayerMan.player.cardList) {
				if (card != null) {
					// The set is rebuilt from Add's return value, so the result has to be
					// reassigned each time.
					cardIndexes = cardIndexes.Add(card.index);
				}
			}
			return cardIndexes;
		}
	}
}
