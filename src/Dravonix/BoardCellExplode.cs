/*
 * Turns explosive cells (bomb, chain-bolt and cross states, plus the bomb-any type) into the
 * positions their blast clears. Callers pick explosive cells with GetExplosive or
 * GetRandomExplosive, then call CalcExplode for each one, passing the same allRemoved set by ref
 * on every call. Each shape skips positions already in allRemoved and adds the ones it takes, so
 * within one shared set a position is returned by at most one explosion. The bomb-any type is
 * tested before any state, in both GetRemoveStyle and CalcExplode, so a bomb-any cell carrying a
 * bomb state still behaves as bomb-any.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
    /// <summary>
    /// 方块连锁消除的帮助类
    /// </summary>
    public class BoardCellExplode
    {
        /// <summary>
        /// 方块被消除时消除效果，该类型的评估优先级是最低的，只有在以下2种情况下才会采用
        /// 1. 当前一次没有其他类型的消除，则计算本次消除效果
        /// 2. 一次消除了多种类型的消除时，只有消除的是类型（CELL_REMOVE_STYLE_NORMAL）才计算这种方式
        /// </summary>
        public static CellRemoveStyle GetRemoveStyle(DataCell cell)
        {
            // The type check comes first, so a bomb-any cell reports NORMAL whatever its state is.
            switch (cell.type)
            {
                case CellType.CELL_TYPE_BOMB_ANY:
                    return CellRemoveStyle.CELL_REMOVE_STYLE_NORMAL;
            }
            switch (cell.state)
            {
                case CellState.CELL_STATE_CHAIN_BOLT:
                    return CellRemoveStyle.CELL_REMOVE_STYLE_CHAIN_BOLT;
                case CellState.CELL_STATE_BOMB:
                    return CellRemoveStyle.CELL_REMOVE_STYLE_BOMB;
                case CellState.CELL_STATE_CROSS:
                    return CellRemoveStyle.CELL_REMOVE_STYLE_CROSS;
                default:
                    return CellRemoveStyle.CELL_REMOVE_STYLE_NORMAL;
            }
        }

        /// <summary>
        /// 消除时，判断是否能被消除
        /// </summary>
        private static bool CanRemoveByExplosion(DataCell cell)
        {
            // Only the drop-bottom type resists explosions; every other type returns true, so
            // callers must test IsEmpty separately.
            switch (cell.type)
            {
                case CellType.CELL_TYPE_DROP_BOTTOM:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// 从指定的点集中找出会被爆炸的点
        /// </summary>
        public static void GetExplosive(DataBoard board, List<DataCellPosSet> cells, List<DataCell> explosive)
        {
            // Clearing first means the output holds only this call's results; a position that
            // appears in two of the sets is added once for each appearance.
            explosive.Clear();
            foreach (var s in cells)
            {
                foreach (var pos in s)
                {
                    DataCell cell = board.GetCell(pos.Row, pos.Col);
                    if (IsExplosive(cell)) explosive.Add(cell);
                }
            }
        }

        /// <summary>
        /// Picks uniformly among every explosive cell on the board and returns DataCellPos.Invalid
        /// when there is none; the result is used as a list index, so the upper bound of
        /// RandomIntRange is exclusive here.
        /// </summary>
        public static DataCellPos GetRandomExplosive(DataBoard board, IRandomGenerator random)
        {
            using (TempList<DataCellPos> list = TempList<DataCellPos>.Alloc())
            {
                foreach (var pos in board)
                {
                    DataCell cell = board.GetCell(pos);
                    if (IsExplosive(cell))
                    {
                        list.Add(pos);
                    }
                }
                if (list.Count > 0) return list[random.RandomIntRange(0, list.Count)];
                return DataCellPos.Invalid;
            }
        }

        /// <summary>
        /// 游戏时，一个区域内的连锁消除状况
        /// </summary>
        public enum RemoveCellHasEffect
        {
            /// <summary>
            /// 普通块有效果
            /// </summary>
            NormalHasEffect = 0,
            /// <summary>
            /// 被消除普通块，结果被剔除
            /// </summary>
            NormalNoEffect = 1,
            /// <summary>
            /// 特殊块
            /// </summary>
            Special = 2,
        }

        /// <summary>
        /// 从指定的点集中找出会被爆炸的点
        /// </summary>
        public static void GetExplosive(DataBoard board, DataCellPosSet cells, List<DataCell> explosive)
        {
            explosive.Clear();
            foreach (var pos in cells)
            {
                DataCell cell = board.GetCell(pos.Row, pos.Col);
                if (IsExplosive(cell)) explosive.Add(cell);
            }
        }

        /// <summary>
        /// 判断是否是一个可以爆炸的方块
        /// </summary>
        static bool IsExplosive(DataCell cell)
        {
            // These four tests must stay in step with the branches of CalcExplode, which handles
            // exactly these cases and returns an empty set for anything else.
            return cell.state == CellState.CELL_STATE_BOMB
                || cell.state == CellState.CELL_STATE_CHAIN_BOLT
                || cell.state == CellState.CELL_STATE_CROSS
                || cell.type == CellType.CELL_TYPE_BOMB_ANY;
        }

        /// <summary>
        /// 计算指定<param name="explode"/>的消除效果，对于清消方式必须按 <see cref="GetRemoveStyle"/>的优先级计算
        /// </summary>
        public static DataCellPosSet CalcExplode(DataBoard board, IRandomGenerator random, DataCell explode, ref DataCellPosSet allRemoved)
        {
            // Type before state, matching the precedence in GetRemoveStyle.
            switch (explode.type)
            {
                case CellType.CELL_TYPE_BOMB_ANY:
                    return RemoveBombAnyCell(random, board, explode, ref allRemoved);
            }
            switch (explode.state)
            {
                case CellState.CELL_STATE_BOMB:
                    return RemoveBombCell(board, explode, ref allRemoved);
                case CellState.CELL_STATE_CHAIN_BOLT:
                    return RemoveChainCell(board, random, ref allRemoved);
                case CellState.CELL_STATE_CROSS:
                    return RemoveCrossCell(board, explode, ref allRemoved);
                default:
                    // A non-explosive cell yields an empty set and leaves allRemoved unchanged.
                    return DataCellPosSet.Empty;
            }
        }

        /// <summary>
        /// Clears the whole column of the cross cell, then its whole row. The centre is taken in
        /// the column pass, and the row pass skips it through allRemoved. On a 9×9 board with
        /// nothing removed yet, that gives up to 9 + 8 = 17 positions.
        /// </summary>
        private static DataCellPosSet RemoveCrossCell(DataBoard board, DataCell explode, ref DataCellPosSet allRemoved)
        {
            DataCellPosSet removed = DataCellPosSet.Empty;
            for (int row = 0; row < board.RowCount; ++row)
            {
                // allRemoved is updated inside the loop, so later checks in this call see the
                // cells this call has already taken.
                if (!board.IsEmpty(row, explode.col) && !allRemoved.Contains(row, explode.col) && CanRemoveByExplosion(board.GetCell(row, explode.col)))
                {
                    removed = removed.Add(row, explode.col);
                    allRemoved = allRemoved.Add(row, explode.col);
                }
            }
            for (int col = 0; col < board.ColCount; ++col)
            {
                if (!board.IsEmpty(explode.row, col) && !allRemoved.Contains(explode.row, col) && CanRemoveByExplosion(board.GetCell(explode.row, col)))
                {
                    removed = removed.Add(explode.row, col);
                    allRemoved = allRemoved.Add(explode.row, col);
                }
            }
            return removed;
        }

        /// <summary>
        /// The chain bolt ignores its own position. It gathers every non-empty, removable cell not
        /// yet in allRemoved, then trims that list to the configured count. With 30 candidates and
        /// a limit of 8, 22 random entries are dropped; with fewer candidates than the limit, all
        /// of them are taken.
        /// </summary>
        private static DataCellPosSet RemoveChainCell(DataBoard board, IRandomGenerator random, ref DataCellPosSet allRemoved)
        {
            DataCellPosSet removed;
            using (TempList<DataCellPos> list = TempList<DataCellPos>.Alloc())
            {
                foreach (var pos in board)
                {
                    if (!board.IsEmpty(pos.Row, pos.Col) && !allRemoved.Contains(pos.Row, pos.Col) && CanRemoveByExplosion(board.GetCell(pos)))
                    {
                        list.Add(pos);
                    }
                }

                // Dropping one uniformly chosen index at a time leaves a random subset of the
                // target size, still in board order.
                while (list.Count > Config.fightconst.default_chain_bolt_remove_cell_count)
                    list.RemoveAt(random.RandomIntRange(0, list.Count));

                removed = DataCellPosSet.Empty;
                foreach (var pos in list)
                {
                    allRemoved = allRemoved.Add(pos.Row, pos.Col);
                    removed = removed.Add(pos.Row, pos.Col);
                }
            }
            return removed;
        }

        /// <summary>
        /// Clears a 3×3 square centred on the bomb, clipped at the board edges, so a bomb at (0,0)
        /// covers only the four cells (0..1, 0..1). The bomb's own cell is included unless it is
        /// already in allRemoved.
        /// </summary>
        private static DataCellPosSet RemoveBombCell(DataBoard board, DataCell explode, ref DataCellPosSet allRemoved)
        {
            DataCellPosSet removed = DataCellPosSet.Empty;
            for (int row = Math.Max(0, explode.row - 1); row <= explode.row + 1 && row < board.RowCount; ++row)
                for (int col = Math.Max(0, explode.col - 1); col <= explode.col + 1 && col < board.ColCount; ++col)
                {
                    if (!board.IsEmpty(row, col) && !allRemoved.Contains(row, col) && CanRemoveByExplosion(board.GetCell(row, col)))
                    {
                        allRemoved = allRemoved.Add(row, col);
                        removed = removed.Add(row, col);
                    }
                }
            return removed;
        }

        /// <summary>
        /// 获取某个位置对应的特效ID
        /// </summary>
        public static int GetExplosionEffectId(DataCell cell)
        {
            // A missing config table and an unlisted type both give 0.
            int explosion_effect_id;
            if (Config.fightconst.type_explosion_effect != null && Config.fightconst.type_explosion_effect.TryGetValue(cell.type, out explosion_effect_id))
                return explosion_effect_id;
            else
                return 0;
        }

        /// <summary>
        /// 寻找爆彩附近的颜色，消除该颜色的所有方块及爆彩自身
        /// </summary>
        /// <returns>被消除的方块</returns>
        private static DataCellPosSet RemoveBombAnyCell(IRandomGenerator random, DataBoard board, DataCell explode, ref DataCellPosSet allRemoved)
        {
            // The colour comes from BoardCellBombAny.FindNearbyColor, which receives the random
            // generator and the bomb's position.
            CellType colorType = BoardCellBombAny.FindNearbyColor(random, explode.Pos, board);

            // Every cell of that colour plus the bomb itself while it is still on the board, minus
            // anything already removed. Like the other shapes, this one skips empty cells; unlike
            // them, it does not check CanRemoveByExplosion.
            DataCellPosSet removed = board.Filter(DataCellPosSet.All, colorType, CellState.CELL_STATE_ANY);
            if (!board.IsEmpty(explode.row, explode.col)) removed = removed.Add(explode.Pos);
            // Except followed by Union keeps allRemoved consistent with the other shapes: this
            // call returns only positions that no earlier explosion has claimed.
            removed = removed.Except(allRemoved);
            allRemoved = allRemoved.Union(removed);
            return removed;
        }
    }
}
