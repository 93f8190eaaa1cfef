/*
 * Shows strategy document step 3 on the first cook-type cell of the board. Satisfy and the step
 * both locate that cell through CellCookPos. The step searches again after waiting for input, so
 * it highlights the cell's position at that moment.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialStrategyCook : TutorialFightBase
    {
        public TutorialStrategyCook()
        {
        }

        public override bool Satisfy()
        {
            return CellCookPos() != DataCellPos.Invalid;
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
            DataCellPos pos = CellCookPos();
            // If no cook cell is left after the wait, the step ends without showing anything and
            // Play ends the tutorial.
            if (pos == DataCellPos.Invalid)
                yield break;
            Bounds cells = TutorialFightUtil.GetCellBounds(gui, new DataCellPos[] { pos });
            Tutorial.ShowMaskHoled(cells);
            doc.GoToStep(3);
            yield return Tutorial.WaitClick();
            doc.Hide();
        }

        /// <summary>
        /// Scans row by row from row 0, column 0 and returns the first cook cell's own position, or
        /// DataCellPos.Invalid when none of the 42 cells qualifies.
        /// </summary>
        DataCellPos CellCookPos()
        {
            for (int r = 0; r < 7; ++r)
            {
                for (int c = 0; c < 6; ++c)
                {
                    DataCell cell = Bean<FightServer>.Instance.GetCell(new DataCellPos(c, r));
                    if (cell.IsCookType())
                        return cell.Pos;
                }
            }
            return DataCellPos.Invalid;
        }
    }
}
