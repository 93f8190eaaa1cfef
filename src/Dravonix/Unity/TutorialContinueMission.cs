/*
 * Sends the player back to the map. It shows page 3 of the activity document, holes the mask over
 * the navigator's map button and waits for a click. The tutorial ends before the 0.3 second pause,
 * and only after that is the global map reset through the navigator with a null argument.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialContinueMission : TutorialBase
    {
        public TutorialContinueMission()
        { }

        public override IEnumerator Play(ConfTutorial conf)
        {
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null)
                yield break;

            Tutorial.Begin();

            var doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_ACTIVITY);
            doc.GoToStep(3);

            Tutorial.ShowMaskHoledAndArrowWithHandAt(
                TutorialMan.GetBounds(ui.uiNavigator.TransOfButton(ModuleName.MODULE_NAME_MAP), true));

            yield return Tutorial.WaitClickHighlight();

            doc.Hide();

            Tutorial.End();

            yield return new WaitForSeconds(0.3f);

            Bean<SceneMainMenu>.Instance.TryNavigatorResetGlobalMap(null);
        }
    }
}
