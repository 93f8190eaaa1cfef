/*
 * Turns board input into fight actions and gates that input behind a set of lock flags. A touch on
 * a valid cell starts a drag, and a drag past the threshold either moves two cells through the GUI
 * or plays a fake swap-and-back when the server reports the pair cannot be swapped. While any lock
 * is set, skill casts are queued, and each Unlock runs the next queued action or, when only the
 * replay lock remains, the next replay step followed by a checksum check. Hints from the server's
 * best move appear after an idle wait and are hidden while locked or disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix.UI;

namespace Dravonix.Unity
{
	public class FightOpMan
	{
		int touchId;
		bool isDragging;
		Vector2 dragStartPoint;
		GUIBoardInputMan inputMan;
		GUIFight gui;
		GUIBoard board;
		GUIMonsterHudList monsterHudList;
		GUIBoardMask boardMask;
		BoardScanner.CalcWeight calcWeight;
		/// <summary>
		/// Bit set of lock reasons; drags act and skill casts go straight through only while it is
		/// None.
		/// </summary>
		LockReason locked;
		/// <summary>
		/// Hints show only while no bit is set; each reason is added and removed on its own.
		/// </summary>
		HintDisableReason hintDisable;
		readonly ReplayOperationStream replayOperationStream = new ReplayOperationStream();
		readonly QueuedActions queuedActions = new QueuedActions();
		DataCellPosSet hintPos = DataCellPosSet.Empty;

		[System.Flags]
		public enum LockReason
		{
			None = 0,
			Action = 1 << 0,
			Replay = 1 << 1,
			DungeonWin = 1 << 2,
			LoadTutorial = 1 << 3,
		}

		/// <summary>
		/// 锁住操作
		/// </summary>
		public void Lock(LockReason reason)
		{
			// Reasons stack: locking with Action during a replay keeps both bits until each one is
			// unlocked separately.
			locked |= reason;
			// not to show hint during locking operation flag
			DisableHint(HintDisableReason.OperationLock);
		}
		
		/// <summary>
		/// 解锁操作
		/// </summary>
		public void Unlock(LockReason reason)
		{
			locked &= ~reason;
			// Queued actions take priority: when any remain, they are run and no replay step is
			// taken on this call.
			if (queuedActions.Count > 0) {
				RunNextQueuedAction();
			} else if (locked == LockReason.Replay && !replayOperationStream.IsPaused()) {
				ReplayNextOp();
				// CheckState after ReplayOp
				if (!replayOperationStream.IsPaused()) {
					CheckStateCheckSum();
				}
			}
			// Dragging is reset and hints are re-enabled only once every lock is gone and nothing
			// is queued.
			if (locked == 0 && queuedActions.Count == 0) {
				isDragging = false;
				EnableHint(HintDisableReason.OperationLock);

			}
		}

		[System.Flags]
		public enum HintDisableReason
		{
			None = 0,
			OperationLock = 1,
			HintEnable = 2,
		}

		void EnableHint(HintDisableReason reason)
		{
			// The idle timer restarts only on the change from disabled to enabled; removing one
			// reason while another remains changes just the flags.
			bool old = HintEnabled();
			hintDisable &= ~reason;
			if (!old && HintEnabled()) {
				inputMan.RestartIdleEvent();
			}
		}

		void DisableHint(HintDisableReason reason)
		{
			// The shown hint is cleared and the idle timer stopped only on the change from enabled
			// to disabled; adding a second reason changes just the flags.
			bool old = HintEnabled();
			hintDisable |= reason;
			if (old) {
				ClearHint();
				inputMan.StopIdleEvent();
			}
		}

		void RestartHint()
		{
			// Drops the current hint and starts the idle wait over, but only while hints are
			// allowed.
			if (HintEnabled()) {
				ClearHint();
				inputMan.RestartIdleEvent();
			}
		}

		bool HintEnabled()
		{
			return hintDisable == HintDisableReason.None;
		}
		
		public void HideBoardMask()
		{
			boardMask.Hide();
		}

		/// <summary>
		/// 操作是否锁住
		/// </summary>
		public bool IsLocked()
		{
			return locked != LockReason.None;
		}

		public bool IsLockedOn(LockReason reason)
		{
			return (locked & reason) != 0;
		}
		
		public void EnableHintAnimation(bool enable)
		{
			if (enable) {
				EnableHint(HintDisableReason.HintEnable);
			} else {
				DisableHint(HintDisableReason.HintEnable);
			}
		}

		/// <summary>
		/// Handlers subscribed here are removed by Clear; calling Init twice without Clear would
		/// subscribe each handler twice.
		/// </summary>
		public void Init(GUIFight gui)
		{

			this.gui = gui;
			
			inputMan = gui.inputMan;
			board = gui.uiBoard;
			monsterHudList = gui.uiMonsterHudList;
			boardMask = gui.uiBoardMask;

			this.inputMan.TouchBeginned += OnTouchBeginned;
			this.inputMan.TouchEnded += OnTouchEnded;
			this.inputMan.TouchMoved += OnTouchMoved;
			this.inputMan.Idle += OnIdle;
			this.monsterHudList.OnMonsterClick += OnMonsterClick;

			replayOperationStream.Clear();
		}

		public void Clear()
		{
			this.inputMan.TouchBeginned -= OnTouchBeginned;
			this.inputMan.TouchEnded -= OnTouchEnded;
			this.inputMan.TouchMoved -= OnTouchMoved;
			this.inputMan.Idle -= OnIdle;
			this.monsterHudList.OnMonsterClick -= OnMonsterClick;

			replayOperationStream.Clear();
			queuedActions.Clear();
		}

		public void QueueCastSkill(int index, DataCellPos dataCellPos)
		{
			// While locked, the cast is deferred, replacing any pending cast of the same card, and
			// is run later by Unlock; otherwise it is cast at once.
			if (IsLocked()) {
				queuedActions.QueueCastSkill(index, dataCellPos);
			} else {
				gui.CastSkill(index, dataCellPos);
			}
		}

		public void StartReplay(DataFightLog log, int setNextStep)
		{
			// No step runs here; the replay advances only from later Unlock calls that leave
			// Replay as the only lock, starting at setNextStep.
			Lock(LockReason.Replay);
			replayOperationStream.Reset(log);
			replayOperationStream.SetPos(setNextStep);
		}

		void ReplayNextOp()
		{
			DataFightLogItem item = replayOperationStream.GetNext();
			// The end of the log pauses the stream and shows the finish message, whose close drops
			// and leaves the dungeon; a failed action also pauses, so later Unlock calls stop
			// advancing the replay.
			if (item == null) {
				replayOperationStream.Pause();
				Bean<UiDialogMan>.Instance.ShowMessage(Locale.L("fight.replay.finish"))
					.OnFinish(Bean<SceneFight>.Instance.DropAndLeaveDungeon);
			} else {
				Result e = ReplayOperation.DoAction(gui, item);
				if (e != Result.Success) {
					replayOperationStream.Pause();
					Bean<GameMan>.Instance.ShowMessageFail(e);
				}
			}
		}

		#region queued actions

		void RunNextQueuedAction()
		{
			// Failed actions are discarded and the next one is tried; the loop stops after the
			// first success, leaving the rest for later Unlock calls.
			while (queuedActions.Count > 0) {
				DataFightLogItem item = queuedActions.GetNext();
				Result e = ReplayOperation.DoAction(gui, item);
				if (e == Result.Success) {
					break;
				}
			}
		}

		#endregion

		#region check sum while replay

		void CheckStateCheckSum()
		{
			// The stream's position has already moved past the step just taken, so the checksum
			// read is the one at that new position; on a mismatch the replay pauses, the local
			// fight is saved as XML and a desync is reported.
			if (!DataFightStateCheckSum.IsSame(replayOperationStream.GetCurrentCheckSum(),
				Bean<FightServer>.Instance.GetCheckSum())) {
				replayOperationStream.Pause();
				FightDebugUtils.SaveAsXML(
					Bean<GameData>.Instance.localfight,
					AppConfig.path.DebugReplayFolder + "/replay_last_desync.xml");
				Bean<GameMan>.Instance.ShowMessageFail(Result.ReplayInvalid_Desync);
			}
		}

		#endregion

		#region hint

		void ShowHint(DataCellPosSet cells)
		{
			// The cells are kept so that ClearHint stops exactly these animations.
			this.hintPos = cells;
			this.gui.uiBoard.PlayHintAnimation(cells);
		}

		public void ClearHint()
		{
			this.gui.uiBoard.ClearHintAnimation(this.hintPos);
			this.hintPos = DataCellPosSet.Empty;
		}

		bool IsHintCell(DataCellPos pos)
		{
			return this.hintPos.Contains(pos);
		}
		
		#endregion

		#region input man

		void OnTouchBeginned(BoardTouchEvent touchEvent)
		{			
			// Another touch is ignored while a drag is in progress.
			if (isDragging)
				return;
			
			// check drag start point validity
			int row, col;
			board.CalcCellIndex(touchEvent.localPosition, out row, out col);
			if (!board.IsValidCol(col) || !board.IsValidRow(row)) {
				return;
			}
			
			// hint animation stop / restart
			GUICell cell = board.GetCell(row, col);
			DataCell data = board.GetCellData(row, col);
			// Touching a hinted cell clears the hint and restarts the idle wait.
			if (IsHintCell(data.Pos)) {
				RestartHint();
			}
			
			// play cell animation (for bubble)
			if (cell != null) {
				if (BoardCellAnimation.HasSelectAnimation(data)) {
					this.gui.uiAudioPlayer.PlaySelectCell();
					cell.PlayBubbleAni();
				}
			
			}

			// save data for PerformAction()
			dragStartPoint = touchEvent.localPosition;
			isDragging = true;
			touchId = touchEvent.touchId;
		}

		void OnTouchMoved(BoardTouchEvent touchEvent)
		{
			if (IsLocked())
				return;

			if (isDragging) {
				// Direction is measured from the touch-down point rather than the last move, so a
				// slow drag acts once it totals 20 units; isDragging then clears, so one drag
				// gives at most one action.
				MoveDirection dir = DragMan.CalcDragDirection(dragStartPoint, touchEvent.localPosition);
				if (dir != MoveDirection.MOVE_NONE) {
					PerformAction(dragStartPoint, dir);
					isDragging = false;
				}
			}
		}

		// move cell or cast targeted skill after dragging
		void PerformAction(Vector3 dragPoint, MoveDirection direction)
		{
			if (IsLocked()) {
				return;
			}

			int row, col;
			// The cell under the drag start is the one moved, and its neighbour in the drag
			// direction is its partner.
			board.CalcCellIndex(dragPoint, out row, out col);
			var cellPos0 = new DataCellPos(row, col);

			// generate (cell pos 0, cell pos 1)
			cellPos0.GetAdjacent(direction);
			var cellPos1 = cellPos0.GetAdjacent(direction);
			// Only a valid neighbour leads to an action.
			if (cellPos1.IsValid) {
				BoardSwapState st = Bean<FightServer>.Instance.CheckSwapable(cellPos0, cellPos1);
				// Any other swap state does nothing.
				switch (st) {
				case BoardSwapState.Swapable:
					gui.MoveCell(cellPos0, cellPos1);
					break;
				case BoardSwapState.NotSwapable:
					gui.ScheduleNow(FakeExchange(cellPos0, cellPos1), "FakeExchange(cellPos0, cellPos1)");
					break;
				}

			}
		}

		IEnumerator FakeExchange(DataCellPos cellPos0, DataCellPos cellPos1)
		{
			// The Action lock is held for the whole animation, so drags and replay steps wait; the
			// Unlock at the end also runs any cast queued meanwhile.
			Lock(FightOpMan.LockReason.Action);
			gui.uiAudioPlayer.PlayWrongMove();

			// exchange cell
			BoardMoveAni.MoveCell(board, cellPos0, cellPos1, false);
			BoardMoveAni.MoveCell(board, cellPos1, cellPos0, false);
			yield return board.WaitCellMove();

			// restore cell
			BoardMoveAni.MoveCell(board, cellPos0, cellPos1, true);
			BoardMoveAni.MoveCell(board, cellPos1, cellPos0, true);
			yield return board.WaitCellMove();

			Unlock(FightOpMan.LockReason.Action);
		}

		void OnTouchEnded(BoardTouchEvent touchEvent)
		{			
			// Only the finger that started the drag ends it, and only when released over a board
			// cell; otherwise isDragging stays set.
			if (touchId != touchEvent.touchId)
				return;
			
			// check valid control release end point
			int row, col;
			board.CalcCellIndex(touchEvent.localPosition, out row, out col);
			if (!board.IsValidCol(col) || !board.IsValidRow(row)) {
				return;
			}
				
			touchId = 0;
			isDragging = false;
		}
		
		void OnIdle(BoardTouchEvent touchEvent)
		{
			// Asks the server for its best move and highlights both of its cells; nothing is shown
			// when the move is not valid.
			DataCellPosPair hint = Bean<FightServer>.Instance.FindBestMove();
			if (hint.IsValid) {
				this.ShowHint(DataCellPosSet.Union(hint.Pos1, hint.Pos2));
			}
		}

		/// <summary>
		/// 选中目标
		/// </summary>
		void OnMonsterClick(int monsterIndex)
		{
			if (Bean<FightServer>.Instance.CanSelectedMonster(monsterIndex)) {
				DataMonster now = Bean<FightServer>.Instance.GetSelectedMonster();
				// Clicking the monster already selected deselects it with index -1; any other
				// selectable monster becomes the new target.
				if (now != null && now.index == monsterIndex) {
					gui.SelectMonster(-1);
				} else {
					gui.SelectMonster(monsterIndex);
				}
			}
		}

		#endregion

	}
}
