/*
 * Unforced tutorial on the card view that points at the level-up button. It applies when CardMan
 * allows upgrading the shown card and IsCardNeedUpgrade holds. It runs the same frame loop as the
 * evolve tutorial: the arrow is hidden while a dialog is open, and the loop stops on leaving the
 * view or switching cards. When either condition fails, progress is saved and the tutorial ends.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialUnforcedUpgrade : TutorialBase
    {
        #region implemented abstract members of TutorialBase

        public override bool Satisfy()
        {
            GUIMainMenu ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null || !ui.uiContent.IsInCardView)
            {
                return false;
            }

            GUICardViewAndCultivate cardView = ui.uiContent.GetGUICardViewAndCultivate();
            CommandCardViewAndCultivate cmd = cardView.Command as CommandCardViewAndCultivate;
            // A command without a card does not satisfy, as in Play.
            return cmd != null && cmd.card != null && Bean<CardMan>.Instance.CanUpgradeCard(cmd.card.serial) == Result.Success && IsCardNeedUpgrade(cmd.card);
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

            DataCard origin_card = cmd.card;

            Tutorial.Begin();
            Tutorial.HideMask();
            Tutorial.SetMaskColliderDisabled();

            while (ui.uiContent.IsInCardView)
            {
                cmd = cardView.Command as CommandCardViewAndCultivate;
                if (cmd == null || cmd.card == null || cmd.card.serial != origin_card.serial)
                {
                    break;
                }

                // Both conditions are checked again every frame, so an upgrade or an equip change
                // during the tutorial can end it with a save.
                if (Bean<CardMan>.Instance.CanUpgradeCard(cmd.card.serial) != Result.Success || !IsCardNeedUpgrade(cmd.card))
                {
                    Bean<TutorialMan>.Instance.Save();
                    break;
                }

                if (!ui.uiDialogs.IsAnyDialogVisible)
                {
                    Bounds bounds = TutorialMan.GetBounds(cardView.btnLevelUp.transform, true, true);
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

        private bool IsCardNeedUpgrade(DataCard card)
        {
            // Without an evolve config the card never counts as needing an upgrade.
            ConfEquipEvolve confEvolve = card.GetConfEquipEvolve();
            if (confEvolve == null)
            {
                return false;
            }

            bool hasEquipSlot = false;
            bool hasEquipAvaliable = false;

            // Indexes 0 to 3 of evolve_equip_item_id are read, so it must hold at least four
            // entries.
            for (int i = 0; i < 4; ++i)
            {
                bool slotEmpty;
                switch (i)
                {
                    case 0:
                        // A slot value above 0 sets slotEmpty. The branch below therefore handles
                        // slots whose value is 0 or less.
                        slotEmpty = card.card_equipe_slot1 > 0; break;
                    case 1:
                        slotEmpty = card.card_equipe_slot2 > 0; break;
                    case 2:
                        slotEmpty = card.card_equipe_slot3 > 0; break;
                    case 3:
                        slotEmpty = card.card_equipe_slot4 > 0; break;
                    default:
                        slotEmpty = false; break;
                }

                if (!slotEmpty)
                {
                    hasEquipSlot = true;

                    // A missing item config leaves that slot unavailable. An item is available
                    // only when its card_level_need is at or below the card's level.
                    ConfEquipItem equipItem = Config.Get<ConfEquipItem>(confEvolve.evolve_equip_item_id[i], true);
                    if (equipItem != null && equipItem.card_level_need <= card.lv)
                    {
                        hasEquipAvaliable = true;
                    }
                }
            }

            // The card needs an upgrade when some slot is handled but none of those slots' items
            // is reachable at its current level. Example: slots 5, 0, 7, 0 leave indexes 1 and 3.
            // If their items need level 20 and the card is level 10, the result is true. If one of
            // them needed level 8, the result would be false.
            return hasEquipSlot && !hasEquipAvaliable;
        }
    }
}
