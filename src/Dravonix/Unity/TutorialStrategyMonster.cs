/*
 * Explains a monster. Once the fight accepts input, it opens the strategy document at a step
 * chosen by the tutorial's subject id, highlights the first monster and ends after one click.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialStrategyMonster : TutorialFightBase
    {
        public TutorialStrategyMonster()
        {
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            Tutorial.Begin();
            yield return TutorialFightUtil.WaitBeforeNextInput(gui);
            Tutorial.ShowMaskHoled(TutorialMan.GetBounds(new Transform[0]));
            Tutorial.HideArrow();
            GUITutorialDocument doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_STRATEGY);
            // trigger_subject_id is looked up directly in strategy_monster_steps, so that table
            // must hold an entry for every subject id configured for this tutorial.
            doc.GoToStep(Const.strategy_monster_steps[conf.trigger_subject_id]);
            Bean<SceneTutorial>.Instance.ShowMaskHoled(TutorialFightUtil.GetMonsterBounds(gui, 0));
            yield return Tutorial.WaitClick();
            doc.Hide();
            Tutorial.End();
        }
    }
}
