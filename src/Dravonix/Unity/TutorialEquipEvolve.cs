/*
 * Optional tutorial that points at the equipment evolve button while the player views a card that
 * can evolve its equipment. Satisfy and Play make the same checks: equip module open, card view
 * showing, and a CommandCardViewAndCultivate holding a card. Play then polls every frame with the
 * mask hidden and its collider disabled. It keeps the arrow on the button only while no dialog is
 * open.
 */
using System.Collections;

namespace Dravonix.Unity
{
    public class TutorialEquipEvolve : TutorialBase
    {
        public TutorialEquipEvolve()
        { }

        public override bool Satisfy()
        {
            if (!Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_EQUIP))
                return false;

            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null || !ui.uiContent.IsInCardView)
                return false;

            var ui_card_view = ui.uiContent.GetGUICardViewAndCultivate();
            var cmd = ui_card_view.Command as CommandCardViewAndCultivate;
            if (cmd == null || cmd.card == null)
                return false;

            return cmd.card.CanCardEquipEvolve;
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
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null || !ui.uiContent.IsInCardView)
                yield break;

            var ui_card_view = ui.uiContent.GetGUICardViewAndCultivate();
            var cmd = ui_card_view.Command as CommandCardViewAndCultivate;
            if (cmd == null || cmd.card == null)
                yield break;

            var origin_card = cmd.card;

            Tutorial.Begin();

            Tutorial.HideMask();
            Tutorial.SetMaskColliderDisabled();

            // The loop stops when the card view closes or the command shows a card with a
            // different serial; neither exit saves progress.
            while (ui.uiContent.IsInCardView)
            {
                cmd = ui_card_view.Command as CommandCardViewAndCultivate;                
                if (cmd == null || cmd.card == null || cmd.card.serial != origin_card.serial)
                    break;

                // Once the card can no longer evolve, the tutorial is saved and stopped; this is
                // the only path that saves.
                if (!cmd.card.CanCardEquipEvolve)
                {
                    Bean<TutorialMan>.Instance.Save();
                    break;
                }

                // Any open dialog hides the arrow, so it never points past a dialog at the button
                // behind it.
                if (!ui.uiDialogs.IsAnyDialogVisible)
                {
                    Tutorial.ShowArrowAt(
                        TutorialMan.GetBounds(ui_card_view.btnEquipEvolve.transform, true), true);
                }
                else
                {
                    Tutorial.HideArrow();
                }

                yield return null;
            }

            Tutorial.End();
        }

    }
}
