/*
 * Runs the first training fight tutorial. It points out the leader card with a colour-specific
 * document step, demonstrates the attack store panel, highlights the star countdown and runs the
 * slime colour step. It then has the player cast card 0's skill. The tutorial is ended while
 * waiting for that skill to charge and begun again once it is ready. AutoSave is off throughout
 * and is restored in the finally block.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialFirstTraining : TutorialFightBase
    {
        public TutorialFirstTraining()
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

                { // first card
                    yield return StepFirstCard(gui, doc);
                }

                { // attack store
                    yield return StepAttackStore(gui);
                }

                { // star count down
                    yield return StepStarCountDown(gui, doc);
                }

                { // slime color
                    yield return StepColorOfSlime(gui);
                }

                // The tutorial is closed here while the fight runs until card 0's skill is ready;
                // the finally block calls End again after the second Begin.
                Tutorial.End();

                { // skill cast [0]
                    // Blocks until card 0's skill is ready, and only then re-enters the tutorial
                    // for the cast step.
                    yield return TutorialFightUtil.WaitForCardSkillReady(gui, 0);
                    Tutorial.Begin();
                    yield return StepCardSkill(gui, 0, null, true, false, Const.training_skill_conversation, 0);
                }

                // AutoSave has been off since the start, so the fight state is saved here once all
                // steps are done.
                gui.Save();
            }
            finally
            {
                Tutorial.End();
                gui.AutoSave = true;
            }
        }

        /// <summary>
        /// Highlights the leader (team card 0) and opens the document at a step chosen by the
        /// leader's card colour: blue gives 17, green 16, yellow 18 and any other colour 15. For
        /// example, a green leader shows step 16 until the player clicks.
        /// </summary>
        IEnumerator StepFirstCard(GUIFight gui, GUITutorialDocument doc)
        {
            DataFightCard leader = Bean<FightServer>.Instance.GetFightPlayer().GetCard(0);
            CardColor color = leader.Conf.GetCardColor();
            int step = 0;

            if (color == CardColor.CARD_COLOR_BLUE)
                step = 17;
            else if (color == CardColor.CARD_COLOR_GREEN)
                step = 16;
            else if (color == CardColor.CARD_COLOR_YELLOW)
                step = 18;
            else
                step = 15;

            Tutorial.ShowMaskHoled(TutorialFightUtil.GetTeamCardBounds(gui, 0));
            doc.GoToStep(step);
            yield return Tutorial.WaitClick();
            doc.Hide();
        }

        /// <summary>
        /// Shows the slime graphics for the leader's cell type while its colour conversation plays,
        /// then removes them; a cell type missing from the conversation table plays conversation 0.
        /// </summary>
        IEnumerator StepColor(GUIFight gui)
        {
            DataFightCard leader = Bean<FightServer>.Instance.GetFightPlayer().GetCard(0);
            gui.TutorialShowSlimeGfxOfType(leader.Conf.cell_type);
            int talk = Const.training_colors_conversation.ContainsKey(leader.Conf.cell_type) ? Const.training_colors_conversation[leader.Conf.cell_type] : 0;
            yield return Tutorial.PlayWholeConversation(talk);
            gui.TutorialRemoveSlimeGfxOfType(leader.Conf.cell_type);
        }

        /// <summary>
        /// Plays the attack store conversation with the panel's toggle highlighted, then
        /// demonstrates the panel. A push arrow appears on the same area, the panel opens after
        /// half a second, stays open for two seconds, and closes as the arrow is hidden.
        /// </summary>
        IEnumerator StepAttackStore(GUIFight gui)
        {
            Bounds boundsCopy = TutorialMan.GetBounds(gui.uiAttackStore.toggleDetailPanel.transform, true, false);
            Tutorial.ShowMaskHoled(boundsCopy);
            yield return Tutorial.PlayWholeConversation(Const.training_attackstore_conversation);
            Tutorial.HideMask();

            // The arrow is given a Bounds with the same centre and size as the mask hole, so it
            // points at exactly the area that was just highlighted.
            Bounds bounds = new Bounds(boundsCopy.center, boundsCopy.size);
            Tutorial.ShowPushArrowAt(bounds);
            yield return new WaitForSeconds(0.5f);
            gui.uiAttackStore.ToggleDetailPanel(true);
            yield return new WaitForSeconds(2);
            Tutorial.HidePushArrow();
            gui.uiAttackStore.ToggleDetailPanel(false);
        }

        /// <summary>
        /// Highlights the star root in the status bar at document step 14 and waits for one click
        /// before hiding the document and the mask.
        /// </summary>
        IEnumerator StepStarCountDown(GUIFight gui, GUITutorialDocument doc)
        {
            Bounds boundsCopy = TutorialMan.GetBounds(gui.uiStatus.starRoot.transform);
            Tutorial.ShowMaskHoled(boundsCopy);
            doc.GoToStep(14);
            yield return Tutorial.WaitClick();
            doc.Hide();
            Tutorial.HideMask();
        }
    }
}
