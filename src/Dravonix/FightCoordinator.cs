/*
 * Turns the events raised by the fight managers (board, player, monster, buff, debuff, skill,
 * dungeon, star) into IStep objects, publishes them through OnAddActionStep, and forwards outside
 * requests to the right manager. StartDungeon or RestoreDungeon first clears any pending state,
 * then emits the opening step, and only then subscribes the listeners. Cell removals are batched:
 * removal steps build up during one board removal step and are emitted together in
 * OnAfterCellRemoveStep. Buff and debuff triggers caused by removed, weakened or special cells are
 * queued in two lists and fired in OnAfterCellRemove. Win and loss depend on the dungeon mode, and
 * winning unsubscribes every listener.
 */
using System;
using System.Collections.Generic;
namespace Dravonix
{
	/// <summary>
	/// Holds the managers it is given but does not own their lifetime; it only subscribes to and
	/// unsubscribes from their events.
	/// </summary>
	public class FightCoordinator
	{
		/// <summary>
		/// The only output of the coordinator. Every step goes out through AddActionStep in the
		/// order the handlers run, so subscribers see game events in sequence.
		/// </summary>
		public event Action<IStep> OnAddActionStep;

		/// <summary>
		/// Collects every normal tuple removed within one board removal step.
		/// BeforeCellTupleNormalRemove creates it when first needed, and OnAfterCellRemoveStep
		/// emits it and sets it back to null.
		/// </summary>
		private StepRemoveCells removeCellStep;

		/// <summary>
		/// Collects special-cell removals within one removal step. It follows the same create, emit
		/// and null cycle as removeCellStep.
		/// </summary>
		private StepRemoveSpecialCells removeSpecialCellStep;

		/// <summary>
		/// Unlike the other two removal steps, each non-empty skill removal replaces this with a
		/// new StepSkillRemoveCells instead of adding to it. It is emitted and nulled in
		/// OnAfterCellRemoveStep.
		/// </summary>
		private StepSkillRemoveCells skillRemoveCellStep;

		/// <summary>
		/// Merges store attacks reported by the player manager. It is emitted after the removal
		/// steps in OnAfterCellRemoveStep and cleared by InitPlayer.
		/// </summary>
		private StepStoreAttack storeAttack;

		private readonly FightDungeonMan dungeonMan;

		private readonly FightBoardMan boardMan;

		private readonly FightPlayerMan playerMan;

		private readonly FightSkillMan skillMan;

		private readonly FightBuffMan buffMan;

		private readonly FightDebuffMan debuffMan;

		private readonly FightMonsterMan monsterMan;

		private readonly FightStarMan starMan;

		/// <summary>
		/// Buff triggers queued by cell removal, weakening and structural patterns, each paired
		/// with its cell. Duplicates are kept: three moving cells queue three ANY_DIRECTION
		/// entries, and each one fires.
		/// </summary>
		private readonly List<BuffTriggerWithParam> buffAfterRemove = new List<BuffTriggerWithParam>();

		/// <summary>
		/// Debuff triggers queued in the same places as buffAfterRemove but without a cell. They
		/// are fired against all monsters in OnAfterCellRemove.
		/// </summary>
		private readonly List<DebuffTriggerType> debuffAfterRemove = new List<DebuffTriggerType>();

		/// <summary>
		/// Set by OnBeforeMonsterAction and cleared by OnAfterMonsterAction. While this or
		/// dungeonMan.InMonsterAction is true, cell removals skip playerMan.RemoveCellAction, so
		/// monster-caused removals do not count as player actions.
		/// </summary>
		public bool inMonsterAction;

		/// <summary>
		/// Only stores the managers. No events are subscribed until StartDungeon or RestoreDungeon
		/// calls InitListeners.
		/// </summary>
		public FightCoordinator(FightDungeonMan dungeonMan, FightBoardMan boardMan, FightPlayerMan playerMan, FightSkillMan skillMan, FightBuffMan buffMan, FightDebuffMan debuffMan, FightMonsterMan monsterMan, FightStarMan starMan)
		{
			this.dungeonMan = dungeonMan;
			this.boardMan = boardMan;
			this.playerMan = playerMan;
			this.skillMan = skillMan;
			this.buffMan = buffMan;
			this.debuffMan = debuffMan;
			this.monsterMan = monsterMan;
			this.starMan = starMan;
		}

		/// <summary>
		/// Rebuilds the view from saved dungeon data instead of starting a new one, so no
		/// environment or leader buffs are added here.
		/// </summary>
		public void RestoreDungeon(DataDungeon dungeon)
		{
			this.InitCoordinator();
			this.buffMan.InitPlayerPropertyChangeMap();
			// The restore step is emitted before InitListeners, so it always comes before any step
			// produced by the calls below.
			this.AddActionStep(new StepRestoreDungeon(dungeon, this.playerMan.player, this.boardMan.board, this.dungeonMan.state, this.starMan.statistics, this.playerMan.ShowLowHpAlert(0L, true)));
			// Listeners are attached only now. Anything the managers raise before this line does
			// not become a step.
			this.InitListeners();
			// Runs after subscription so that whatever the player manager raises here reaches this
			// coordinator and turns into steps.
			this.playerMan.NotfiyPropertyChange();
			this.buffMan.ShowExistVisualEffect();
			this.debuffMan.ShowExistVisualEffect();
		}

		/// <summary>
		/// Builds the opening buffs before subscribing, so buffs added by InitEnvironmentBuff or
		/// InitLeaderSkill produce no StepAddBuff. Their visuals come from ShowExistVisualEffect
		/// instead. The dungeon parameter is used only for the disable_leader_skill check; the
		/// start step reads dungeonMan.dungeon.
		/// </summary>
		public void StartDungeon(DataDungeon dungeon, bool restart)
		{
			this.InitCoordinator();
			this.buffMan.InitEnvironmentBuff();
			// When the dungeon config sets disable_leader_skill, leader skills are left out
			// entirely for this run.
			if (!dungeon.ConfDungeon.disable_leader_skill)
			{
				this.buffMan.InitLeaderSkill();
			}
			// ResetMaxHp is called both before and after InitPlayerPropertyChangeMap. Keep both
			// calls if the order of these steps changes.
			this.playerMan.ResetMaxHp();
			this.buffMan.InitPlayerPropertyChangeMap();
			this.playerMan.ResetMaxHp();
			this.AddActionStep(new StepStartDungeon(this.dungeonMan.dungeon, this.playerMan.player, this.boardMan.board, this.dungeonMan.state, restart));
			this.InitListeners();
			this.buffMan.ShowExistVisualEffect();
			// Called last, after the listeners are attached, so battle-start and round-start
			// events raised while starting become steps.
			this.dungeonMan.StartDungeon();
		}

