/*
 * Holds the fight's cell board and applies every change to it: user swaps, skill removals, direct
 * cell changes and a cascade loop that drops, refills, removes joined tuples, detonates explosives
 * and runs auto-moves until a pass changes nothing, then checks whether the board must be reset.
 * Each mutation records the affected positions in movingCells. The cascade loop takes and clears
 * that set once per pass, together with the one-shot skill cast position, to place style rewards.
 * Each removal phase sits between before/after events, with per-step events inside, so listeners
 * can group what they show. Cells with several lives are weakened in place instead of removed.
 */
using System.Collections.Generic;

namespace Dravonix {
    public class FightBoardMan : FightGameMan {
        /// <summary>
        /// Current board; Start and Restore also publish this same object to the global game data.
        /// </summary>
        public DataBoard board;
        
        /// <summary>
        /// Positions moved, changed or generated since the last scan. RemoveCellLoop takes them
        /// once per pass as the "moves" used to place style rewards, then clears them; removed
        /// positions are taken out as they go.
        /// </summary>
        private readonly BoardMovingCells movingCells = new BoardMovingCells();
        /// <summary>
        /// Set by CastSkillOnPos and read only by the next RemoveCellLoop pass, which resets it to
        /// Invalid, so it affects at most one scan.
        /// </summary>
        private DataCellPos skillCastPos = DataCellPos.Invalid;

        /// <summary>
        /// OnBeforeCellRemove/OnAfterCellRemove wrap a whole removal phase; the Step events wrap
        /// each single step inside it, such as one explosion wave.
        /// </summary>
        public event System.Action OnBeforeCellRemove;
        public event System.Action OnBeforeCellRemoveStep;
        public event System.Action<DataCellPosSet, int> BeforeCellTupleNormalRemoved;
        /// <summary>
        /// Raised through NotifyCellTupleSpecialRemoved, which always passes 1 as the final int.
        /// </summary>
        public event System.Action<DataCell, DataCellPosSet, CellRemoveStyle, int> OnCellTupleSpeicallRemoved;
        public event System.Action<DataCellPosSet, CellRemoveStyle> OnCellTupleSkillRemoved;
        public event System.Action<List<BoardStyleRemove>> OnCellRemoveStyle;
        public event System.Action OnAfterCellRemoveStep;
        public event System.Action OnAfterCellRemove;
        public event System.Action<List<DataCell>> OnCellTypeChanged;
        public event System.Action<DataCell> OnCellWeaken;
        public event System.Action<List<CellDropGroup>, DataCellPosSet> OnCellDroppedAndGenerated;
        public event System.Action<List<DataCellPosPair>> OnCellSwapped;
        public event System.Action<bool, DataBoard, DataCellPosSet> OnBoardReset;
        public event System.Action<int> OnComboEnded;
        public event System.Action<VisualEffect> OnPlayVisualEffect;
        
        /// <summary>
        /// Builds the id list with boardId in front, creates the board, fills it with the shared
        /// Random and publishes it; a null resetIds gives a one-element list.
        /// </summary>
        public void Start(int boardId, int[] resetIds)
        {
            int[] resetBoards;
            if (resetIds == null) {
                resetBoards = new[] {boardId};
            }
            else {
                // boardId goes first. For example, resetIds {5, 6} with boardId 9 gives {9, 5, 6}.
                resetBoards = new int[resetIds.Length + 1];
                System.Array.Copy(resetIds, 0, resetBoards, 1, resetIds.Length); 
                resetBoards[0] = boardId;
            }
            board = new DataBoard(resetBoards, 0);
            BoardFactory.InitBoard(Random, board);
            // Moves from an earlier board must not reach the first scan of the new one.
            movingCells.Clear();
            Bean<GameData>.Instance.localfight.board = board;
        }
        /// <summary>
        /// Adopts an existing board as is, with no InitBoard call; only pending moves are cleared
        /// and the board is published.
        /// </summary>
        public void Restore(DataBoard b)
        {
            board = b;
            movingCells.Clear();
            Bean<GameData>.Instance.localfight.board = board;
        }
        /// <summary>
        /// Only records the position; it takes effect in the next CheckBoard cascade, where
        /// CalculateStyleRemovePos receives it.
        /// </summary>
        public void CastSkillOnPos(DataCellPos cellPos)
        {
            skillCastPos = cellPos;
        }

