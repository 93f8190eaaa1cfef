/*
 * Plays the board side of each fight step: each public coroutine takes one step object, drives
 * GUIBoard moves, removals and additions, starts effects through the GFX layer and locator, and
 * updates sound, status and the fight panel. Board data changes are applied alongside the visuals,
 * so the GUI board matches the step once the coroutine ends. Newly placed cells pass through
 * PostProcessNewCells for tutorials and the money display. The emergency and blood-danger alerts
 * are attached or detached as steps change the board.
 */
using System.Collections;
using UnityEngine;
using Dravonix.Unity;
using System.Collections.Generic;

namespace Dravonix.UI
{

public class BoardAni
{
    public BoardAni(GUIBoard board,
                    GUIFightAudioPlayer uiAudioPlayer,
                    FightElementLocator locator,
                    GUIFightGFXLayer uiGfxLayer,
                    GUIFightStatus uiStatus,
                    GUIFightPanel uiFightPanel,
                    GUIBoardMask boardMask)
    {
        this.board = board;
        this.uiAudioPlayer = uiAudioPlayer;
        this.locator = locator;
        this.uiGfxLayer = uiGfxLayer;
        this.uiStatus = uiStatus;
        this.uiFightPanel = uiFightPanel;
        this.boardMask = boardMask;
    }

    /// <summary>
    /// Runs after new cells are on the board: it triggers any cell tutorial and shows the money
    /// display when a cell is gold by type or by state.
    /// </summary>
    private void PostProcessNewCells(DataCellSet cellSet)
    {
        foreach (var cell in cellSet) {
            FightTutorial.TriggerCellTutorial(cell);
            if (cell.type == CellType.CELL_TYPE_GOLD || cell.state == CellState.CELL_STATE_GOLD) {
                uiStatus.ShowMoney();
            }

        }
    }

    public IEnumerator BoardDarkenAni()
    {
        boardMask.Show();
        yield break;
    }

    /// <summary>
    /// Nothing happens for an empty set. Otherwise it waits for the remove animation, starts the
    /// removal effect, removes the cells from the board data, then plays the combo sound and
    /// updates the cook-removed status.
    /// </summary>
    public IEnumerator RemoveCellsAni(StepRemoveCells removeCells)
    {
        var cells = removeCells.RemovedCells;
        if (cells.Any()) {

            if (removeCells.Combo > 1) {
                // The banner appears only from the second combo on; the ratio is divided by 100,
                // so a ratio of 150 is shown as 1.5.
                uiFightPanel.ShowCombo(removeCells.Combo, FightCalculator.GetComboRatio(removeCells.Combo) / 100f);
            }

            yield return board.ShowRemoveAni(cells);
            BoardGfxAni.ShowCellsRemoveEffect(board, uiGfxLayer, locator, cells);

            board.RemoveCells(cells);
            uiAudioPlayer.PlayCombo(removeCells.Combo);
            uiStatus.SetCookRemoved(removeCells.cookRemoved);
        }
    }

    /// <summary>
    /// Bomb, chain and cross groups are collected as coroutines and run together; any other style
    /// has its effect started and its cells removed at once, before the parallel wait.
    /// </summary>
    public IEnumerator RemoveSpecialCellsAni(StepRemoveSpecialCells removeCells)
    {
        // The pooled task list is released when the using block ends, which is only after every
        // parallel animation has finished.
        using (var tasks = TempList<IEnumerator>.Alloc()) {
            foreach (var group in removeCells) {
                switch (group.style) {
                case CellRemoveStyle.CELL_REMOVE_STYLE_BOMB:
                    tasks.Add(SpecialRemoveAni.CastBombRemove(board, uiAudioPlayer, uiGfxLayer, locator, group.trigger.Pos, group.cells));
                    break;
                case CellRemoveStyle.CELL_REMOVE_STYLE_CHAIN_BOLT:
                    tasks.Add(SpecialRemoveAni.CastChainRemove(board, uiAudioPlayer, uiGfxLayer, locator, group.trigger.Pos, group.cells));
                    break;
                case CellRemoveStyle.CELL_REMOVE_STYLE_CROSS:
                    tasks.Add(SpecialRemoveAni.CastCrossRemove(board, uiAudioPlayer, uiGfxLayer, locator, group.trigger.Pos, group.cells));
                    break;
                default:
                    BoardGfxAni.ShowCellsRemoveEffect(board, uiGfxLayer, locator, group.cells);
                    board.RemoveCells(group.cells);
                    break;
                }
            }

            yield return Co.Parallel(tasks);
        }
        uiStatus.SetCookRemoved(removeCells.cookRemoved);
    }

