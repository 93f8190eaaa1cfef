/*
 * Runs the second training fight tutorial: the card tip for team card 0, two scripted cell moves
 * at document steps 5 and 6, then the slime colour step. Autosave is off and the tutorial open for
 * the whole run, and the finally block restores both.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialSecondTraining : TutorialFightBase
    {
        public TutorialSecondTraining()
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

                yield return StepCardTips(gui);
                yield return StepMoveCell(gui, Const.training_four_swap, doc, 5);
                yield return StepMoveCell(gui, Const.training_bomb_swap, doc, 6);
                yield return StepColorOfSlime(gui);
            }
            finally
            {
                Tutorial.End();
                gui.AutoSave = true;
            }
        }
        
        /// <summary>
        /// Simulates a hold-hover on card 0 so its tip appears, and highlights the card and the
        /// mini dialog's tip icon while the card-tips conversation plays. It then removes the
        /// hover, arrow and mask.
        /// </summary>
        IEnumerator StepCardTips(GUIFight gui)
        {
            GUIFightCard card = gui.uiCardList.GetCard(0);
            GUIMini mini = Bean<UiDialogMan>.Instance.View as GUIMini;
            // Without card 0 or a GUIMini view this step is skipped, and Play goes straight on to
            // the cell moves.
            if (card == null || mini== null)
                yield break;
            Camera camera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
            Vector3 pos = camera.WorldToScreenPoint(card.transform.position);
            // lastTouchPosition is set to the card's screen position, found with the NGUI layer's
            // camera, before the hover is triggered.
            UICamera.lastTouchPosition = new Vector2(pos.x , pos.y );
            Bounds bound = TutorialFightUtil.GetTeamCardBounds(gui, 0);
            card.OnHoldHover(true);
            Tutorial.ShowPushArrowAt(bound);
            // The arrow was placed on the card alone; only the mask hole grows to include the tip
            // icon.
            bound.Encapsulate(TutorialMan.GetBounds(mini.icon_tip.transform));

            Tutorial.ShowMaskHoled(bound);
            yield return new WaitForSeconds(0.5f);
            yield return Tutorial.PlayWholeConversation(Const.training_cardtips_conversation);
            card.OnHoldHover(false);
            Tutorial.HidePushArrow();
            Tutorial.HideMask();
        }
    }
}