		/// <summary>
		/// Drops pending removal steps, queued triggers and any merged store attack left from an
		/// earlier run before a start or restore.
		/// </summary>
		private void InitCoordinator()
		{
			this.InitBoard();
			this.InitPlayer();
		}

		/// <summary>
		/// Does nothing when the player has no store. Otherwise the player manager attacks with the
		/// store and clears it.
		/// </summary>
		public void CardAttackAndClearStore()
		{
			if (this.playerMan.player.HasStore())
			{
				this.playerMan.AttackAndClearStore();
			}
		}

		/// <summary>
		/// Pairs each monster, in the enumeration order of the set, with the entry at the same
		/// position in attacksOnIndex. The list needs at least as many entries as the set has
		/// monsters. All damage is applied first and end-of-monster checks come after, so one death
		/// cannot affect another hit in the same call.
		/// </summary>
		public void AttackMonsters(CellType cellType, DataIndexSet monsters, List<long> attacksOnIndex, bool ignoreDefense)
		{
			DataIndexSet damagedMonsters = new DataIndexSet();
			// Counts every monster, including skipped ones, so the list stays aligned. With
			// monsters {0,2,3} and attacks [10,0,5], monster 0 takes 10, monster 2 is skipped and
			// monster 3 takes 5.
			int position = 0;
			foreach (int monsterIndex in monsters)
			{
				DataMonster monster = this.monsterMan.GetMonster(monsterIndex);
				long attack = attacksOnIndex[position];
				// A zero attack or a dead monster is skipped and not added to damagedMonsters, so
				// it gets no CheckMonsterOver.
				if (attack != 0L && monster.IsAlive)
				{
					this.monsterMan.DamageMonster(monster, cellType, attack, ignoreDefense);
					// Add returns the set that is kept, so its result is assigned back; calling it
					// without the assignment would lose the index.
					damagedMonsters = damagedMonsters.Add(monsterIndex);
				}
				position++;
			}
			// Second pass: only monsters that actually took damage are checked, each once.
			foreach (int monsterIndex in damagedMonsters)
			{
				this.monsterMan.CheckMonsterOver(this.monsterMan.GetMonster(monsterIndex));
			}
		}

		public void KillMonster(int monsterIndex)
		{
			this.monsterMan.KillMonster(monsterIndex);
		}

		public void HealMonster(int monsterIndex, long heal)
		{
			this.monsterMan.AddMonsterHp(monsterIndex, heal);
		}

		public void ChangeMonsterModel(int monsterIndex, string model)
		{
			this.monsterMan.ChangeMonsterModel(monsterIndex, model);
		}

		public void HurtPlayer(long atk, CellType atkCellType)
		{
			this.playerMan.Hurt(atk, atkCellType);
		}

		public void HurtPlayerIgnoreDefense(long atk)
		{
			this.playerMan.HurtIgnoreDefense(atk);
		}

		public void AddBuff(int buffId, int life)
		{
			this.buffMan.AddBuff(buffId, life);
		}

		/// <summary>
		/// Removes only the last instance of the buff id, so stacked copies of the same buff
		/// remain.
		/// </summary>
		public void RemoveBuff(int buffId)
		{
			this.buffMan.RemoveLastBuff(buffId);
		}

		public void AddDebuff(int monsterIndex, int debuffId, int life)
		{
			this.debuffMan.AddDebuff(this.monsterMan.GetMonster(monsterIndex), debuffId, life);
		}

		/// <summary>
		/// Like AddDebuff, looks up the monster by index and removes only its last debuff with that
		/// id.
		/// </summary>
		public void RemoveDebuff(int monsterIndex, int debuffId)
		{
			this.debuffMan.RemoveLastDebuff(this.monsterMan.GetMonster(monsterIndex), debuffId);
		}

		public void ChangeCells(DataCellPosSet cellList, CellType toCellType, CellState toCellState)
		{
			this.boardMan.ChangeCells(cellList, toCellType, toCellState);
		}

		public void ChangeCells(List<DataCellPos> cellList, List<CellType> toCellType, List<CellState> toCellState)
		{
			this.boardMan.ChangeCells(cellList, toCellType, toCellState);
		}

		public void HealPlayer(long hpChange)
		{
			this.playerMan.Heal(hpChange);
		}

		public void RemoveCellBySkill(DataCellPosSet cells, CellRemoveStyle removeStyle)
		{
			this.boardMan.RemoveCellBySkill(cells, removeStyle);
		}

		public void SingleMonsterAction(int monsterIndex, MonsterActionCastType type)
		{
			this.monsterMan.DoSingleMonsterAction(this.monsterMan.GetMonster(monsterIndex), type);
		}

		public void DirectCastMonsterAction(int monsterIndex, int actionId, MonsterActionCastType type)
		{
			// Resolves the action from config by id and casts it directly on the indexed monster.
			this.monsterMan.DirectCastMonsterAction(this.monsterMan.GetMonster(monsterIndex), Config.Get<ConfMonsterAction>(actionId, true), type);
		}

		/// <summary>
		/// Only detaches listeners. Pending steps and queued triggers stay until the next
		/// StartDungeon or RestoreDungeon clears them.
		/// </summary>
		public void Reset()
		{
			this.RemoveListeners();
		}

		public void ShowFloatInfo(string info)
		{
			this.AddActionStep(new StepFloatTextInfo(info));
		}

		/// <summary>
		/// Emits a step that waits for the given lock reason. It is queued in order like any other
		/// step.
		/// </summary>
		public void WaitUnlock(FightAniLockReason flag)
		{
			this.AddActionStep(new StepWaitUnlock(flag));
		}

