/*
 * Helpers for the six basic colours: a uniform random pick among them, a membership test, and a
 * test for the attack wildcard type.
 */
using System;

namespace Dravonix
{
    public class BoardColorCells
    {
        public static CellType GetRandom6Color(IRandomGenerator random)
        {
            // Results 0 to 5 each map to one colour, with the life type counted as the sixth. Any
            // other value falls to the default and reaches the throw below.
            switch (random.RandomIntRange(0, 6))
            {
                default: break;
                case 0: return CellType.CELL_TYPE_RED;
                case 1: return CellType.CELL_TYPE_GREEN;
                case 2: return CellType.CELL_TYPE_BLUE;
                case 3: return CellType.CELL_TYPE_YELLOW;
                case 4: return CellType.CELL_TYPE_PURPLE;
                case 5: return CellType.CELL_TYPE_LIFE;
            }

            throw new Exception();
        }

        public static bool IsIn6Color(DataCell cell)
        {
            // Membership is decided by AcceptType against the any-6-colour type, not by comparing
            // against the six values listed above.
            return cell.AcceptType(CellType.CELL_TYPE_ANY_6_COLOR);
        }

        /// <summary>
        /// 判断是不是攻击逢魔方块(破盾/破甲)
        /// </summary>
        public static bool IsAttackWildcardCell(DataCell cell)
        {
            return cell.type == CellType.CELL_TYPE_MACTH_ANY_ATTACK;
        }
    }
}
