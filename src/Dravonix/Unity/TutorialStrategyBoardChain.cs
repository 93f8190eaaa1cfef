/*
 * Points out board chains. After Tutorial.Begin it waits until the fight accepts input, then opens
 * the strategy document at step 9 with the whole board highlighted. It ends the tutorial after one
 * click.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialStrategyBoardChain : TutorialFightBase
    {
        public TutorialStrategyBoardChain()
        {
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            Tutorial.Begin();
            yield return TutorialFightUtil.WaitBeforeNextInput(gui);
            GUITutorialDocument doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_STRATEGY);
            doc.GoToStep(9);
            
            Tutorial.ShowMaskHoled(TutorialMan.GetBounds(gui.uiBoard.transform));
            yield return Tutorial.WaitClick();
            Tutorial.End();
        }
    }
}
