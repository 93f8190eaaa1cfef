/*
 * Shows strategy document step 11 on the first cell in the evil state. Satisfy and the step both
 * locate that cell through EvilCellPos. The step searches again after waiting for input, so it
 * highlights the cell found at that moment.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialStrategyEvilCell : TutorialFightBase
    {
        public TutorialStrategyEvilCell()
        {
        }

        public override bool Satisfy()
        {
            return EvilCellPos() != DataCellPos.Invalid;
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            Tutorial.Begin();
            GUITutorialDocument doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_STRATEGY);
            doc.Hide();
            yield return StepIronCell(gui, doc);
            Tutorial.End();
        }

        IEnumerator StepIronCell(GUIFight gui, GUITutorialDocument doc)
        {
            yield return TutorialFightUtil.WaitBeforeNextInput(gui);
            // Looked up again after the wait; if no evil cell is left, the step ends without
            // showing anything and Play ends the tutorial.
            DataCellPos pos = EvilCellPos();
            if (pos == DataCellPos.Invalid)
                yield break;
            Bounds cells = TutorialFightUtil.GetCellBounds(gui, new DataCellPos[] { pos });
            Tutorial.ShowMaskHoled(cells);
            doc.GoToStep(11);
            yield return Tutorial.WaitClick();
            doc.Hide();
        }

        /// <summary>
        /// Scans row by row from row 0, column 0 and returns the first evil cell's own position, or
        /// DataCellPos.Invalid when none of the 42 cells is in that state.
        /// </summary>
        DataCellPos EvilCellPos()
        {
            for (int r = 0; r < 7; ++r)
            {
                for (int c = 0; c < 6; ++c)
                {
                    DataCell cell = Bean<FightServer>.Instance.GetCell(new DataCellPos(c, r));
                    if (cell.state == CellState.CELL_STATE_EVIL)
                        return cell.Pos;
                }
            }
            return DataCellPos.Invalid;
        }

    }
}
