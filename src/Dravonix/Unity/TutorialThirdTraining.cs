/*
 * Runs the third training fight tutorial: two scripted cell moves shown as document steps 7 and 8,
 * then the slime colour step. Autosave is off and the tutorial open for the whole run. The finally
 * block ends the tutorial and turns autosave back on even if a step throws.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialThirdTraining : TutorialFightBase
    {
        public TutorialThirdTraining()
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

                yield return StepMoveCell(gui, Const.training_t_swap, doc, 7);
                yield return StepMoveCell(gui, Const.training_cross_swap, doc, 8);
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
