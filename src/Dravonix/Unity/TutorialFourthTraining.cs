/*
 * Runs the fourth training fight tutorial: two scripted cell moves shown as document steps 9 and
 * 10, then the slime colour step. Autosave is off and the tutorial open for the whole run. The
 * finally block ends the tutorial and turns autosave back on even if a step throws.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialFourthTraining : TutorialFightBase
    {
        public TutorialFourthTraining()
        {
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            try
            {
                gui.AutoSave = false;
                Tutorial.Begin();
                GUITutorialDocument doc = Tutorial.ShowDocument(conf.tutorial);
                doc.Hide();

                yield return StepMoveCell(gui, Const.training_five_swap, doc, 9);
                yield return StepMoveCell(gui, Const.training_bome_any_swap, doc, 10);
                yield return StepColorOfSlime(gui);
            }
            finally
            {
                Tutorial.End();
                gui.AutoSave = true;
            }
        }
    }
}