    /// <summary>
    /// Both moves of each pair start without waiting, the data swap follows right away, and a
    /// single wait at the end covers all movement.
    /// </summary>
    public IEnumerator SwapCellsAni(StepSwapCells swapCells)
    {
        uiAudioPlayer.PlayMove();

        foreach (var swapCell in swapCells)
        {
            BoardMoveAni.MoveCell(board, swapCell.Pos1, swapCell.Pos2, false);
            BoardMoveAni.MoveCell(board, swapCell.Pos2, swapCell.Pos1, false);
            board.SwapCell(swapCell.Pos1, swapCell.Pos2);
        }

        yield return board.WaitCellMove();
    }

    /// <summary>
    /// After a fixed 0.18 s pause, each dropping cell is moved in the board data first and then
    /// animated from its current height down to its new slot.
    /// </summary>
    public IEnumerator DropAndGenerateCellsAni(StepDropAndGenerateCells dropCells)
    {
        yield return new WaitForSeconds(0.18f);
        var allDropTo = dropCells.GetAllDropToCells();

        foreach (var group in dropCells.Drops)
        {
            board.MoveCell(group.from, group.to);

            GUICell cell = board.GetCell(group.to);
            // Cells with more drop targets below them in the same column start later: with two
            // such targets the delay is twice drop_delay_per_cell.
            var delay = Config.fightani.drop_delay_per_cell * CountDropUnderCell(group.to, allDropTo);
            // Measured before the drop animation runs, so this is the gap between where the GUI
            // cell still is and where its new slot lies.
            var distance = cell.mTrans.localPosition.y - board.CalcCellPos(group.to.Row, group.to.Col).y;
            cell.DropTo(delay, distance);
        }

        if (dropCells.generateCells != null)
        {
            GenerateCellsAni(dropCells.generateCells, allDropTo);
        }

        yield return board.WaitCellMove();

        // New cells are post-processed only after all movement has finished.
        if (dropCells.generateCells != null) {
            PostProcessNewCells(dropCells.generateCells);
        }
    }

    /// <summary>
    /// Counts drop targets in the same column with a lower row index; for a cell at row 3 with
    /// targets at rows 0 and 2 it returns 2.
    /// </summary>
    private int CountDropUnderCell(DataCellPos cell, DataCellPosSet alldrop)
    {
        int count = 0;
        for (int row = cell.Row - 1; row >= 0; row--) {
            if (alldrop.Contains(row, cell.Col)) {
                ++count;
            }
        }
        return count;
    }
    
    /// <summary>
    /// Groups generated cells by row, then adds them row by row from row 0 upward, skipping
    /// empty-type cells, each falling with the same delay rule as the dropped cells.
    /// </summary>
    private void GenerateCellsAni(DataCellSet generateCells, DataCellPosSet allDropTo)
    {
        TempDictionary<int, TempList<DataCell>> byRowDict = null;

        try {
            // The dictionary and every row list come from pools; the finally block returns them
            // even if adding a cell throws.
            byRowDict = TempDictionary<int, TempList<DataCell>>.Alloc(Singleton<Int32EqualityComparer>.Instance);
            foreach (var dataCell in generateCells)
            {
                TempList<DataCell> byRow;
                if (byRowDict.ContainsKey(dataCell.row))
                {
                    byRow = byRowDict[dataCell.row];
                }
                else
                {
                    byRow = TempList<DataCell>.Alloc();
                    byRowDict[dataCell.row] = byRow;
                }
                
                byRow.Add(dataCell);
            }

            using (TempList<int> offset = TempList<int>.Alloc()) {
                // The column offsets are computed once, before this loop adds any cell.
                CalcDropOffset(offset, board);

                for (int row = 0; row < board.Rows; ++row) {

                    if (byRowDict.ContainsKey(row)) {

                        var byRow = byRowDict[row];

                        foreach (var data in byRow) {

                            if (data.type == CellType.CELL_TYPE_EMPTY) {
                                continue;
                            }

                            // The column's count of empty slots is passed to AddCell together with
                            // the cell data.
                            int baselineOffset = offset[data.col];
                            var guiCell = board.AddCell(data, baselineOffset);

                            var distance = guiCell.mTrans.localPosition.y - board.CalcCellPos(data.row, data.col).y;
                            var delay = Config.fightani.drop_delay_per_cell * CountDropUnderCell(data.Pos, allDropTo);
                            guiCell.DropTo(delay, distance);
                        }
                    }
                }
            }            

        } finally {
            if (byRowDict != null) {
                foreach (var kvp in byRowDict) {
                    kvp.Value.Dispose();
                }
                byRowDict.Dispose();
            }
        }

    }

