/*
 * Forced tutorial on the battle team screen. It reveals the tutorialBounds area through a hole in
 * the mask, shows document step 1, waits for any click, then hides the area again. Satisfy keeps
 * the default of true.
 */
using System.Collections;
using Dravonix;

namespace Dravonix.Unity
{
    public class TutorialWholeTeam : TutorialBase
    {
        #region implemented abstract members of TutorialBase

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIMainMenu ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null)
            {
                yield break;
            }

            Tutorial.Begin();

            GUIBattleTeam battleTeam = ui.uiContent.GetGUIBattleTeam();
            GUITutorialDocument doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_TEAM);
            // The document is created but kept hidden until the highlight area is ready.
            doc.Hide();

            // 等待切换到队伍的动画播放完毕
            yield return new UnityEngine.WaitForSeconds(0.3f);

            // The highlight object is activated before its bounds are measured for the mask hole.
            // It is deactivated again after the click.
            battleTeam.tutorialBounds.SetActiveEx(true);

            Tutorial.ShowMaskHoled(TutorialMan.GetBounds(battleTeam.tutorialBounds.transform, true, true));
            Tutorial.HideArrow();

            doc.GoToStep(1);

            yield return Tutorial.WaitClick();

            battleTeam.tutorialBounds.SetActiveEx(false);
            doc.Hide();

            Tutorial.End();
        }

        #endregion
    }
}
