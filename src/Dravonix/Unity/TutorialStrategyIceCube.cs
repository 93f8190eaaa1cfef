/*
 * Shows strategy document step 1 on the configured ice cube cell once the fight accepts input. It
 * then runs the move-cell step with the configured swap and ends the tutorial.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialStrategyIceCube : TutorialFightBase
    {
        public TutorialStrategyIceCube()
        {
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            Tutorial.Begin();
            GUITutorialDocument doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_STRATEGY);
            doc.Hide();
            yield return StepIceCube(gui, doc);
            // No document is passed and the step index is 0 here, unlike the training tutorials,
            // which hand their document to this step.
            yield return StepMoveCell(gui, Const.strategy_icecube_swap, null, 0);
            Tutorial.End();
        }

        IEnumerator StepIceCube(GUIFight gui, GUITutorialDocument doc)
        {
            yield return TutorialFightUtil.WaitBeforeNextInput(gui);
            // The highlighted cell is a configured position converted with ToCellPos, not one
            // found by scanning the board.
            Bounds cells = TutorialFightUtil.GetCellBounds(gui, new DataCellPos[] { ToCellPos(Const.strategy_icecube_cell) });
            Tutorial.ShowMaskHoled(cells);
            doc.GoToStep(1);
            yield return Tutorial.WaitClick();
            doc.Hide();
        }
    }
}