    /// <summary>
    /// Shows a float message, waits 0.5 s, removes every listed cell, updates the drop lock, waits
    /// 0.2 s, then adds back only non-empty cells at removed positions before the reset animation
    /// and post-processing.
    /// </summary>
    public IEnumerator ResetBoardAni(StepResetBoard reset) {

        Bean<UiDialogMan>.Instance.View.ShowFloatMessage(Locale.L("fight.board.reset"));

        yield return new WaitForSeconds(0.5f);

        foreach (var r in reset.remove) {
            board.RemoveCell(r);
        }

        board.BoardDisableDrop = reset.disableDrop;
        // The lock shows when either the board or a buff disables drops; the two flags are kept
        // separately so each step can change only its own.
        uiFightPanel.ShowDropLock(board.BoardDisableDrop || board.BuffDisableDrop);

        yield return new WaitForSeconds(0.2f);
        foreach (var cell in reset.cells) {
            if (cell.type == CellType.CELL_TYPE_EMPTY || !reset.remove.Contains(cell.Pos)) {
                continue;
            }
            board.AddCell(cell);
        }

        yield return board.PlayBoardResetAnimation(reset.remove);

        PostProcessNewCells(reset.cells);
    }

    /// <summary>
    /// A skill chain bolt has no trigger cell, so DataCellPos.Invalid is passed as its origin;
    /// other styles remove their cells at once.
    /// </summary>
    public IEnumerator RemoveSkillCellsAni(StepSkillRemoveCells cells)
    {
        switch (cells.style) {
        case CellRemoveStyle.CELL_REMOVE_STYLE_CHAIN_BOLT: {
            var set = cells.cells;
            yield return SpecialRemoveAni.CastChainRemove(board, uiAudioPlayer, uiGfxLayer, locator, DataCellPos.Invalid, set);
            break;
        }
        default: {
            BoardGfxAni.ShowCellsRemoveEffect(board, uiGfxLayer, locator, cells.cells);
            board.RemoveCells(cells.cells);
            break;
        }
        }

        uiStatus.SetCookRemoved(cells.cookRemoved);
        // Removing cells can change which cook cells count as emergencies, so stale alerts are
        // detached afterwards.
        RemoveEmergencyCookAlert();
    }

    public IEnumerator ChangePropertyAni(StepPlayerChangeProperty changeProperty)
    {
        // Only the buff flag changes here; the panel still combines it with the board flag.
        board.BuffDisableDrop = changeProperty.disableDrop;
        uiFightPanel.ShowDropLock(board.BoardDisableDrop || board.BuffDisableDrop);
        yield break;
    }

    public IEnumerator GotMoneyAni(StepGotMoney stepGotMoney)
    {
        BoardGfxAni.ShowCellMoney(uiGfxLayer, locator, stepGotMoney.pos, stepGotMoney.money);
        uiStatus.AddMoney(stepGotMoney.money); //! 注意: 在动画之前加金币
        yield break;
    }

    /// <summary>
    /// A fade-in effect is placed over each changed cell before the data is replaced; the new cells
    /// are then post-processed and emergency alerts attached.
    /// </summary>
    public IEnumerator ChangeCellsAni(StepChangeCells changeCells)
    {
        foreach (var cell in changeCells) {
            var pos = locator.GetCellPos(cell.Pos);
            var go = uiGfxLayer.uiFactory.poolCellFadeIn.Alloc();
            uiGfxLayer.ShowAtPos(go, pos);
        }

        board.SetCells(changeCells.cells);
        PostProcessNewCells(changeCells.cells);
        ShowEmergencyCookAlert();

        yield break;
    }