		/// <summary>
		/// Resets removal batching state. The trigger lists are cleared too, so triggers left from
		/// an aborted removal never fire in a new run.
		/// </summary>
		private void InitBoard()
		{
			this.removeCellStep = null;
			this.removeSpecialCellStep = null;
			this.skillRemoveCellStep = null;
			this.buffAfterRemove.Clear();
			this.debuffAfterRemove.Clear();
		}

		/// <summary>
		/// Emits the reset step first, then fires the cleared or not-cleared trigger on buffs and
		/// on every monster's debuffs, and executes both at once. The queued after-remove lists are
		/// not used on this path.
		/// </summary>
		private void OnBoardReset(bool isClear, DataBoard board, DataCellPosSet remove)
		{
			// Passes the board config's disable_drop flag to the step, so whether cells drop after
			// the reset follows the board config.
			this.AddActionStep(new StepResetBoard(board, board.Conf.disable_drop, remove));
			if (isClear)
			{
				this.buffMan.TriggerBuffs(BuffTriggerType.BUFF_TRIGGER_RESET_CLEARED);
				this.debuffMan.TriggerAllMonsterDebuffs(DebuffTriggerType.DEBUFF_TRIGGER_RESET_CLEARED);
			}
			else
			{
				this.buffMan.TriggerBuffs(BuffTriggerType.BUFF_TRIGGER_RESET_NOT_CLEARED);
				this.debuffMan.TriggerAllMonsterDebuffs(DebuffTriggerType.DEBUFF_TRIGGER_RESET_NOT_CLEARED);
			}
			// Buffs run before debuffs, the same order used in OnAfterCellRemove and OnCardAttack.
			this.buffMan.ExecuteTriggeredBuffs();
			this.debuffMan.ExecuteTriggeredDebuffs();
		}

		private void OnCellTypeChanged(List<DataCell> dataCells)
		{
			this.AddActionStep(new StepChangeCells(dataCells));
		}

		/// <summary>
		/// Weakening only queues a trigger, and only for locked cells. It fires with the other
		/// queued triggers in OnAfterCellRemove.
		/// </summary>
		private void OnCellWeaken(DataCell cell)
		{
			this.TriggerByCellWeaken(cell);
		}

		private void OnCellDroppedAndGenerated(List<CellDropGroup> dropGroups, DataCellPosSet generated)
		{
			// Create can return null, and then no step is emitted.
			StepDropAndGenerateCells stepDropAndGenerateCells = StepDropAndGenerateCells.Create(dropGroups, generated, this.boardMan.board);
			if (stepDropAndGenerateCells != null)
			{
				this.AddActionStep(stepDropAndGenerateCells);
			}
		}

		private void OnCellSwapped(List<DataCellPosPair> pos)
		{
			// A null result from Create means there is nothing to show, so no step is added.
			StepSwapCells stepSwapCells = StepSwapCells.Create(pos);
			if (stepSwapCells != null)
			{
				this.AddActionStep(stepSwapCells);
			}
		}

		/// <summary>
		/// Subscribed so every removal event has a handler, but it does nothing.
		/// </summary>
		private void OnBeforeCellRemove()
		{
		}

		/// <summary>
		/// Fires every queued buff trigger in queue order, then every queued debuff trigger on all
		/// monsters, then executes both.
		/// </summary>
		private void OnAfterCellRemove()
		{
			foreach (BuffTriggerWithParam trigger in this.buffAfterRemove)
			{
				this.buffMan.TriggerBuffs(trigger);
			}
			foreach (DebuffTriggerType debuffTrigger in this.debuffAfterRemove)
			{
				this.debuffMan.TriggerAllMonsterDebuffs(debuffTrigger);
			}
			// The lists are cleared before the Execute calls. Anything queued while those run
			// stays for the next OnAfterCellRemove instead of being dropped here.
			this.buffAfterRemove.Clear();
			this.debuffAfterRemove.Clear();
			this.buffMan.ExecuteTriggeredBuffs();
			this.debuffMan.ExecuteTriggeredDebuffs();
		}

		private void OnBeforeCellRemoveStep()
		{
			// Marks the start of one removal step for the star manager before any tuple handler
			// calls starMan.RemoveCell.
			this.starMan.BeginCellRemoveStep();
		}

		/// <summary>
		/// Emits the batched steps in a fixed order: normal removals, special removals, skill
		/// removal, then store attack. Each is nulled so the next removal step starts empty.
		/// </summary>
		private void OnAfterCellRemoveStep()
		{
			if (this.removeCellStep != null)
			{
				this.AddActionStep(this.removeCellStep);
				this.removeCellStep = null;
			}
			if (this.removeSpecialCellStep != null)
			{
				this.AddActionStep(this.removeSpecialCellStep);
				this.removeSpecialCellStep = null;
			}
			if (this.skillRemoveCellStep != null)
			{
				this.AddActionStep(this.skillRemoveCellStep);
				this.skillRemoveCellStep = null;
			}
			if (this.storeAttack != null)
			{
				this.AddActionStep(this.storeAttack);
				this.storeAttack = null;
			}
		}