        /// <summary>
        /// Swaps the two cells, marks both positions as moved and reports one pair. Joined tuples
        /// are not evaluated here; that happens only when CheckBoard runs.
        /// </summary>
        public void UserSwapCell(DataCellPos cellPos0, DataCellPos cellPos1)
        {
            using(TempList<DataCellPosPair> swapList = TempList<DataCellPosPair>.Alloc()) {
                board.SwapCells(cellPos0, cellPos1);
                movingCells.Add(DataCellPosSet.Union(cellPos0, cellPos1));
                swapList.Add(new DataCellPosPair(cellPos0.Row, cellPos0.Col, cellPos1.Row, cellPos1.Col));
                NotifyCellSwapped(swapList);
            }
        }

        /// <summary>
        /// Applies one type and state to every listed position, marks them moved and reports the
        /// cells read back from the board after the change.
        /// </summary>
        public void ChangeCells(DataCellPosSet cellPosList, CellType cellType, CellState cellState)
        {
            board.ChangeCellList(cellPosList, cellType, cellState);
            movingCells.Add(cellPosList);
            using(TempList<DataCell> changeGroupList = TempList<DataCell>.Alloc()) {
                foreach (var pos in cellPosList) {
                    changeGroupList.Add(board.GetCell(pos.Row, pos.Col));
                }
                NotifyCellTypeChanged(changeGroupList);
            }

        }

        /// <summary>
        /// Overload taking parallel lists, passed unchanged to ChangeCellList; the cells reported
        /// are read back per position after the change.
        /// </summary>
        public void ChangeCells(List<DataCellPos> cellPosList, List<CellType> cellType, List<CellState> cellState) {
            board.ChangeCellList(cellPosList, cellType, cellState);
            movingCells.Add(DataCellPosSet.Union(cellPosList));
            using (TempList<DataCell> changeGroupList = TempList<DataCell>.Alloc()) {
                foreach (var pos in cellPosList) {
                    changeGroupList.Add(board.GetCell(pos));
                }
                NotifyCellTypeChanged(changeGroupList);
            }
        }

        /// <summary>
        /// Writes the whole cell at its own Pos and reports that same object, not a copy read back.
        /// SetCellsByStyle uses this to place reward cells.
        /// </summary>
        public void ChangeCell(DataCell cell) {
            board.SetCell(cell);
            movingCells.Add(new DataCellPosSet(cell.Pos));
            using (TempList<DataCell> changeGroupList = TempList<DataCell>.Alloc()) {
                changeGroupList.Add(cell);
                NotifyCellTypeChanged(changeGroupList);
            }
        }

        /// <summary>
        /// An empty set returns before any event is raised. The skill removal is one step, followed
        /// by one step per chain-explosion wave. Dropping and refilling wait for CheckBoard.
        /// </summary>
        public void RemoveCellBySkill(DataCellPosSet cellPosList, CellRemoveStyle removeStyle)
        {
            if(cellPosList.Count == 0) {
                return;
            }
            using (TempList<DataCell> explosive = TempList<DataCell>.Alloc()) {
                // Explosives are gathered from the board before the removal step clears those
                // positions.
                BoardCellExplode.GetExplosive(board, cellPosList, explosive);
                NotifyBeforeCellRemove();
                RemoveCellBySkillStep(cellPosList, removeStyle);
                // Each step hands the list back to GetExplosive with the positions it hit, so the
                // loop runs one wave at a time while a wave reaches further explosives.
                while (explosive.Count > 0) {
                    RemoveByCellExplosionStep(explosive);
                }
                NotifyAfterCellRemove();
            }
        }

