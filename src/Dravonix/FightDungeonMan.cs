/*
 * Drives the order of a dungeon fight: battles, rounds, and when the other managers react. state
 * holds the battle index, both round counters and the outcome, and Start or Restore also publish
 * dungeon and state into the shared GameData fight record. StartDungeon opens a battle, NextRound
 * advances one round, and TryNextBattle moves on while no monster is alive, raising
 * OnAllBattleComplete once the index passes the last battle. InMonsterAction is true only around
 * monster and debuff steps and the board checks right after them.
 */
using System;
using System.Linq;

namespace Dravonix {
	public class FightDungeonMan : FightGameMan {
		public DataDungeon dungeon;
		public DataDungeonState state;

		public bool InMonsterAction { get; private set; }

		public event Action OnAllBattleComplete;
		public event Action<DataBattle, DataFightPlayer> OnBattleStarted;
		public event Action<DataBattle> OnBattleEnded;
		public event Action<int, DataSimpleArray<int>, DataSimpleArray<int>> OnRoundStarted;
		public event Action<DataDungeonState> OnRoundEnded;

		/// <summary>
		/// A new state is created here; GameData holds the same references, so later changes to
		/// state are visible there.
		/// </summary>
		public void Start(DataDungeon dungeon)
		{
			this.dungeon = dungeon;
			this.state = new DataDungeonState();

			Bean<GameData>.Instance.localfight.dungeon = this.dungeon;
			Bean<GameData>.Instance.localfight.state = this.state;
		}

		public void Restore(DataDungeonState state, DataDungeon d) {
			dungeon = d;
			this.state = state;
			Bean<GameData>.Instance.localfight.dungeon = this.dungeon;
			Bean<GameData>.Instance.localfight.state = this.state;
		}
		
		public bool StartDungeon()
		{
			state.state = DataDungeonState.State.NotFinished;

			CreateNextBattle();
			
			NotifyBattleStarted();

			// Both counters are set after CreateNextBattle, which replaces state.battle.
			state.round = 1;
			state.battle.round = 1;
			
			NotifyRoundStarted(state.round, GetCardSkillCds(), GetMonsterRounds());

			BuffMan.OnNewBattle();
			BoardMan.CheckBoard();
			
			// The board is checked after buffs react and again after monster born actions. This
			// method returns true on every call.
			InMonsterAction = true;
			DebuffMan.OnNewBattle();
			MonsterMan.DoMonsterBornActions();
			BoardMan.CheckBoard();
			InMonsterAction = false;

			return true;
		}

		public void WinDungeon()
		{
			state.state = DataDungeonState.State.Finish_Win;
		}
		
		public void LoseDungeon()
		{
			state.state = DataDungeonState.State.Failed;
		}

		public void ReviveDungeon()
		{
			state.state = DataDungeonState.State.NotFinished;
		}
		
		public void NextRound()
		{
			// Monsters act for the ending round before it is closed; counters then advance, the
			// player ages, and the new round start notice carries card skill cooldowns and monster
			// rounds before buffs and then debuffs react.
			InMonsterAction = true;
			MonsterMan.AddRound();
			BoardMan.CheckBoard();
			InMonsterAction = false;

			NotifyRoundEnded();

			state.round++;
			state.battle.round++;

			PlayerMan.AddRound();
			
			NotifyRoundStarted(state.round, GetCardSkillCds(), GetMonsterRounds());

			BuffMan.OnRoundStart();
			BoardMan.CheckBoard();

			InMonsterAction = true;
			DebuffMan.OnRoundStart();
			BoardMan.CheckBoard();
			InMonsterAction = false;

			PlayerMan.AttackIfAliveAndStoreFull();

			TryNextBattle();
		}
		
		public bool TryNextBattle()
		{
			bool next = false;
			// Loops while no monster is alive, so a battle whose monsters all die during its own
			// start steps is skipped at once. The loop stops when NextBattle reports the end. The
			// result is true whenever no monster was alive on entry.
			while (!MonsterMan.GetAliveMonsters().Any()) {
				next = true;
				
				if (!NextBattle()) {
					break;
				}
			}
			
			return next;
		}
		
