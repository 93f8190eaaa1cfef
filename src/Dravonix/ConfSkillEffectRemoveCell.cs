/*
 * Skill effect that removes board cells. CastResult.Prepare selects the cells in the configured
 * range around the source position, filters them by cell type and state, and randomly trims them
 * to cell_count. It also records the source position and the casting card. TakeEffect asks the
 * coordinator to remove the remaining cells with the configured remove style.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("skill_effect_remove_cell")]
    public class ConfSkillEffectRemoveCell : ConfSkillEffect
    {
        public SkillEffectBoardSelectionRange select_range;
        public CellType cell_type;
        public CellState cell_state;
        /// <summary>
        /// The Range attribute keeps cell_count between 1 and 42.
        /// </summary>
        [Range(1, 42)]
        public int cell_count;
        public CellRemoveStyle remove_style;
        public bool cause_effect = true;

        public override bool NeedSelectBoard
        {
            get
            {
                // Neither SKILL_BOARD_SELECT_ALL nor SKILL_BOARD_SELECT_NULL asks for a board
                // selection, but every other range does.
                return select_range != SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_ALL && 
                    select_range != SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_NULL;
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
            // Always reports an effect, even when no cell would match.
            return true;
        }

        private class CastResult : BaseEffectCastResult
        {
            private ConfSkillEffectRemoveCell effect;
            private DataFightCard card;
            private DataCellPos sourcePos;
            public CastResult(ConfSkillEffectRemoveCell effect, DataFightCard card, DataCellPos sourcePos)
                : base()
            {
                this.effect = effect;
                this.card = card;
                this.sourcePos = sourcePos;
            }

            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
            {
                SourceCards = new DataIndexSet(card.index);
                // The selection comes from the source position and the trigger cell, and it is
                // filtered before the random pick, so only matching cells can be picked.
                Cells = BoardUtil.GetBoardSelectionList(board, effect.select_range, sourcePos, trigger);
                Cells = BoardUtil.FilterCellPosList(board, Cells, effect.cell_type, effect.cell_state);
                // A cell_count of zero or less keeps every filtered cell.
                if(effect.cell_count > 0)
                {
                    Cells = BoardUtil.RandomPickSome(random, Cells, effect.cell_count);
                }
                SourceCells = new DataCellPosSet(sourcePos);
            }

            public override void TakeEffect(FightCoordinator coord)
            {
                // The remove style is passed through unchanged, and the coordinator carries out
                // the removal.
                coord.RemoveCellBySkill(Cells, effect.remove_style);
            }
        }
    }
}