        /// <summary>
        /// For a swap pair that triggers a clear-by-type, removes every cell of the returned type
        /// plus both swapped cells, plays an effect from the source cell, then runs chain
        /// explosions.
        /// </summary>
        public void CheckSwapBombAnyCell(DataCellPos pos0, DataCellPos pos1) {
            var cell0 = board.GetCell(pos0);
            var cell1 = board.GetCell(pos1);
            var removeType = BoardCellBombAny.GetRemoveTypeOnSwap(cell0, cell1);
            // CELL_TYPE_NULL means this swap pair triggers no clear-by-type, so nothing happens.
            if (removeType == CellType.CELL_TYPE_NULL) return;
            using (TempList<DataCell> explosive = TempList<DataCell>.Alloc()) {
                // Every position holding removeType, whatever its state.
                var all = board.Filter(DataCellPosSet.All, removeType, CellState.CELL_STATE_ANY);
                BoardCellExplode.GetExplosive(board, all, explosive);
                var exchanged = DataCellPosSet.Union(pos0, pos1);
                // Adding the swapped pair makes sure both swapped cells go even when their own
                // type differs from removeType.
                var union = all.Union(exchanged);
                var source = BoardCellBombAny.GetSwapExpolsionSource(cell0, cell1);
                // The effect is drawn from the source cell to every other affected position; the
                // source itself is left out of the targets.
                ShowEffectOnCells(source.Pos, union.Except(source.Pos), BoardCellExplode.GetExplosionEffectId(source));
                NotifyBeforeCellRemove();
                RemoveCellBySkillStep(union, CellRemoveStyle.CELL_REMOVE_STYLE_NORMAL);
                while (explosive.Count > 0) {
                    RemoveByCellExplosionStep(explosive);
                }
                NotifyAfterCellRemove();
            }
        }

        /// <summary>
        /// moveSpecialCells allows one auto-move pass; explodeBombs detonates a random remaining
        /// explosive on passes where nothing joined. The reset check runs only after the cascade
        /// has settled.
        /// </summary>
        public void CheckBoard(bool moveSpecialCells = false, bool explodeBombs = false)
        {
            RemoveCellLoop(moveSpecialCells, explodeBombs);
            CheckBoardReset();
        }

        /// <summary>
        /// Each reset increments reset_count. While it is below the number of reset boards,
        /// InitBoard rebuilds the board and listeners get All. Example with reset_boards {9, 5, 6}:
        /// resets 1 and 2 rebuild it; from reset 3 on, ResetBoard regenerates cells in place and
        /// reports only the replaced positions.
        /// </summary>
        private void CheckBoardReset()
        {
            if (!BoardScanner.NeedReset(board)) {
                return;
            }
            board.reset_count++;
            // Read before InitBoard or ResetBoard change the board, so it describes the board that
            // needed the reset.
            bool isClear = BoardReset.IsClear(board);
            if (board.reset_count < board.reset_boards.Length) {
                Global.Assert(BoardFactory.InitBoard(Random, board), "Cannot init reset board");
                NotifyBoardReset(isClear, board, DataCellPosSet.All);
            }
            else {
                DataCellPosSet remove; 
                ResetBoard(out remove);
                NotifyBoardReset(isClear, board, remove);
            }
        }

