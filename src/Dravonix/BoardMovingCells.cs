/*
 * Tracks the set of positions of currently active cells. Add, Remove and Clear each reassign the
 * field with the set returned by Union, Except or Empty. UnionOfMoveTo turns a list of drops into
 * their destination positions.
 */
using System.Collections.Generic;

namespace Dravonix
{
    /// <summary>
    /// 表示当前活动中的方块的集合
    /// </summary>
    public class BoardMovingCells
    {
        private DataCellPosSet movingCells;
        public DataCellPosSet Cells { get { return movingCells; } }

        public void Clear()
        {
            movingCells = DataCellPosSet.Empty;
        }

        public void Add(DataCellPosSet cells)
        {
            movingCells = movingCells.Union(cells);
        }

        public void Remove(DataCellPosSet cells)
        {
            movingCells = movingCells.Except(cells);
        }

        /// <summary>
        /// Only the destination of each drop is collected; the set merges duplicate destinations.
        /// </summary>
        public static DataCellPosSet UnionOfMoveTo(List<CellDropGroup> moveList)
        {
            var drop = DataCellPosSet.Empty;
            foreach (var group in moveList) drop = drop.Add(group.posTo);
            return drop;
        }
    }
}