		private bool NextBattle()
		{
			InMonsterAction = true;
			BoardMan.CheckBoard();	// 可能触发玩家buff，使怪物死亡
			InMonsterAction = false;
			
			NotifyRoundEnded();
			
			NotifyBattleEnded();

			// The next battle is created before the completion check; past the last battle,
			// state.battle becomes null.
			CreateNextBattle();

			// 最后一个战斗结束后，不进入下一个战斗
			if (!IsAllBattleComplete()) {
				// The start-of-battle heal is skipped only for the first battle.
				if (!IsFirstBattle()) {
					PlayerMan.BattleStartHealActionIfAlive();
				}

				NotifyBattleStarted();

				BuffMan.OnNewBattle();
				MonsterMan.OnNewBattle();
				
				BoardMan.CheckBoard();

				InMonsterAction = true;
				DebuffMan.OnNewBattle();
				MonsterMan.DoMonsterBornActions();
				BoardMan.CheckBoard();
				InMonsterAction = false;

				// The dungeon round keeps counting across battles while the battle round restarts:
				// a battle ending in dungeon round 5 leads to dungeon round 6, battle round 1.
				state.round++;
				state.battle.round = 1;

				NotifyRoundStarted(state.round, GetCardSkillCds(), GetMonsterRounds());

				PlayerMan.AddRound();

				BuffMan.OnRoundStart();
				BoardMan.CheckBoard();
				
				InMonsterAction = true;
				DebuffMan.OnRoundStart();
				BoardMan.CheckBoard();
				InMonsterAction = false;

				return true;
			} else {
				NotifyAllBattleComplete();
				return false;
			}
		}
		
		public DataDungeon.Drop GetDrop(int battleIndex)
		{
			// An index at or past the end returns null.
			if (battleIndex < dungeon.battleAndDrops.Count) {
				return dungeon.battleAndDrops[battleIndex].drop;
			}
			return null;
		}

		public int GetDungeonId()
		{
			return dungeon != null ? dungeon.dungeonId : 0;
		}
		
		public ConfDungeon GetDungeonConf()
		{
			return dungeon != null ? dungeon.ConfDungeon : null;
		}

		public int GetBattleCount()
		{
			return dungeon != null ? dungeon.BattleCount : 0;
		}
		
		public bool IsFirstBattle()
		{
			return state.battleIndex == 0;
		}

		public bool IsLastBattle()
		{
			// With 3 battles, the last one has index 2.
			return state.battleIndex == (GetBattleCount() - 1);
		}
		
		private bool IsAllBattleComplete()
		{
			// Uses >=, so an index equal to the battle count already means done.
			return state.battleIndex >= GetBattleCount();
		}

		public bool CanRevive()
		{
			return state.state == DataDungeonState.State.Failed && !IsReviveDisabled();
		}
		
		public bool IsFinishedOrKilled()
		{
			return state.state != DataDungeonState.State.NotFinished;
		}

		public bool IsReviveDisabled()
		{
			return dungeon.ConfDungeon.disable_revive;
		}
		
		private void CreateNextBattle()
		{
			// The index is incremented before the battle is built, so state.battleIndex always
			// names the current battle.
			state.battleIndex++;
			state.battle = CreateBattle(state.battleIndex);
		}
		
		private DataBattle CreateBattle(int index)
		{
			if (index < GetBattleCount()) {
				var battleAndDrop = dungeon.battleAndDrops[index];
				return new DataBattle(Random, battleAndDrop, index);
			}
			else {
				return null;
			}
		}
		
		private DataSimpleArray<int> GetCardSkillCds()
		{
			var cds = new DataSimpleArray<int>();
			foreach (var card in PlayerMan.player.cardList) {
				if (card != null) {
					// Slots are indexed by card index; null cards leave their slot untouched.
					cds[card.index] = card.skillcd;
				}
			}
			return cds;
		}

		private DataSimpleArray<int> GetMonsterRounds()
		{
			var monsterRounds = new DataSimpleArray<int>();
			foreach (var monster in state.battle.monsterList) {
				monsterRounds[monster.index] = monster.round;
			}
			return monsterRounds;
		}

		private void NotifyAllBattleComplete()
		{
			if (OnAllBattleComplete != null) {
				OnAllBattleComplete();
			}
		}
		
		private void NotifyBattleStarted()
		{
			if (OnBattleStarted != null) {
				OnBattleStarted.Invoke(state.battle, PlayerMan.player);
			}
		}

		private void NotifyBattleEnded()
		{
			if (OnBattleEnded != null) {
				OnBattleEnded.Invoke(state.battle);
			}
		}

		private void NotifyRoundStarted(int round, DataSimpleArray<int> cardRounds, DataSimpleArray<int> monsterRounds)
		{
			if (OnRoundStarted != null) {
				OnRoundStarted(round, cardRounds, monsterRounds);
			}
		}

		private void NotifyRoundEnded()
		{
			if (OnRoundEnded != null) {
				OnRoundEnded(state);
			}
		}
	}
}
