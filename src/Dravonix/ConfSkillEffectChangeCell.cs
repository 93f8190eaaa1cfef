/*
 * Skill effect that changes the type and state of board cells. CastResult.Prepare builds the
 * target list in three steps: first the cells in the selection range around the chosen position,
 * then only those matching the from type and state, then a random subset of cell_count. It also
 * fixes the destination type and state, taken either from the configuration or from the cell at
 * the chosen position. TakeEffect hands the list and both values to the coordinator.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable , XmlType("skill_effect_change_cell")]
    public class ConfSkillEffectChangeCell : ConfSkillEffect
    {
        public SkillEffectBoardSelectionRange select_range;
        /// <summary>
        /// The Range attribute keeps cell_count between 1 and 42.
        /// </summary>
        [Range(1 , 42)]
        public int cell_count;
        /// <summary>
        /// These defaults are what FilterCellPosList receives when no from type or from state is
        /// configured.
        /// </summary>
        public CellType from_cell_type = CellType.CELL_TYPE_ANY;
        public CellType to_cell_type;
        public CellState from_cell_state = CellState.CELL_STATE_ANY;
        public CellState to_cell_state;
        /// <summary>
        /// When set, these replace to_cell_type and to_cell_state with the type and state of the
        /// cell at the chosen position.
        /// </summary>
        public bool to_same_cell_type_as_selected_cell;
        public bool to_same_cell_state_as_selected_cell;

        public override bool NeedSelectBoard
        {
            get
            {
                // Every range except SKILL_BOARD_SELECT_ALL asks for a board selection.
                return select_range != SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_ALL;
            }
        }

        public override SkillEffectBoardSelectionRange SelectRange
        {
            get
            {
                return select_range;
            }
        }

        public override IEffectCastResult Cast(DataFightCard card, DataCellPos pos)
        {
            return new CastResult(this, card, pos);
        }

        public override bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon)
        {
            return true;
        }

        private class CastResult : BaseEffectCastResult
        {
            private ConfSkillEffectChangeCell effect;
            private DataFightCard card;
            private DataCellPos pos;
            private CellType toCellType;
            private CellState toCellState;

            public CastResult(ConfSkillEffectChangeCell effect, DataFightCard card, DataCellPos pos)
                : base()
            {
                this.effect = effect;
                this.card = card;
                this.pos = pos;
            }

            public override void Prepare(IRandomGenerator random , DataBoard board , DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
            {
                // The selection is built from the chosen position and the trigger cell, then
                // filtered before the random pick, so only matching cells can be picked.
                this.Cells = BoardUtil.GetBoardSelectionList(board, effect.select_range, pos, trigger);
                this.Cells = BoardUtil.FilterCellPosList(board, Cells, effect.from_cell_type, effect.from_cell_state);
                // A cell_count of zero or less keeps every filtered cell. Otherwise RandomPickSome
                // trims the list using the shared random generator.
                if(effect.cell_count > 0)
                {
                    Cells = BoardUtil.RandomPickSome(random, Cells, effect.cell_count);
                }

                // The chosen position and the casting card are recorded as sources.
                this.SourceCells = new DataCellPosSet(pos);
                this.SourceCards = new DataIndexSet(card.index);

                toCellType = effect.to_cell_type;
                toCellState = effect.to_cell_state;

                if(effect.to_same_cell_type_as_selected_cell || effect.to_same_cell_state_as_selected_cell)
                {
                    // The selected cell is read during Prepare, before any change is made. For
                    // example, choosing a cell of type X with to_same_cell_type set turns every
                    // target into type X.
                    var selectedCell = board.GetCell(pos.Row, pos.Col);
                    if(effect.to_same_cell_type_as_selected_cell)
                    {
                        toCellType = selectedCell.type;
                    }

                    if(effect.to_same_cell_state_as_selected_cell)
                    {
                        toCellState = selectedCell.state;
                    }
                }
            }

            public override void TakeEffect(FightCoordinator coord)
            {
                // Every cell in Cells receives the same type and state.
                coord.ChangeCells(Cells, toCellType, toCellState);
            }
        }
    }
}
