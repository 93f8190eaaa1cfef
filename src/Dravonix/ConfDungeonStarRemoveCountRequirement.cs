/*
 * Star requirement that counts the cells removed during a fight and passes when that count lies
 * between min_removes and max_removes, both included. The count comes either from a single cell
 * state or from a sum over every removed cell type that falls inside the cell_type mask.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("dungeon_star_removecount_requirement")]
    public class ConfDungeonStarRemoveCountRequirement : ConfDungeonStarRequirement
    {
        public CellType cell_type;
        public CellState cell_state;
        public int min_removes;
        /// <summary>
        /// The Compare attribute declares that max_removes must be greater than or equal to
        /// min_removes.
        /// </summary>
        [Compare(op= CompareAttribute.OP.GREAT_EQUAL , target="min_removes")]
        public int max_removes;

        public override bool Test(DataFightStatistics data)
        {
            var count = GetRemoves(data);
            return count >= min_removes && count <= max_removes;
        }

        public override string FormatTip(DataFightStatistics data)
        {
            var count = GetRemoves(data);
            // The tip shows the removal count against min_removes.
            return FormatTipText(Test(data), count, min_removes);
        }

        private int GetRemoves(DataFightStatistics data)
        {
            // Any state other than CELL_STATE_ANY counts removals by that state alone and ignores
            // cell_type entirely.
            if (cell_state != CellState.CELL_STATE_ANY)
                return data.GetRemoveCellState(cell_state);

            int removes = 0;
            foreach (KeyValuePair<CellType, int> pair in data.GetRemoveCellTypes())
            {
                // A removed type counts only when all of its bits lie inside the cell_type mask.
                // For example, key 0b010 with mask 0b110 counts, but key 0b011 does not.
                if ((pair.Key & cell_type) == pair.Key)
                {
                    removes += pair.Value;
                }
            }
            return removes;
        }
    }

}
