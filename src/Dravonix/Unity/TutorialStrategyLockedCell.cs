/*
 * Shows strategy document step 6 on the first cell in the locked state. Satisfy and the step,
 * named StepCook here, both locate that cell through CellLockedPos. The step searches again after
 * waiting for input, so it highlights the cell found at that moment.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialStrategyLockedCell : TutorialFightBase
    {
        public TutorialStrategyLockedCell()
        {
        }

        public override bool Satisfy()
        {
            return CellLockedPos() != DataCellPos.Invalid;
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            Tutorial.Begin();
            GUITutorialDocument doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_STRATEGY);
            doc.Hide();
            yield return StepCook(gui, doc);
            Tutorial.End();
        }

        IEnumerator StepCook(GUIFight gui, GUITutorialDocument doc)
        {
            yield return TutorialFightUtil.WaitBeforeNextInput(gui);
            // Looked up again after the wait; if no locked cell is left, the step ends without
            // showing anything and Play ends the tutorial.
            DataCellPos pos = CellLockedPos();
            if (pos == DataCellPos.Invalid)
                yield break;
            Bounds cells = TutorialFightUtil.GetCellBounds(gui, new DataCellPos[] { pos });
            Tutorial.ShowMaskHoled(cells);
            doc.GoToStep(6);
            yield return Tutorial.WaitClick();
            doc.Hide();
        }

        /// <summary>
        /// Scans row by row from row 0, column 0 and returns the first locked cell's own position,
        /// or DataCellPos.Invalid when none of the 42 cells is in that state.
        /// </summary>
        DataCellPos CellLockedPos()
        {
            for (int r = 0; r < 7; ++r)
            {
                for (int c = 0; c < 6; ++c)
                {
                    DataCell cell = Bean<FightServer>.Instance.GetCell(new DataCellPos(c, r));
                    if (cell.state == CellState.CELL_STATE_LOCKED)
                        return cell.Pos;
                }
            }
            return DataCellPos.Invalid;
        }
    }
}
