/*
 * Optional tutorial that walks the player through forging an equipment item for the card in the
 * card view. GetForgableSlot picks the first slot whose cell type is
 * TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED. Play polls every frame and moves the arrow with
 * the screen: to that slot's cell, to the forge button of the equip info dialog, or to the forge
 * button of the forge dialog when forging returns Success. Play and StepEquipInfo share
 * current_slot, and StepEquipInfo may switch it to the slot of the open info dialog. Progress is
 * saved once the tracked slot stops qualifying.
 */
using UnityEngine;
using System.Collections;

namespace Dravonix.Unity
{
    public class TutorialEquipForge : TutorialBase
    {
        public TutorialEquipForge()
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

            // This is the same slot search Play uses, so the tutorial starts only when at least
            // one of the four slots qualifies.
            return GetForgableSlot(cmd.card) >= 0;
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

            var dialogInfo = ui.uiDialogs.GetDialogEquipInfo();
            var dialogForge = ui.uiDialogs.GetDialogEquipForge();
            // A value of -1 means no slot qualifies; the loop is then skipped and the tutorial
            // ends at once.
            var current_slot = GetForgableSlot(cmd.card);

            while (current_slot >= 0 && ui.uiContent.IsInCardView)
            {
                cmd = ui_card_view.Command as CommandCardViewAndCultivate;
                if (cmd == null || cmd.card == null || cmd.card.serial != origin_card.serial)
                    break;
                
                // Once the tracked slot no longer qualifies, progress is saved. Switching to
                // another card or leaving the card view stops without saving.
                if (!IsSlotForgable(cmd.card, current_slot))
                {
                    Bean<TutorialMan>.Instance.Save();
                    break;
                }

                // The two known dialogs are checked before IsAnyDialogVisible, so their own
                // buttons get the arrow rather than having it hidden.
                if (ui.uiDialogs.IsDialogVisible(dialogInfo))
                {
                    StepEquipInfo(dialogInfo, ref current_slot);
                }
                else if (ui.uiDialogs.IsDialogVisible(dialogForge))
                {
                    StepEquipForge(dialogForge);
                }
                else if (!ui.uiDialogs.IsAnyDialogVisible)
                {
                    // With no dialog open, the arrow points at the equipment cell of current_slot.
                    Tutorial.ShowArrowAt(
                        TutorialMan.GetBounds(ui_card_view.equipItems[current_slot].transform, true), true);
                }
                else
                {
                    Tutorial.HideArrow();
                }

                yield return null;
            }

            Tutorial.End();
        }

        void StepEquipInfo(GUIMainDialogEquipInfo dialogInfo, ref int current_slot)
        {
            var cmdInfo = dialogInfo.Command as GUIMainDialogEquipInfo.Cmd;

            var card = Bean<GameData>.Instance.net.card.FindCard(cmdInfo.relatedCardSerial);
            var conf = Config.Get<ConfEquipItem>(cmdInfo.itemId, true);

            // 满足等级且可以锻造
            if (card != null && conf != null && cmdInfo.AllowEquipShowForgeFormula() &&
                conf.card_level_need <= card.lv)
            {
                if (cmdInfo.AllowEquipShowForgeFormula())
                {
                    // equipIndex counts from one, so equipIndex 3 sets current_slot to 2 and Play
                    // then tracks the slot this dialog belongs to.
                    current_slot = cmdInfo.equipIndex - 1;
                    Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogInfo.btnForge.transform, true), true);
                }
                else if (cmdInfo.AllowEquipEquip())
                {
                    current_slot = cmdInfo.equipIndex - 1;
                    Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogInfo.btnEquip.transform, true), true);
                }
                else
                {
                    Tutorial.HideArrow();
                }
            }
            else
            {
                Tutorial.HideArrow();
            }
        }

        void StepEquipForge(GUIMainDialogEquipForge dialogForge)
        {
            var cmdForge = dialogForge.Command as GUIMainDialogEquipForge.Cmd;
            if (cmdForge == null)
            {
                Tutorial.HideArrow();
                return;
            }

            // Takes the last id in topEquipIdList as the item whose forgeability decides the
            // arrow.
            var confForge = Config.Get<ConfItem>(cmdForge.topEquipIdList[cmdForge.topEquipIdList.Count - 1], false);
            var result = Bean<CardMan>.Instance.CanEquipForgeable(confForge.itemid);

            if (result == Result.Success)
            {
                Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogForge.btnForge.transform, true), true);
            }
            else
            {
                Tutorial.HideArrow();
            }
        }

        bool IsSlotForgable(DataCard card, int slot)
        {
            // Without an evolve config for the card, no slot qualifies.
            var conf = card.GetConfEquipEvolve();
            if (conf == null)
                return false;

            // Slots 0 to 3 map to card_equipe_slot1 to card_equipe_slot4, and a value above 0
            // counts as equipped. Example: slot 2 reads card_equipe_slot3.
            var is_equiped =
                slot == 0 && card.card_equipe_slot1 > 0 ||
                slot == 1 && card.card_equipe_slot2 > 0 ||
                slot == 2 && card.card_equipe_slot3 > 0 ||
                slot == 3 && card.card_equipe_slot4 > 0;


            var type = Bean<ItemMan>.Instance.CheckEquipCellType(
                conf.evolve_equip_item_id[slot], is_equiped, card);

            // Only this one cell type counts as forgeable.
            return type == EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED;
        }

        int GetForgableSlot(DataCard card)
        {
            // Returns the lowest qualifying slot, so if slots 1 and 3 qualify the result is 1.
            for (int i = 0; i < 4; ++i)
            {
                if (IsSlotForgable(card, i))
                    return i;
            }

            return -1;
        }

    }
}