        /// <summary>
        /// BuffMan is told first. GetStableCellsOnReset picks the positions to replace and the
        /// cells to generate. Attempts repeat until the board neither needs a reset nor has
        /// anything removable. After 1000 failed attempts it logs an error and keeps the last
        /// board.
        /// </summary>
        private void ResetBoard(out DataCellPosSet remove)
        {
            BuffMan.OnBoardReset();
            using (TempList<DataCell> generateCells = TempList<DataCell>.Alloc()) {
                BoardReset.GetStableCellsOnReset(this.board, out remove, generateCells);
                int count = 0;
                // Every attempt reuses the same remove set and generateCells; remove is also what
                // the caller reports to listeners.
                while (true) {
                    board.RemoveCells(remove);
                    board.GenerateNewCells(remove, Random, PlayerMan.GetPlayerPropertyChangeMap(), generateCells);
                    // Regenerated cells must not count as moves in the next scan.
                    movingCells.Clear();
                    if (!BoardScanner.NeedReset(board) && !BoardScanner.CheckBoardRemovable(board)) {
                        break;
                    }
                    if (++count >= 1000) {
                        LogMan.Error("can not generate a stable board");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false at once when no cell auto-moves. Otherwise it reports the computed swaps,
        /// removes the surviving cells as move-outs, and returns whether any move happened, which
        /// keeps RemoveCellLoop running for another pass.
        /// </summary>
        private bool CheckAutoMoveCells()
        {
            if (!BoardCellAutoMove.HasAutoMove(board)) {
                return false;
            }
            using (TempList<DataCellPosPair> move = TempList<DataCellPosPair>.Alloc()) {
                DataCellPosSet survive;
                BoardCellAutoMove.CalculateMove(board, move, out survive);
                NotifyCellSwapped(move);
                // Survivors leave the board the same way escaping cells do: MOVE_OUT style and
                // escape effect, one event per cell.
                if (survive.Any()) {
                    NotifyBeforeCellRemove();
                    NotifyBeforeCellRemoveStep();
                    foreach (var pos in survive) {
                        var cell = board.GetCell(pos);
                        NotifyCellTupleSpecialRemoved(cell, new DataCellPosSet(pos), CellRemoveStyle.CELL_REMOVE_STYLE_MOVE_OUT);
                        ShowEffectOnCell(pos, BoardEscapeCells.GetEscapeEffectId(cell));
                    }
                    NotifyAfterCellRemoveStep();
                    // Removal follows the step events, so listeners still see the cells on the
                    // board while handling them.
                    board.RemoveCells(survive);
                    movingCells.Remove(survive);
                    NotifyAfterCellRemove();
                }
                return move.Count > 0;
            }
        }

        /// <summary>
        /// Drops cells into holes and marks their destinations as moved. New cells are generated
        /// only when neither the board config nor the player switches disable drop; otherwise
        /// listeners get an empty generated set and the holes stay.
        /// </summary>
        private void FillEmptyCellsAndDrop()
        {
            using (TempList<CellDropGroup> changeGroupList = TempList<CellDropGroup>.Alloc()) {
                board.CellsFallDown(changeGroupList);
                movingCells.Add(BoardMovingCells.UnionOfMoveTo(changeGroupList));
                if (!board.Conf.disable_drop && !PlayerMan.GetPlayerPropertyChangeMap().switches.DisableDrop) {
                    DataCellPosSet set = board.GenerateNewCellsByDrop(Random, PlayerMan.GetPlayerPropertyChangeMap(), null);
                    movingCells.Add(set);
                    NotifyCellDroppedAndGenerated(changeGroupList, set);
                }
                else {
                    NotifyCellDroppedAndGenerated(changeGroupList, DataCellPosSet.Empty);
                }
            }
        }

        /// <summary>
        /// One pass: drop and refill, escapes, snapshot and clear the moves and skill position,
        /// scan joined tuples, remove them with style rewards and chain explosions, optionally
        /// force one bomb, optionally auto-move once. The loop ends on the first pass where none of
        /// these did anything. combo adds up tuple counts over all passes.
        /// </summary>
        private void RemoveCellLoop(bool moveAutoMoveCells, bool forceExplodeRemainBombs)
        {
            using (TempList<DataCellPosSet> removeTuples = TempList<DataCellPosSet>.Alloc()) {
                using (TempList<DataCell> explosive = TempList<DataCell>.Alloc()) {
                    using (TempList<BoardStyleRemove> styleRemove = TempList<BoardStyleRemove>.Alloc()) {
                        int combo = 0;
                        while (true) {
                            FillEmptyCellsAndDrop();
                            int escapes = CheckCellEscape();
                            // Snapshot taken before Clear, so this scan sees the drops, swaps and
                            // changes made since the previous one.
                            DataCellPosSet allMoves = movingCells.Cells;
                            DataCellPos skillCast = skillCastPos;
                            movingCells.Clear();
                            skillCastPos = DataCellPos.Invalid;
                            BoardScanner.GetAllJoinedTuple(board, removeTuples);
                            if (removeTuples.Count > 0) {
                                BoardCellExplode.GetExplosive(board, removeTuples, explosive);
                                BoardScanner.GetStyleRemove(board, removeTuples, styleRemove);
                                // Reward positions depend on the skill cast position, the moves
                                // and Random.
                                BoardScanner.CalculateStyleRemovePos(styleRemove, Random, skillCast, allMoves);
                                // Sorting makes the order of reward placement and notification
                                // independent of scan order.
                                SortStylishRemove(styleRemove);
                                if(StyleJoin.IsActionEnabled(DungeonMan.dungeon) && styleRemove.Count > 0) {
                                    StyleJoin.MarkActionTriggered(styleRemove);
                                }
                                NotifyBeforeCellRemove();
                                // Reward cells are placed after the removal step, so RemoveCells
                                // does not erase them.
                                combo = RemoveJoinedCellStep(removeTuples, combo);
                                SetCellsByStyle(styleRemove);
                                while (explosive.Count > 0) {
                                    RemoveByCellExplosionStep(explosive);
                                }
                                NotifyAfterCellRemove();
                            }
                            bool bExplode = false;
                            // Only on a pass with no joined tuples. An invalid position means no
                            // explosive is left, so this pass ends the loop unless something else
                            // happened.
                            if(removeTuples.Count == 0 && forceExplodeRemainBombs) {
                                DataCellPos rndBomb = BoardCellExplode.GetRandomExplosive(board, Random);
                                if (rndBomb.IsValid) {
                                    bExplode = true;
                                    explosive.Clear();
                                    explosive.Add(board.GetCell(rndBomb));
                                    NotifyBeforeCellRemove();
                                    while (explosive.Count > 0) {
                                        RemoveByCellExplosionStep(explosive);
                                    }
                                    NotifyAfterCellRemove();
                                }   
                            }
                            bool autoMove = false;
                            if (moveAutoMoveCells) {
                                autoMove = CheckAutoMoveCells();
                                // Cleared after first use, so auto-move runs at most once per
                                // CheckBoard call.
                                moveAutoMoveCells = false;
                            }
                            if (escapes == 0 && removeTuples.Count == 0 && !autoMove && !bExplode) {
                                break;
                            }
                        }
                        // Reported once per cascade, including 0 when nothing joined.
                        NotifyComboEnded(combo);
                    }
                }
            }
        }

        /// <summary>
        /// Places the cell of each entry that has an action, through ChangeCell so it counts as
        /// moved and is reported, and plays its effect. The full list, including entries without an
        /// action, then goes to listeners.
        /// </summary>
        private void SetCellsByStyle(List<BoardStyleRemove> styleRemove) {
            using(var enumerator = styleRemove.GetEnumerator()) {
                BoardStyleRemove remove;
                while (enumerator.MoveNext()) {
                    remove = enumerator.Current;
                    if (remove.hasAction) {
                        ChangeCell(remove.actionSet);
                        ShowEffectOnCell(remove.actionSet.Pos, remove.effect_id);
                    }
                }
            }
            NotifyStyleAction(styleRemove);
        }

        /// <summary>
        /// Orders by type, then row, then column. Example: same type, rows 2 and 5 gives -3, so the
        /// row-2 entry comes first.
        /// </summary>
        private void SortStylishRemove(List<BoardStyleRemove> list) {
            list.Sort((BoardStyleRemove a, BoardStyleRemove b) => {
                if (a.type != b.type) {
                    return (int)a.type - (int)b.type;
                }
                if (a.pos.Row != b.pos.Row) {
                    return a.pos.Row - b.pos.Row;
                }
                if(a.pos.Col != b.pos.Col) {
                    return a.pos.Col - b.pos.Col;
                }
                return 0;
            });

        }

        /// <summary>
        /// Returns the escape count so RemoveCellLoop runs again and refills the holes left behind.
        /// </summary>
        private int CheckCellEscape()
        {
            DataCellPosSet escape = BoardEscapeCells.GetEscapeCells(board);
            if (escape.Count > 0) {
                NotifyBeforeCellRemove();
                RemoveEscapedCells(escape);
                NotifyAfterCellRemove();
            }
            return escape.Count;
        }

        /// <summary>
        /// Each escaping cell is reported alone with MOVE_OUT style and its effect, and only then
        /// removed from the board and from the moves.
        /// </summary>
        private void RemoveEscapedCells(DataCellPosSet remove)
        {
            NotifyBeforeCellRemoveStep();
            foreach (var pos in remove) {
                var cell = board.GetCell(pos);
                NotifyCellTupleSpecialRemoved(cell, new DataCellPosSet(pos), CellRemoveStyle.CELL_REMOVE_STYLE_MOVE_OUT);
                ShowEffectOnCell(pos, BoardEscapeCells.GetEscapeEffectId(cell));
            }
            NotifyAfterCellRemoveStep();
            board.RemoveCells(remove);
            movingCells.Remove(remove);
        }

        /// <summary>
        /// Listeners get only positions that will disappear; multi-life cells are left out here and
        /// weakened by RemoveOrWeakenOnBoard.
        /// </summary>
        private void RemoveCellBySkillStep(DataCellPosSet remove, CellRemoveStyle removeStyle)
        {
            NotifyBeforeCellRemoveStep();
            var multiLife = BoardCellMultiLife.GetMultilife(board, remove);
            NotifyCellTupleSkillRemoved(remove.Except(multiLife), removeStyle);
            RemoveOrWeakenOnBoard(remove);
            NotifyAfterCellRemoveStep();
        }

        /// <summary>
        /// Overlapping tuples are merged, so a shared cell is removed once, but combo still counts
        /// every tuple. Example: combo 2 with 3 tuples becomes 5 and is passed to the event.
        /// </summary>
        private int RemoveJoinedCellStep(List<DataCellPosSet> removeTuples, int combo)
        {
            NotifyBeforeCellRemoveStep();
            combo += removeTuples.Count;
            DataCellPosSet remove = DataCellPosSet.Union(removeTuples);
            DataCellPosSet multiLife = BoardCellMultiLife.GetMultilife(board, remove);
            NotifyBeforeCellsNormalRemove(remove.Except(multiLife), combo);
            RemoveOrWeakenOnBoard(remove);
            NotifyAfterCellRemoveStep();
            return combo;
        }

        /// <summary>
        /// CalcExplode adds each blast to remove through ref, so one step covers every explosive in
        /// the current wave. Explosives with an empty blast get neither effect nor event.
        /// </summary>
        private void RemoveByCellExplosionStep(List<DataCell> explosive)
        {
            NotifyBeforeCellRemoveStep();
            DataCellPosSet remove = DataCellPosSet.Empty;
            foreach (var item in explosive) {
                var explode = BoardCellExplode.CalcExplode(board, Random, item, ref remove);
                if (explode != DataCellPosSet.Empty) {
                    int effectId = BoardCellExplode.GetExplosionEffectId(item);
                    ShowEffectOnCells(item.Pos, explode, effectId);
                    var multiLife = BoardCellMultiLife.GetMultilife(board, explode);
                    NotifyCellTupleSpecialRemoved(item, explode.Except(multiLife), BoardCellExplode.GetRemoveStyle(item));
                }
            }
            // Reads the next wave of explosives from the blast area before RemoveOrWeakenOnBoard
            // clears it.
            BoardCellExplode.GetExplosive(board, remove, explosive);
            RemoveOrWeakenOnBoard(remove); 
            NotifyAfterCellRemoveStep();
        }

        /// <summary>
        /// Cells without multiple lives are removed and taken out of the moves; the others stay on
        /// the board and are weakened.
        /// </summary>
        private void RemoveOrWeakenOnBoard(DataCellPosSet cellPosList)
        {
            var multiLife = BoardCellMultiLife.GetMultilife(board, cellPosList);
            var nonMultiLife = cellPosList.Except(multiLife);
            board.RemoveCells(nonMultiLife);
            movingCells.Remove(nonMultiLife);
            if (!multiLife.IsEmpty()) {
                WeakenCells(multiLife);
            }
        }

        /// <summary>
        /// The weaken event and the effect id use the old cell before it is replaced. Weakened
        /// positions count as moved, and the type-changed event reports the cells read back after
        /// the change.
        /// </summary>
        private void WeakenCells(DataCellPosSet mulitLife)
        {
            foreach (var pos in mulitLife) {
                var cell = board.GetCell(pos);
                NotifyCellWeaken(cell);
                board.SetCell(BoardCellMultiLife.GetWeakenCell(cell));
                ShowEffectOnCell(cell.Pos, BoardCellMultiLife.GetWeakenEffectId(cell));
            }
            movingCells.Add(mulitLife);
            using (TempList<DataCell> changeGroupList = TempList<DataCell>.Alloc()) {
                foreach (var pos in mulitLife) {
                    changeGroupList.Add(board.GetCell(pos.Row, pos.Col));
                }
                NotifyCellTypeChanged(changeGroupList);
            }
        }

        /// <summary>
        /// An id of 0 or an id with no config plays nothing; otherwise the one position is both
        /// source and target.
        /// </summary>
        private void ShowEffectOnCell(DataCellPos dataCellPos, int effect_id) {
            if (effect_id == 0) {
                return;
            }
            var conf = Config.Get<ConfVisualEffect>(effect_id, true);
            if (conf == null) {
                return;
            }
            VisualEffect effect;
            var targets = new DataCellPosSet(dataCellPos);
            effect = new VisualEffect(conf, VisualEffect.Flag.PlayOnce, targets, new DataCellPosSet(dataCellPos), default(DataIndexSet), default(DataIndexSet), default(DataIndexSet), default(DataIndexSet));
            NotifyPlayVisualEffect(effect);
        }

        /// <summary>
        /// The source position is the effect's origin set and targets are the given positions.
        /// </summary>
        private void ShowEffectOnCells(DataCellPos source, DataCellPosSet targets, int effect_id) {
            if(effect_id == 0) {
                return;
            }
            var conf = Config.Get<ConfVisualEffect>(effect_id, true);
            if(conf == null) {
                return;
            }
            VisualEffect effect;
            var apply = new DataCellPosSet(source);
            effect = new VisualEffect(conf, VisualEffect.Flag.PlayOnce, apply, targets, default(DataIndexSet), default(DataIndexSet), default(DataIndexSet), default(DataIndexSet));
            NotifyPlayVisualEffect(effect);
        }

        /// <summary>
        /// Each Notify method checks for null because an event with no subscribers is null and
        /// invoking it would throw.
        /// </summary>
        private void NotifyBeforeCellRemove() {
            if (OnBeforeCellRemove != null) {
                OnBeforeCellRemove();
            }
        }
        
        private void NotifyAfterCellRemove() {
            if (OnAfterCellRemove != null) {
                OnAfterCellRemove();
            }
        }

        private void NotifyBeforeCellRemoveStep() {
            if (OnBeforeCellRemoveStep != null) {
                OnBeforeCellRemoveStep();
            }
        }

        private void NotifyAfterCellRemoveStep() {
            if (OnAfterCellRemoveStep != null) {
                OnAfterCellRemoveStep();
            }
        }

        private void NotifyCellTupleSkillRemoved(DataCellPosSet cells, CellRemoveStyle style) {
            if (OnCellTupleSkillRemoved != null) {
                OnCellTupleSkillRemoved(cells, style);
            }
        }

        private void NotifyCellTupleSpecialRemoved(DataCell specialCell, DataCellPosSet cells, CellRemoveStyle removeStyle) {
            if (OnCellTupleSpeicallRemoved != null) {
                OnCellTupleSpeicallRemoved(specialCell, cells, removeStyle, 1);
            }
        }

        private void NotifyBeforeCellsNormalRemove(DataCellPosSet remove, int combo) {
            if(BeforeCellTupleNormalRemoved != null) {
                BeforeCellTupleNormalRemoved(remove, combo);
            }
        }

        private void NotifyStyleAction(List<BoardStyleRemove> style) {
            if(OnCellRemoveStyle != null) {
                OnCellRemoveStyle(style);
            }
        }

        private void NotifyCellWeaken(DataCell cell) {
            if(OnCellWeaken != null) {
                OnCellWeaken(cell);
            }
        }

        private void NotifyCellTypeChanged(List<DataCell> changeGroupList) {
            if (OnCellTypeChanged != null) {
                OnCellTypeChanged(changeGroupList);
            }
        }

        private void NotifyCellDroppedAndGenerated(List<CellDropGroup> dropList, DataCellPosSet generateCells) {
            if (OnCellDroppedAndGenerated != null) {
                OnCellDroppedAndGenerated(dropList, generateCells);
            }
        }

        private void NotifyCellSwapped(List<DataCellPosPair> swapPos) {
            if (OnCellSwapped != null) {
                OnCellSwapped(swapPos);
            }
        }

        private void NotifyBoardReset(bool isClear, DataBoard newBoard, DataCellPosSet remove) {
            if (OnBoardReset != null) {
                OnBoardReset(isClear, newBoard, remove);
            }
        }
        
        private void NotifyComboEnded(int combo) {
            if (OnComboEnded != null) {
                OnComboEnded(combo);
            }
        }

        private void NotifyPlayVisualEffect(VisualEffect effect) {
            if (OnPlayVisualEffect != null) {
                OnPlayVisualEffect(effect);
            }
        }

    }
}