	// 计算每一列需要额外的掉落offset
	// （例如： 中间有些位置没有cell，导致最顶上的cell不能直接掉落到底。需要加上这些空着的offset）
    private static void CalcDropOffset(List<int> result, GUIBoard board)
    {
        // The list is refilled with seven zeros so that result[col] can be assigned by index.
        result.Clear();
        result.AddRange(new int[7]);

        for (int col = 0; col < board.Cols; ++col) {
            int offset = 0;
            // Counts empties from the last row toward row 0 and stops at the first adobe cell;
            // with rows 5 and 4 empty and row 3 adobe, the offset is 2.
            for (int row = board.Rows-1; row >= 0; --row) {
                var cellData = board.GetCellData(row, col);
                if (cellData.type == CellType.CELL_TYPE_EMPTY) {
                    ++offset;
                }
                else if (cellData.type == CellType.CELL_TYPE_ADOBE) {
                    break;
                }
            }
            result[col] = offset;
        }
    }

    public IEnumerator ComboEndedAni(StepComboEnded comboEnded)
    {
        uiFightPanel.HideCombo();
        yield break;
    }

    public IEnumerator RestoreDungeonAni(StepRestoreDungeon restore)
    {
        if (restore.showBloodDanger)
        {
            ShowBloodDangerSlimeAlert();
        }
        ShowEmergencyCookAlert();
        yield break;
    }

    public IEnumerator HurtAni(StepHurtPlayer hurtPlayer)
    {
        if (hurtPlayer.showBloodDanger) {
            ShowBloodDangerSlimeAlert();
        }
        yield break;
    }

    /// <summary>
    /// Detaching before attaching refreshes the alerts for the new round.
    /// </summary>
    public IEnumerator RoundStartAni(StepStartRound stepStartRound)
    {
        RemoveEmergencyCookAlert();
        ShowEmergencyCookAlert();
        yield break;
    }

    #region BloodDanger

    /// <summary>
    /// Attaches the blood-danger effect to every life cell, passing 4f; the outer variable runs
    /// over rows and is passed first, like the row index in the other loops.
    /// </summary>
    private void ShowBloodDangerSlimeAlert()
    {
        for (int col = 0; col < board.Rows; ++col) {
            for (int row = 0; row < board.Cols; ++row) {
                var cell = board.GetCellData(col, row);
                if (cell.type == CellType.CELL_TYPE_LIFE) {
                    var guiCell = board.GetCell(col, row);
                    guiCell.AttachGfx(uiGfxLayer.uiFactory.poolBloodDanger, 4f);
                }
            }
        }
    }
    
    /// <summary>
    /// Only border cells are checked, and each one that reports IsEmergency gets the blood-danger
    /// effect with -1f passed instead of 4f.
    /// </summary>
    private void ShowEmergencyCookAlert()
    {
        for (int row = 0; row < board.Rows; ++row) {
            for (int col = 0; col < board.Cols; ++col) {

                if (row == 0 || row == board.Rows-1 || col == 0 || col == board.Cols-1) {
                    var cell = board.GetCellData(row, col);
                    var guiCell = board.GetCell(row, col);
                    if (cell.IsEmergency(board.Rows, board.Cols)) {
                        guiCell.AttachGfx(uiGfxLayer.uiFactory.poolBloodDanger, -1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans the whole board and detaches the effect from cook cells that no longer report
    /// IsEmergency.
    /// </summary>
    private void RemoveEmergencyCookAlert()
    {
        for (int row = 0; row < board.Rows; ++row) {
            for (int col = 0; col < board.Cols; ++col) {
                var cell = board.GetCellData(row, col);
                var guiCell = board.GetCell(row, col);
                if (cell.IsCookType() && !cell.IsEmergency(board.Rows, board.Cols)) {
                    guiCell.DetachGfx(uiGfxLayer.uiFactory.poolBloodDanger);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// All collaborators are set once in the constructor and never replaced.
    /// </summary>
    private readonly GUIBoard board;
    private readonly GUIFightAudioPlayer uiAudioPlayer;
    private readonly FightElementLocator locator;
    private readonly GUIFightGFXLayer uiGfxLayer;
    private readonly GUIFightStatus uiStatus;
    private readonly GUIFightPanel uiFightPanel;
    private readonly GUIBoardMask boardMask;
}

} // namespace Dravonix.UI
