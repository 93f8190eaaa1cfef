/*
 * Unforced tutorial on the card view. It applies when the shown card can evolve. While the card
 * view stays open, it points an arrow at the evolve button whenever no dialog is open. It stops
 * when the view closes, the command changes to another card (compared by serial) or loses its
 * card, or the card can no longer evolve. Only that last exit saves tutorial progress.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialUnforcedEvolve : TutorialBase
    {
        #region implemented abstract members of TutorialBase

        public override bool Satisfy()
        {
            GUIMainMenu ui = Bean<SceneMainMenu>.Instance.GetGui();
            // Play makes the same checks on entry, so a tutorial that passes Satisfy reaches its
            // loop.
            if (ui == null || !ui.uiContent.IsInCardView)
            {
                return false;
            }

            GUICardViewAndCultivate cardView = ui.uiContent.GetGUICardViewAndCultivate();
            CommandCardViewAndCultivate cmd = cardView.Command as CommandCardViewAndCultivate;
            return cmd != null && cmd.card != null && IsCardCanEvolve(cmd.card);
        }

        public override bool IsForced
        {
            get
            {
                return false;
            }
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIMainMenu ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null || !ui.uiContent.IsInCardView)
            {
                yield break;
            }

            GUICardViewAndCultivate cardView = ui.uiContent.GetGUICardViewAndCultivate();
            CommandCardViewAndCultivate cmd = cardView.Command as CommandCardViewAndCultivate;
            if (cmd == null || cmd.card == null)
            {
                yield break;
            }

            // The card's serial is kept so the loop can tell when the player pages to a different
            // card.
            DataCard origin_card = cmd.card;

            Tutorial.Begin();
            Tutorial.HideMask();
            Tutorial.SetMaskColliderDisabled();

            while (ui.uiContent.IsInCardView)
            {
                cmd = cardView.Command as CommandCardViewAndCultivate;
                // Paging to another card or losing the command ends the tutorial without saving
                // progress.
                if (cmd == null || cmd.card == null || cmd.card.serial != origin_card.serial)
                {
                    break;
                }

                if (!IsCardCanEvolve(cmd.card))
                {
                    // Progress is saved only when this card can no longer evolve. Leaving the view
                    // or switching cards does not save.
                    Bean<TutorialMan>.Instance.Save();
                    break;
                }

                // The arrow is hidden while any dialog is open, so it does not point through the
                // dialog.
                if (!ui.uiDialogs.IsAnyDialogVisible)
                {
                    Bounds bounds = TutorialMan.GetBounds(cardView.btnEvolve.transform, true, true);
                    Tutorial.ShowArrowAt(bounds, true);
                }
                else
                {
                    Tutorial.HideArrow();
                }

                yield return null;
            }

            Tutorial.End();
        }

        #endregion

        private bool IsCardCanEvolve(DataCard card)
        {
            // A null card counts as not evolvable, and CanEvolveCard must return exactly
            // Result.Success.
            return card != null && Bean<CardMan>.Instance.CanEvolveCard(card, true) == Result.Success;
        }
    }
}
