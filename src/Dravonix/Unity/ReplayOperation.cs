/*
 * Runs one recorded fight-log action against the fight GUI by dispatching on its runtime type to
 * the matching GUI call, and returns that call's result. FightOpMan uses it both for replay steps
 * and for queued actions, so both paths go through the same GUI methods.
 */
using System;

namespace Dravonix.Unity
{
	public class ReplayOperation
	{
		public ReplayOperation ()
		{
		}

		public static Result DoAction(GUIFight gui, DataFightLogItem item)
		{
			// The order of these checks matters only if one action class derives from another;
			// null fails every is test and reaches the throw, as does any unlisted type.
			if (item is DataFightLogActionCastSkill) {
				return DoAction(gui, item as DataFightLogActionCastSkill);
			} else if (item is DataFightLogActionMoveCell) {
				return DoAction(gui, item as DataFightLogActionMoveCell);
			} else if (item is DataFightLogActionRevive) {
				return DoAction(gui, item as DataFightLogActionRevive);
			} else if (item is DataFightLogActionSelectTarget) {
				return DoAction(gui, item as DataFightLogActionSelectTarget);
			} else if (item is DataFightLogActionExplodeBombs) {
				return DoAction(gui, item as DataFightLogActionExplodeBombs);
			} else if (item is DataFightLogActionKillMonsters) {
				return DoAction(gui, item as DataFightLogActionKillMonsters);
			}

			throw new NotSupportedException("unknown fight log action");
		}

		static Result DoAction(GUIFight gui, DataFightLogActionCastSkill cast)
		{
			return gui.CastSkill(cast.cardIndex, cast.skillPos);
		}
		
		static Result DoAction(GUIFight gui, DataFightLogActionMoveCell move)
		{
			// Both cell positions are rebuilt from the stored row and column pairs.
			return gui.MoveCell(new DataCellPos(move.row1, move.col1), new DataCellPos(move.row2, move.col2));
		}
		
		static Result DoAction(GUIFight gui, DataFightLogActionRevive revive)
		{
			return gui.Revive();
		}
		
		static Result DoAction(GUIFight gui, DataFightLogActionSelectTarget target) {
			// targetPos is passed as the monster index to select.
			return gui.SelectMonster(target.targetPos);
		}
		
		static Result DoAction(GUIFight gui, DataFightLogActionExplodeBombs explode)
		{
			// Bomb and kill actions map to the GUI's tutorial helpers.
			return gui.TutorialExplodeBombs();
		}
		
		static Result DoAction(GUIFight gui, DataFightLogActionKillMonsters kill)
		{
			return gui.TutorialKillMonsters();
		}
	}

}
