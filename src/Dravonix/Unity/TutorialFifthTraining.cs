/*
 * Fifth training fight tutorial. It waits until the board accepts input and pauses one second. It
 * then plays the hurt conversation, guides the life swap with document step 13, and plays the
 * condition conversation. The finally block always ends the tutorial and turns AutoSave back on.
 * No explicit Save is made here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialFifthTraining : TutorialFightBase
    {
        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = SceneFight.Instance.GetGui();
            if (gui == null)
            {
                yield break;
            }

            try
            {
                gui.AutoSave = false;
                Tutorial.Begin();

                var doc = Tutorial.ShowDocument(conf.tutorial);
                doc.Hide();

                yield return TutorialFightUtil.WaitBeforeNextInput(gui);
                yield return new WaitForSeconds(1);

                yield return Tutorial.PlayWholeConversation(Const.training_hurt_conversation);
                yield return StepMoveCell(gui, Const.training_life_swap, doc, 13);

                yield return Tutorial.PlayWholeConversation(Const.training_condition_conversation);

            }
            finally
            {
                Tutorial.End();
                gui.AutoSave = true;
            }
        }
    }
}
