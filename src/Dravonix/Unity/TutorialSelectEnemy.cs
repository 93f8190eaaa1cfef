/*
 * Teaches target selection. Once the fight accepts input, it highlights the second monster (index
 * 1) with a hand arrow. It hands the intro conversation and a wait for a click on the highlight to
 * Co.Parallel together. It then selects that monster through its HUD and plays a follow-up
 * conversation.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialSelectEnemy : TutorialBase
    {
        public TutorialSelectEnemy()
        {
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            Tutorial.Begin();
            yield return TutorialFightUtil.WaitBeforeNextInput(gui);
            // The mask is first shown with bounds from an empty transform list and the plain arrow
            // is hidden; the next call gives the hole and the hand arrow to monster 1.
            Tutorial.ShowMaskHoled(TutorialMan.GetBounds(new Transform[0]));
            Tutorial.HideArrow();
            Bean<SceneTutorial>.Instance.ShowMaskHoledAndArrowWithHandAt(TutorialFightUtil.GetMonsterBounds(gui, 1));
            yield return Co.Parallel(
                Tutorial.PlayWholeConversation(Const.selectenemy_conversation_before),
                Tutorial.WaitClickHighlight());
            // The selection is made in code on monster 1's HUD and is skipped if that HUD is
            // missing.
            GUIMonsterHud hud = gui.uiMonsterHudList.GetMonsterHud(1);
            if (hud != null)
                gui.uiMonsterHudList.MonsterClicked(hud);
            yield return Tutorial.PlayWholeConversation(Const.selectenemy_conversation_after);
            Tutorial.End();
        }
    }
}
