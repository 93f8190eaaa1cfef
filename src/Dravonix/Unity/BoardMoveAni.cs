/*
 * Animates a cell for a swap. The cell moves to the target slot, or back to its own slot when
 * exchangeBack is set, either with its drag animation and a direction or as a plain timed move.
 */
using UnityEngine;

namespace Dravonix.Unity
{
    using Dravonix.UI;
    internal static class BoardMoveAni
    {
        public static void MoveCell(GUIBoard board, DataCellPos cellPos, DataCellPos moveToPos, bool exchangeBack)
        {
            var cell = board.GetCell(cellPos);
            if (cell == null)
            {
                return;
            }

            Vector3 targetPos;
            if (exchangeBack)
            {
                targetPos = board.CalcCellPos(cellPos.Row, cellPos.Col);
            }
            else
            {
                targetPos = board.CalcCellPos(moveToPos.Row, moveToPos.Col);
            }

            if (cell.HasDragAni)
            {
                MoveDirection dragDir;
                if (exchangeBack)
                {
                    // Going back, the direction runs from the target slot to the cell's own slot,
                    // the reverse of the forward move.
                    dragDir = CalcMoveDir(moveToPos, cellPos);
                }
                else
                {
                    dragDir = CalcMoveDir(cellPos, moveToPos);
                }

                cell.DragMoveTo(targetPos, dragDir);
            }
            else
            {
                cell.MoveTo(targetPos, Config.fightani.time_for_exchange);
            }
        }

        private static MoveDirection CalcMoveDir(DataCellPos fromPos, DataCellPos toPos)
        {
            // Rows win over columns: from (2,3) to (3,3) gives MOVE_UP, to (2,1) gives MOVE_LEFT,
            // and the same position gives MOVE_NONE; a diagonal step is judged by its row change
            // alone.
            var rowDir = toPos.Row - fromPos.Row;
            var colDir = toPos.Col - fromPos.Col;
            if (rowDir != 0)
            {
                return rowDir > 0 ? MoveDirection.MOVE_UP : MoveDirection.MOVE_DOWN;
            }
            else if (colDir != 0)
            {
                return colDir > 0 ? MoveDirection.MOVE_RIGHT : MoveDirection.MOVE_LEFT;
            }
            else
            {
                return MoveDirection.MOVE_NONE;
            }
        }
    }
}
