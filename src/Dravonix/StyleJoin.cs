/*
 * Describes shape removals and which of them fire a configured global style action.
 * BoardStyleRemove records the shape type, its positions, colour and anchor position.
 * MarkActionTriggered looks up each entry's action and, for the first entry at each anchor, fills
 * hasAction, the effect id and the cell to place. CellDropGroup pairs the source and destination
 * of a falling cell.
 */
using System.Collections.Generic;

namespace Dravonix
{
    public struct BoardStyleRemove
    {
        public StyleJoinType type;
        public DataCellPosSet tuple;
        public CellType color;
        public DataCellPos pos;
        public bool hasAction;
        public int effect_id;
        public DataCell actionSet;

        public BoardStyleRemove(StyleJoinType type, DataCellPosSet tuple, CellType color, DataCellPos pos)
        {
            this.type = type;
            this.color = color;
            this.pos = pos;
            this.tuple = tuple;
            this.hasAction = false;
            this.effect_id = 0;
            // The cell to place stays at its default until MarkActionTriggered assigns one.
            this.actionSet = new DataCell();
        }
    }

    public struct CellDropGroup
    {
        public DataCellPos posFrom;
        public DataCellPos posTo;

        public override string ToString()
        {
            return string.Format("[CellDropGroup: posFrom={0}, posTo={1}]", posFrom, posTo);
        }
    }

    public class StyleJoin
    {
        public static bool IsActionEnabled(DataDungeon dungeon)
        {
            // A null dungeon counts as actions disabled.
            return dungeon != null && !dungeon.ConfDungeon.disable_global_style_action;
        }

        public static ConfStyleAction GetStyleResult(StyleJoinType type)
        {
            ConfStyleAction action;
            // Returns null when the table is missing or has no entry for the type.
            if (Config.fightconst.global_style_action != null && Config.fightconst.global_style_action.TryGetValue(type, out action))
                return action;
            return null;
        }

        public static DataCellPosSet MarkActionTriggered(List<BoardStyleRemove> styleRemove)
        {
            if (styleRemove == null || styleRemove.Count == 0) return DataCellPosSet.Empty;

            var posMarked = DataCellPosSet.Empty;

            // The loop uses an index because entries are structs: es is a copy and must be written
            // back, as done at the end of the block, or the changes are lost.
            for (int i = 0; i < styleRemove.Count; ++i)
            {
                var es = styleRemove[i];
                var type = GetStyleResult(es.type);
                // The first entry at a given anchor wins; later entries at the same position get
                // no action even if one is configured. Entries with no configured action do not
                // mark their position.
                if (type != null && !posMarked.Contains(es.pos))
                {
                    posMarked = posMarked.Add(es.pos);
                    es.hasAction = true;
                    es.effect_id = type.trigger_visual_effect_id;
                    // An empty set_type means the placed cell keeps the shape's own colour, and
                    // only the state comes from the action.
                    if (type.set_type == CellType.CELL_TYPE_EMPTY)
                    {
                        es.actionSet = new DataCell(es.color, type.set_state, es.pos.Row, es.pos.Col);
                    }
                    else
                    {
                        es.actionSet = new DataCell(type.set_type, type.set_state, es.pos.Row, es.pos.Col);
                    }
                    styleRemove[i] = es;
                }
            }

            // Returns the anchor positions that received an action.
            return posMarked;
        }
    }
}