		/// <summary>
		/// Reads each cell's state from the live board, so it must run before the board clears
		/// those positions, which is why the tuple handlers call it. A MOVE_LEFT cell queues two
		/// buff and two debuff triggers (direction plus ANY_DIRECTION). FREEZE queues one of each.
		/// Other states queue nothing.
		/// </summary>
		private void TriggerBySpecialCellRemove(DataCellPosSet cells)
		{
			foreach (DataCellPos dataCellPos in cells)
			{
				DataCell cell = this.boardMan.board.GetCell(dataCellPos);
				switch (cell.state)
				{
				case CellState.CELL_STATE_MOVE_LEFT:
					this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_MOVE_LEFT, cell));
					this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION, cell));
					this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_MOVE_LEFT);
					this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION);
					break;
				case CellState.CELL_STATE_MOVE_RIGHT:
					this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_MOVE_RIGHT, cell));
					this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION, cell));
					this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_MOVE_RIGHT);
					this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION);
					break;
				case CellState.CELL_STATE_MOVE_UP:
					this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_MOVE_UP, cell));
					this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION, cell));
					this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_MOVE_UP);
					this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION);
					break;
				case CellState.CELL_STATE_MOVE_DOWN:
					this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_MOVE_DOWN, cell));
					this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION, cell));
					this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_MOVE_DOWN);
					this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_MOVE_ANY_DIRECTION);
					break;
				case CellState.CELL_STATE_FREEZE:
					this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_FREEZE, cell));
					this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_FREEZE);
					break;
				}
			}
		}

		/// <summary>
		/// Used for the cell that set off a special removal: moving cells queue LEAVE triggers
		/// instead of REMOVE ones. Any other state queues something only when the cell type is
		/// DROP_BOTTOM.
		/// </summary>
		private void TriggerBySpecialCellTriggered(DataCell cell)
		{
			switch (cell.state)
			{
			case CellState.CELL_STATE_MOVE_LEFT:
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_LEAVE_MOVE_LEFT, cell));
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION, cell));
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_LEAVE_MOVE_LEFT);
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION);
				return;
			case CellState.CELL_STATE_MOVE_RIGHT:
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_LEAVE_MOVE_RIGHT, cell));
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION, cell));
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_LEAVE_MOVE_RIGHT);
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION);
				return;
			case CellState.CELL_STATE_MOVE_UP:
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_LEAVE_MOVE_UP, cell));
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION, cell));
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_LEAVE_MOVE_UP);
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION);
				return;
			case CellState.CELL_STATE_MOVE_DOWN:
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_LEAVE_MOVE_DOWN, cell));
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION, cell));
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_LEAVE_MOVE_DOWN);
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_LEAVE_MOVE_ANY_DIRECTION);
				return;
			default:
			{
				if (cell.type != CellType.CELL_TYPE_DROP_BOTTOM)
				{
					return;
				}
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_DROP_BOTTOM, cell));
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_DROP_BOTTOM);
				return;
			}
			}
		}

		/// <summary>
		/// Only a locked cell queues the unlock triggers. Weakening a cell in any other state
		/// queues nothing.
		/// </summary>
		private void TriggerByCellWeaken(DataCell cell)
		{
			if (cell.state != CellState.CELL_STATE_LOCKED)
			{
				return;
			}
			this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_UNLOCK, cell));
			this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_UNLOCK);
		}

		/// <summary>
		/// The trigger cell is built from the pattern's color and position with NORMAL state, not
		/// read from the board, so buffs see the pattern and not the board cell.
		/// </summary>
		private void TriggerByStructuralRemove(BoardStyleRemove remove)
		{
			DataCell cell = new DataCell(remove.color, CellState.CELL_STATE_NORMAL, remove.pos.Row, remove.pos.Col);
			switch (remove.type)
			{
			case StyleJoinType.STYLE_CROSS:
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_CROSS, cell));
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_CROSS);
				return;
			// A five-in-a-row also queues the four triggers, so anything reacting to a four fires
			// on a five as well.
			case StyleJoinType.STYLE_JOIN5:
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_5, cell));
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_5);
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_4, cell));
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_4);
				return;
			case StyleJoinType.STYLE_JOIN4:
				this.buffAfterRemove.Add(new BuffTriggerWithParam(BuffTriggerType.BUFF_TRIGGER_REMOVE_4, cell));
				this.debuffAfterRemove.Add(DebuffTriggerType.DEBUFF_TRIGGER_REMOVE_4);
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Merges every normal tuple of one removal step into one StepRemoveCells. Combo and
		/// cookRemoved are overwritten each time, so the emitted step carries the last tuple's
		/// combo and the latest statistics value.
		/// </summary>
		private void BeforeCellTupleNormalRemove(DataCellPosSet remove, int combo)
		{
			this.starMan.RemoveCell(remove);
			if (this.removeCellStep == null)
			{
				this.removeCellStep = new StepRemoveCells();
			}
			this.removeCellStep.AddCells(remove);
			this.removeCellStep.Combo = combo;
			this.removeCellStep.cookRemoved = Bean<FightServer>.Instance.GetStatistics().cookRemoved;
			// Removals during a monster action, by either flag, do not feed the player's removal
			// action.
			if (!this.inMonsterAction && !this.dungeonMan.InMonsterAction)
			{
				this.playerMan.RemoveCellAction(true, this.boardMan.board, remove, combo);
			}
			// Runs after the player action but before the board removes the cells, while their
			// states can still be read.
			this.TriggerBySpecialCellRemove(remove);
		}

		/// <summary>
		/// Unlike tuple removals, the style step is emitted at once and not batched. Each pattern
		/// then queues its triggers for OnAfterCellRemove.
		/// </summary>
		private void OnCellRemoveStyleAction(List<BoardStyleRemove> list)
		{
			this.AddActionStep(new StepRemoveStyle(list));
			foreach (BoardStyleRemove styleRemove in list)
			{
				this.TriggerByStructuralRemove(styleRemove);
			}
		}

		/// <summary>
		/// Adds each special tuple to one batched step. The triggering cell gets LEAVE or
		/// DROP_BOTTOM triggers, and the rest of the set, excluding the triggering cell's position,
		/// gets REMOVE triggers, so that cell is not counted twice.
		/// </summary>
		private void OnCellTupleSpeicallRemoved(DataCell cell, DataCellPosSet cellPosSet, CellRemoveStyle style, int combo)
		{
			this.starMan.RemoveCell(cellPosSet);
			if (this.removeSpecialCellStep == null)
			{
				this.removeSpecialCellStep = new StepRemoveSpecialCells();
			}
			this.removeSpecialCellStep.Add(cell, style, cellPosSet);
			this.removeSpecialCellStep.cookRemoved = Bean<FightServer>.Instance.GetStatistics().cookRemoved;
			if (!this.inMonsterAction && !this.dungeonMan.InMonsterAction)
			{
				this.playerMan.RemoveCellAction(false, this.boardMan.board, cellPosSet, combo);
			}
			this.TriggerBySpecialCellTriggered(cell);
			this.TriggerBySpecialCellRemove(cellPosSet.Except(cell.Pos));
		}

		/// <summary>
		/// An empty set returns early: no star count, no step and no triggers. The player action is
		/// given a combo of 1.
		/// </summary>
		private void OnCellTupleSkillRemoved(DataCellPosSet cells, CellRemoveStyle style)
		{
			if (!cells.Any())
			{
				return;
			}
			this.starMan.RemoveCell(cells);
			this.skillRemoveCellStep = new StepSkillRemoveCells(style, cells);
			this.skillRemoveCellStep.cookRemoved = Bean<FightServer>.Instance.GetStatistics().cookRemoved;
			if (!this.inMonsterAction && !this.dungeonMan.InMonsterAction)
			{
				this.playerMan.RemoveCellAction(false, this.boardMan.board, cells, 1);
			}
			this.TriggerBySpecialCellRemove(cells);
		}

		/// <summary>
		/// Subscribed but does nothing when a combo ends.
		/// </summary>
		private void OnComboEnded(int combo)
		{
		}

		private void OnBattleStarted(DataBattle battle, DataFightPlayer player)
		{
			this.AddActionStep(new StepBattleStart(battle, player, this.dungeonMan.GetDungeonId()));
		}

		private void OnBattleEnded(DataBattle battle)
		{
			this.AddActionStep(new StepBattleEnd());
		}

		/// <summary>
		/// In survival mode the player's death ends the dungeon as a win. In every other mode it is
		/// a loss.
		/// </summary>
		private void OnPlayerKilled()
		{
			if (this.dungeonMan.dungeon.ConfDungeon.mode == ConfDungeon.Mode.DUNGEON_MODE_SURVIVAL)
			{
				this.WinDungeon();
				return;
			}
			this.LoseDungeon();
		}

		private void OnAllBattleComplete()
		{
			this.WinDungeon();
		}

		private void OnRoundEnded(DataDungeonState obj)
		{
		}

		/// <summary>
		/// Advances the star manager's round count before announcing the round.
		/// </summary>
		private void OnRoundStarted(int round, DataSimpleArray<int> cardRounds, DataSimpleArray<int> monsterRounds)
		{
			this.starMan.IncreaseRound();
			this.AddActionStep(new StepStartRound());
		}

		private void OnPlayVisualEffect(VisualEffect effect)
		{
			this.AddActionStep(new StepPlayVisualEffect(effect));
		}

		/// <summary>
		/// Unlike WinDungeon, losing does not detach the listeners. Later manager events still
		/// become steps until Reset or a new start.
		/// </summary>
		private void LoseDungeon()
		{
			this.dungeonMan.LoseDungeon();
			this.AddActionStep(new StepDungeonLose());
		}

		/// <summary>
		/// Emits the win step before detaching, so it is the last step this coordinator publishes
		/// from manager events.
		/// </summary>
		private void WinDungeon()
		{
			this.dungeonMan.WinDungeon();
			this.AddActionStep(new StepDungeonWin());
			this.RemoveListeners();
		}

		/// <summary>
		/// A null selection is sent as index -1.
		/// </summary>
		private void OnMonsterSelected(DataMonster monster)
		{
			this.AddActionStep(new StepSelectMonster((monster != null) ? monster.index : -1));
		}

		/// <summary>
		/// Reports the damage to the star manager, emits the step, and queues the HARMED debuff
		/// trigger for this monster only. This handler does not call ExecuteTriggeredDebuffs.
		/// </summary>
		private void OnMonsterHurted(DataMonster mon, long dmg, CellType cellType, bool isSlightly)
		{
			this.starMan.OnMonsterHurted(dmg);
			this.AddActionStep(new StepHurtMonster(mon.index, dmg, cellType, isSlightly));
			this.debuffMan.TriggerSingleMonsterDebuffs(mon, DebuffTriggerType.DEBUFF_TRIGGER_HARMED);
		}

		private void OnMonsterHealed(DataMonster mon, long heal)
		{
			this.AddActionStep(new StepHealMonster(mon.index, heal));
		}

		private void OnMonsterOver(DataMonster monster, bool isLastHit, DataDungeon.Drop drop, bool showMonsterDead = true)
		{
			this.AddActionStep(new StepMonsterOver(monster.index, isLastHit, drop, showMonsterDead));
		}

		private void OnMonsterShout(DataMonster mon, string text)
		{
			this.AddActionStep(new StepMonsterShout(mon.index, text));
		}

		private void OnPlayMonsterAttackAnimation(DataMonster mon)
		{
			this.AddActionStep(new StepMonsterAttackAnimation(mon.index));
		}

		private void OnAddMonsterActionCount(DataMonster mon, bool addCount, bool clearCd)
		{
			this.AddActionStep(new StepAddMonsterActionCount(mon.index, addCount, clearCd));
		}

		/// <summary>
		/// Emits the animation and an action step with id 0 before hurting the player. Steps raised
		/// by Hurt therefore follow them.
		/// </summary>
		private void OnMonsterAttack(DataMonster mon, long damage)
		{
			this.AddActionStep(new StepMonsterAttackAnimation(mon.index));
			this.AddActionStep(new StepMonsterAction(mon.index, 0));
			this.playerMan.Hurt(damage, mon.CellType);
		}

		/// <summary>
		/// Emits the step first, then sets the flag, so removals caused by the action skip the
		/// player's removal action.
		/// </summary>
		private void OnBeforeMonsterAction(DataMonster monster, ConfMonsterAction conf, FightMonsterMan.MonsterActionType type)
		{
			this.AddActionStep(new StepBeforeMonsterAction(monster.index, this.dungeonMan.GetDungeonId(), conf.id));
			this.inMonsterAction = true;
		}

		/// <summary>
		/// Clears the flag first. A StepMonsterAction carrying the config id is emitted only for
		/// RoundAction.
		/// </summary>
		private void OnAfterMonsterAction(DataMonster monster, ConfMonsterAction conf, FightMonsterMan.MonsterActionType type)
		{
			this.inMonsterAction = false;
			if (type == FightMonsterMan.MonsterActionType.RoundAction)
			{
				this.AddActionStep(new StepMonsterAction(monster.index, conf.id));
			}
		}

		private void OnDebuffAdded(int monsterIndex, DataDebuff debuf)
		{
			this.AddActionStep(new StepAddDebuff(monsterIndex, debuf));
		}

		private void OnDebuffRemoved(int monsterIndex, int debuffId)
		{
			this.AddActionStep(new StepRemoveDebuff(monsterIndex, debuffId));
		}

		private void OnMonsterChangeModel(DataMonster monster, string model)
		{
			this.AddActionStep(new StepMonsterChangeModel(monster, model));
		}

		private void InitPlayer()
		{
			this.storeAttack = null;
		}

		/// <summary>
		/// Several store attacks in one removal step are merged into one step, emitted in
		/// OnAfterCellRemoveStep.
		/// </summary>
		private void OnStoreAttack(int cellCount, List<FightPlayerMan.StoreAttack> cellAttacks, DataSimpleArray<long> cardAttacks)
		{
			if (this.storeAttack == null)
			{
				this.storeAttack = new StepStoreAttack();
			}
			this.storeAttack.AddCellAttacks(cellCount, cellAttacks);
			this.storeAttack.AddCardAttacks(cardAttacks);
		}

		/// <summary>
		/// attacks is indexed by card slot and needs at least cardList.Count entries. The first
		/// loop counts slots with a positive attack. The second decrements that count only for hits
		/// that land, and fetches the target again for every card.
		/// </summary>
		private void OnCardAttack(DataSimpleArray<long> attacks)
		{
			this.AddActionStep(new StepBeforeCardAttack(attacks));
			int attackingCards = 0;
			for (int i = 0; i < this.playerMan.player.cardList.Count; i++)
			{
				if (attacks[i] > 0L)
				{
					attackingCards++;
				}
			}
			for (int j = 0; j < this.playerMan.player.cardList.Count; j++)
			{
				DataFightCard card = this.playerMan.player.cardList[j];
				DataMonster targetMonster = this.monsterMan.GetTargetMonster();
				long attack = attacks[j];
				if (card != null && targetMonster != null && attack > 0L)
				{
					attackingCards--;
					this.AddActionStep(new StepCardAttack(j, targetMonster.index, attack));
					this.monsterMan.DamageMonster(targetMonster, card.Type, attack, false);
					// With a single live monster, the end check runs only after the last attacking
					// card. With three attacking cards it happens once, after the third hit. With
					// more than one alive monster it runs after every hit.
					if (attackingCards == 0 || this.monsterMan.GetAliveMonsterCount() > 1)
					{
						this.monsterMan.CheckMonsterOver(targetMonster);
					}
					// Called once per landed hit, so a buff counting attacks sees one call per
					// attacking card.
					this.buffMan.OnPlayerAttack();
				}
			}
			this.AddActionStep(new StepAfterCardAttack());
			// Buff and debuff triggers raised during the attacks, including HARMED from
			// OnMonsterHurted, are executed once at the end.
			this.buffMan.ExecuteTriggeredBuffs();
			this.debuffMan.ExecuteTriggeredDebuffs();
		}

		private void OnCardSkillCooldown()
		{
			this.AddActionStep(new StepCardSkillCoolDown());
		}

		private void OnGotMoney(DataCellPos pos, int money)
		{
			this.AddActionStep(new StepGotMoney(pos, money));
		}

		/// <summary>
		/// A heal without a cell position. It hides the low-HP alert and may end a full-recovery
		/// dungeon.
		/// </summary>
		private void OnHealed(long heal)
		{
			this.AddActionStep(new StepHealPlayer(DataCellPos.Invalid, heal, this.playerMan.HideLowHpAlert()));
			this.CheckFullRecovery();
		}

		private void OnHealedByLifeCell(DataCellPos pos, long heal)
		{
			this.AddActionStep(new StepHealPlayer(pos, heal, this.playerMan.HideLowHpAlert()));
			this.CheckFullRecovery();
		}

		private void OnHurted(long hurt)
		{
			// Damage not caused by cells, so the step carries an empty position set.
			this.AddActionStep(new StepHurtPlayer(DataCellPosSet.Empty, hurt, this.playerMan.ShowLowHpAlert(hurt, false)));
		}

		private void OnHurtedByEvilCell(DataCellPosSet pos, long hurt)
		{
			this.AddActionStep(new StepHurtPlayer(pos, hurt, this.playerMan.ShowLowHpAlert(hurt, false)));
		}

		/// <summary>
		/// Revives the dungeon state and star tracking first. Then the heal step and the revive
		/// step are emitted in that order.
		/// </summary>
		private void OnRevive(long heal)
		{
			this.dungeonMan.ReviveDungeon();
			this.starMan.OnRevive();
			this.AddActionStep(new StepHealPlayer(DataCellPos.Invalid, heal, this.playerMan.HideLowHpAlert()));
			this.AddActionStep(new StepDungeonRevive());
		}

		private void OnPlayerPropertyChanged(long hpMax, int cellStoreMax, bool disableDrop)
		{
			this.AddActionStep(new StepPlayerChangeProperty(hpMax, cellStoreMax, disableDrop));
		}

		private void OnBuffAdded(DataBuff buff)
		{
			this.AddActionStep(new StepAddBuff(buff));
		}

		private void OnBuffRemoved(int buffId)
		{
			this.AddActionStep(new StepRemoveBuff(buffId));
		}

		private void OnCastSkill(int cardIndex, ConfCardSkill skill, DataCellPos pos)
		{
			this.AddActionStep(new StepCastSkill(cardIndex, skill, pos));
		}

		/// <summary>
		/// Only in full-recovery mode: reaching hp equal to or above hpMax wins the dungeon at
		/// once. It is checked after every heal.
		/// </summary>
		private void CheckFullRecovery()
		{
			if (this.dungeonMan.dungeon.ConfDungeon.mode == ConfDungeon.Mode.DUNGEON_MODE_FULLRECOVERY && this.playerMan.player.hp >= this.playerMan.player.hpMax)
			{
				this.WinDungeon();
			}
		}

		/// <summary>
		/// Detaches first so repeated starts or restores never subscribe a handler twice. A new
		/// delegate for the same method on this instance compares equal to the earlier one.
		/// </summary>
		private void InitListeners()
		{
			this.RemoveListeners();
			// OnPlayVisualEffect is shared: the debuff, monster, buff, skill and board managers
			// all feed the same handler.
			this.debuffMan.OnDebuffAdded += new Action<int, DataDebuff>(this.OnDebuffAdded);
			this.debuffMan.OnDebuffRemoved += new Action<int, int>(this.OnDebuffRemoved);
			this.debuffMan.OnPlayVisualEffect += new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.monsterMan.OnMonsterSelected += new Action<DataMonster>(this.OnMonsterSelected);
			this.monsterMan.OnMonsterHurted += new Action<DataMonster, long, CellType, bool>(this.OnMonsterHurted);
			this.monsterMan.OnMonsterHealed += new Action<DataMonster, long>(this.OnMonsterHealed);
			this.monsterMan.OnMonsterOver += new Action<DataMonster, bool, DataDungeon.Drop, bool>(this.OnMonsterOver);
			this.monsterMan.OnMonsterShout += new Action<DataMonster, string>(this.OnMonsterShout);
			this.monsterMan.OnPlayMonsterAttackAnimation += new Action<DataMonster>(this.OnPlayMonsterAttackAnimation);
			this.monsterMan.OnMonsterAttack += new Action<DataMonster, long>(this.OnMonsterAttack);
			this.monsterMan.OnAddMonsterActionCount += new Action<DataMonster, bool, bool>(this.OnAddMonsterActionCount);
			this.monsterMan.OnPlayVisualEffect += new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.monsterMan.OnBeforeMonsterAction += new Action<DataMonster, ConfMonsterAction, FightMonsterMan.MonsterActionType>(this.OnBeforeMonsterAction);
			this.monsterMan.OnAfterMonsterAction += new Action<DataMonster, ConfMonsterAction, FightMonsterMan.MonsterActionType>(this.OnAfterMonsterAction);
			this.monsterMan.OnMonsterChangeModel += new Action<DataMonster, string>(this.OnMonsterChangeModel);
			this.buffMan.OnBuffAdded += new Action<DataBuff>(this.OnBuffAdded);
			this.buffMan.OnBuffRemoved += new Action<int>(this.OnBuffRemoved);
			this.buffMan.OnPlayVisualEffect += new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.skillMan.OnPlayVisualEffect += new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.skillMan.OnCastSkill += new Action<int, ConfCardSkill, DataCellPos>(this.OnCastSkill);
			this.playerMan.OnStoreAttack += new Action<int, List<FightPlayerMan.StoreAttack>, DataSimpleArray<long>>(this.OnStoreAttack);
			this.playerMan.OnCardAttack += new Action<DataSimpleArray<long>>(this.OnCardAttack);
			this.playerMan.OnCardSkillCooldown += new Action(this.OnCardSkillCooldown);
			this.playerMan.OnHealed += new Action<long>(this.OnHealed);
			this.playerMan.OnHealedByLifeCell += new Action<DataCellPos, long>(this.OnHealedByLifeCell);
			this.playerMan.OnHurted += new Action<long>(this.OnHurted);
			this.playerMan.OnHurtedByEvilCell += new Action<DataCellPosSet, long>(this.OnHurtedByEvilCell);
			this.playerMan.OnPlayerPropertyChanged += new Action<long, int, bool>(this.OnPlayerPropertyChanged);
			this.playerMan.OnRevive += new Action<long>(this.OnRevive);
			this.playerMan.OnPlayerKilled += new Action(this.OnPlayerKilled);
			this.boardMan.OnBoardReset += new Action<bool, DataBoard, DataCellPosSet>(this.OnBoardReset);
			this.boardMan.OnCellTypeChanged += new Action<List<DataCell>>(this.OnCellTypeChanged);
			this.boardMan.OnCellWeaken += new Action<DataCell>(this.OnCellWeaken);
			this.boardMan.OnCellDroppedAndGenerated += new Action<List<CellDropGroup>, DataCellPosSet>(this.OnCellDroppedAndGenerated);
			this.boardMan.OnCellSwapped += new Action<List<DataCellPosPair>>(this.OnCellSwapped);
			this.boardMan.OnBeforeCellRemove += new Action(this.OnBeforeCellRemove);
			this.boardMan.OnAfterCellRemove += new Action(this.OnAfterCellRemove);
			this.boardMan.OnBeforeCellRemoveStep += new Action(this.OnBeforeCellRemoveStep);
			this.boardMan.OnAfterCellRemoveStep += new Action(this.OnAfterCellRemoveStep);
			this.boardMan.BeforeCellTupleNormalRemoved += new Action<DataCellPosSet, int>(this.BeforeCellTupleNormalRemove);
			this.boardMan.OnCellRemoveStyle += new Action<List<BoardStyleRemove>>(this.OnCellRemoveStyleAction);
			this.boardMan.OnCellTupleSpeicallRemoved += new Action<DataCell, DataCellPosSet, CellRemoveStyle, int>(this.OnCellTupleSpeicallRemoved);
			this.boardMan.OnCellTupleSkillRemoved += new Action<DataCellPosSet, CellRemoveStyle>(this.OnCellTupleSkillRemoved);
			this.boardMan.OnComboEnded += new Action<int>(this.OnComboEnded);
			this.boardMan.OnPlayVisualEffect += new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.dungeonMan.OnBattleStarted += new Action<DataBattle, DataFightPlayer>(this.OnBattleStarted);
			this.dungeonMan.OnBattleEnded += new Action<DataBattle>(this.OnBattleEnded);
			this.dungeonMan.OnAllBattleComplete += new Action(this.OnAllBattleComplete);
			this.dungeonMan.OnRoundEnded += new Action<DataDungeonState>(this.OnRoundEnded);
			this.dungeonMan.OnRoundStarted += new Action<int, DataSimpleArray<int>, DataSimpleArray<int>>(this.OnRoundStarted);
			this.starMan.OnGotMoney += new Action<DataCellPos, int>(this.OnGotMoney);
		}

		/// <summary>
		/// Must list the same pairs as InitListeners. A handler subscribed there but missing here
		/// keeps producing steps after Reset or a win.
		/// </summary>
		private void RemoveListeners()
		{
			this.debuffMan.OnDebuffAdded -= new Action<int, DataDebuff>(this.OnDebuffAdded);
			this.debuffMan.OnDebuffRemoved -= new Action<int, int>(this.OnDebuffRemoved);
			this.debuffMan.OnPlayVisualEffect -= new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.monsterMan.OnMonsterSelected -= new Action<DataMonster>(this.OnMonsterSelected);
			this.monsterMan.OnMonsterHurted -= new Action<DataMonster, long, CellType, bool>(this.OnMonsterHurted);
			this.monsterMan.OnMonsterHealed -= new Action<DataMonster, long>(this.OnMonsterHealed);
			this.monsterMan.OnMonsterOver -= new Action<DataMonster, bool, DataDungeon.Drop, bool>(this.OnMonsterOver);
			this.monsterMan.OnMonsterShout -= new Action<DataMonster, string>(this.OnMonsterShout);
			this.monsterMan.OnPlayMonsterAttackAnimation -= new Action<DataMonster>(this.OnPlayMonsterAttackAnimation);
			this.monsterMan.OnAddMonsterActionCount -= new Action<DataMonster, bool, bool>(this.OnAddMonsterActionCount);
			this.monsterMan.OnMonsterAttack -= new Action<DataMonster, long>(this.OnMonsterAttack);
			this.monsterMan.OnPlayVisualEffect -= new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.monsterMan.OnBeforeMonsterAction -= new Action<DataMonster, ConfMonsterAction, FightMonsterMan.MonsterActionType>(this.OnBeforeMonsterAction);
			this.monsterMan.OnAfterMonsterAction -= new Action<DataMonster, ConfMonsterAction, FightMonsterMan.MonsterActionType>(this.OnAfterMonsterAction);
			this.monsterMan.OnMonsterChangeModel -= new Action<DataMonster, string>(this.OnMonsterChangeModel);
			this.buffMan.OnBuffAdded -= new Action<DataBuff>(this.OnBuffAdded);
			this.buffMan.OnBuffRemoved -= new Action<int>(this.OnBuffRemoved);
			this.buffMan.OnPlayVisualEffect -= new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.skillMan.OnPlayVisualEffect -= new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.skillMan.OnCastSkill -= new Action<int, ConfCardSkill, DataCellPos>(this.OnCastSkill);
			this.playerMan.OnStoreAttack -= new Action<int, List<FightPlayerMan.StoreAttack>, DataSimpleArray<long>>(this.OnStoreAttack);
			this.playerMan.OnCardAttack -= new Action<DataSimpleArray<long>>(this.OnCardAttack);
			this.playerMan.OnCardSkillCooldown -= new Action(this.OnCardSkillCooldown);
			this.playerMan.OnHealed -= new Action<long>(this.OnHealed);
			this.playerMan.OnHealedByLifeCell -= new Action<DataCellPos, long>(this.OnHealedByLifeCell);
			this.playerMan.OnHurted -= new Action<long>(this.OnHurted);
			this.playerMan.OnHurtedByEvilCell -= new Action<DataCellPosSet, long>(this.OnHurtedByEvilCell);
			this.playerMan.OnPlayerPropertyChanged -= new Action<long, int, bool>(this.OnPlayerPropertyChanged);
			this.playerMan.OnRevive -= new Action<long>(this.OnRevive);
			this.playerMan.OnPlayerKilled -= new Action(this.OnPlayerKilled);
			this.boardMan.OnBoardReset -= new Action<bool, DataBoard, DataCellPosSet>(this.OnBoardReset);
			this.boardMan.OnCellTypeChanged -= new Action<List<DataCell>>(this.OnCellTypeChanged);
			this.boardMan.OnCellWeaken -= new Action<DataCell>(this.OnCellWeaken);
			this.boardMan.OnCellDroppedAndGenerated -= new Action<List<CellDropGroup>, DataCellPosSet>(this.OnCellDroppedAndGenerated);
			this.boardMan.OnCellSwapped -= new Action<List<DataCellPosPair>>(this.OnCellSwapped);
			this.boardMan.OnBeforeCellRemove -= new Action(this.OnBeforeCellRemove);
			this.boardMan.OnAfterCellRemove -= new Action(this.OnAfterCellRemove);
			this.boardMan.OnBeforeCellRemoveStep -= new Action(this.OnBeforeCellRemoveStep);
			this.boardMan.OnAfterCellRemoveStep -= new Action(this.OnAfterCellRemoveStep);
			this.boardMan.BeforeCellTupleNormalRemoved -= new Action<DataCellPosSet, int>(this.BeforeCellTupleNormalRemove);
			this.boardMan.OnCellRemoveStyle -= new Action<List<BoardStyleRemove>>(this.OnCellRemoveStyleAction);
			this.boardMan.OnCellTupleSpeicallRemoved -= new Action<DataCell, DataCellPosSet, CellRemoveStyle, int>(this.OnCellTupleSpeicallRemoved);
			this.boardMan.OnCellTupleSkillRemoved -= new Action<DataCellPosSet, CellRemoveStyle>(this.OnCellTupleSkillRemoved);
			this.boardMan.OnComboEnded -= new Action<int>(this.OnComboEnded);
			this.boardMan.OnPlayVisualEffect -= new Action<VisualEffect>(this.OnPlayVisualEffect);
			this.dungeonMan.OnBattleStarted -= new Action<DataBattle, DataFightPlayer>(this.OnBattleStarted);
			this.dungeonMan.OnBattleEnded -= new Action<DataBattle>(this.OnBattleEnded);
			this.dungeonMan.OnAllBattleComplete -= new Action(this.OnAllBattleComplete);
			this.dungeonMan.OnRoundEnded -= new Action<DataDungeonState>(this.OnRoundEnded);
			this.dungeonMan.OnRoundStarted -= new Action<int, DataSimpleArray<int>, DataSimpleArray<int>>(this.OnRoundStarted);
			this.starMan.OnGotMoney -= new Action<DataCellPos, int>(this.OnGotMoney);
		}

		/// <summary>
		/// With no subscriber, a step is built and then discarded.
		/// </summary>
		private void AddActionStep(IStep step)
		{
			if (this.OnAddActionStep != null)
			{
				this.OnAddActionStep(step);
			}
		}
	}
}
