/*
 * Base class of card skill effects. Subclasses provide Cast and HasEffect, and can require a
 * picked board cell by overriding NeedSelectBoard and SelectRange. CanCastOnCell then checks the
 * picked cell against select_cell_type and select_cell_state.
 */
namespace Dravonix {
	public abstract class ConfSkillEffect {
		[ID]
		public int id;

		[Locale]
		[Optional]
		public string cannot_cast_tip;

		[Optional]
		public CellType select_cell_type = CellType.CELL_TYPE_ANY;

		[Optional]
		public CellState select_cell_state = CellState.CELL_STATE_ANY;

		protected ConfSkillEffect() {
		}

		public abstract IEffectCastResult Cast(DataFightCard card, DataCellPos pos);

		public abstract bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon);

		public virtual bool NeedSelectBoard {
			get {
				return false;
			}
		}

		public virtual SkillEffectBoardSelectionRange SelectRange {
			get {
				return SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_NULL;
			}
		}

		public bool CanCastOnCell(DataBoard board, DataCellPos pos) {
			// An effect without board selection accepts any position, even an invalid one.
			// Otherwise the position must be valid and the cell must accept both filters.
			if (!this.NeedSelectBoard) {
				return true;
			}

			if (!pos.IsValid) {
				return false;
			}

			var cell = board.GetCell(pos);

			return cell.AcceptType(this.select_cell_type) && cell.AcceptState(this.select_cell_state);
		}
	}
}
