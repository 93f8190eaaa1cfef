/*
 * Guides the player, while a card's detail view is open, toward the first equipment slot whose
 * cell type is TYPE_UNEQUIPED_UNGOT_UNFORGEABLE. Satisfy checks that the equip module is open, the
 * card view is showing and such a slot exists. Play then polls once per frame and points an arrow
 * at the slot, or inside the equip info dialog at the forge or low link button, or inside the
 * forge dialog at the forge button or the first material that is short. The loop ends when the
 * view is left, the shown card changes, the slot stops having that type, or the card link dialog
 * appears, and progress is saved only in that last case. IsUnequipedSlot and GetUnequipedSlot hold
 * the slot test that both Satisfy and Play use.
 */
namespace Dravonix.Unity {
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// 法宝祭炼引导。
    /// </summary>
    public class TutorialEquipLink : TutorialBase {
        /// <summary>
        /// 创建一个<see cref="TutorialEquipLink"/>类的新实例。
        /// </summary>
        public TutorialEquipLink() {
        }

        /// <summary>
        /// 检查引导的触发条件是否满足。
        /// </summary>
        /// <returns>实际满足返回<c>true</c>，否则返回<c>false</c>。</returns>
        public override bool Satisfy() {
            // Without the equip module open, no slot is checked and the guide is not offered.
            if (!Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_EQUIP)) {
                return false;
            }
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null || !ui.uiContent.IsInCardView) {
                return false;
            }
            var cardView = ui.uiContent.GetGUICardViewAndCultivate();
            var cmd = cardView.Command as CommandCardViewAndCultivate;
            // This uses the same slot search as Play, so Play starts on the slot that made this
            // true unless the card changed in between.
            return cmd != null && cmd.card != null && this.GetUnequipedSlot(cmd.card) >= 0;
        }

        /// <summary>
        /// 是否强制引导。
        /// </summary>
        /// <value>引导当前是否强制进行。</value>
        public override bool IsForced => false;

        /// <summary>
        /// 执行引导。
        /// </summary>
        /// <param name="conf">引导配置。</param>
        /// <returns>枚举器。</returns>
        public override IEnumerator Play(ConfTutorial conf) {
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null || !ui.uiContent.IsInCardView) {
                yield break;
            }
            var cardView = ui.uiContent.GetGUICardViewAndCultivate();

            // 缓存的用以监测的卡牌
            var cmd = cardView.Command as CommandCardViewAndCultivate;
            if (cmd == null || cmd.card == null) {
                yield break;
            }
            // The loop compares this card's serial every frame, so switching to another card
            // inside the same view ends the guide.
            var originCard = cmd.card;

            Tutorial.Begin();
            // The mask is hidden and its collider disabled, so the player taps the real UI while
            // the arrow only points.
            Tutorial.HideMask();
            Tutorial.SetMaskColliderDisabled();

            var dialogInfo = ui.uiDialogs.GetDialogEquipInfo();
            var dialogForge = ui.uiDialogs.GetDialogEquipForge();
            var dialogLink = ui.uiDialogs.GetDialogCardLink();

            // currentSlot stays fixed for the whole loop. A result of -1 skips the loop and goes
            // straight to End.
            var currentSlot = this.GetUnequipedSlot(cmd.card);
            while (currentSlot >= 0 && ui.uiContent.IsInCardView) {
                // The view's command is read again every frame, because it can be replaced while
                // the card view stays open.
                cmd = cardView.Command as CommandCardViewAndCultivate;
                if (cmd == null || cmd.card == null || cmd.card.serial != originCard.serial) {
                    break;
                }
                // Once the tracked slot no longer has the guided cell type, the guide stops
                // without saving.
                if (!this.IsUnequipedSlot(cmd.card, currentSlot)) {
                    break;
                }

                // 法宝信息框
                if (ui.uiDialogs.IsDialogVisible(dialogInfo)) {
                    this.StepEquipInfo(dialogInfo);
                // 法宝炼制框
                } else if (ui.uiDialogs.IsDialogVisible(dialogForge)) {
                    this.StepEquipForge(dialogForge);
                // 卡牌祭炼框
                } else if (ui.uiDialogs.IsDialogVisible(dialogLink)) {
                    // Reaching the card link dialog is the only exit that saves tutorial progress.
                    Bean<TutorialMan>.Instance.Save();
                    break;
                // 无对话框打开
                } else if (!ui.uiDialogs.IsAnyDialogVisible) {
                    // With no dialog open, the arrow points at the view's equip item for the slot.
                    // currentSlot is always 0 to 3 here, because GetUnequipedSlot produced it.
                    Tutorial.ShowArrowAt(TutorialMan.GetBounds(cardView.equipItems[currentSlot].transform, fixX: true, fixY: true), true);
                // 有对话框打开
                } else {
                    Tutorial.HideArrow();
                }
                // The guide waits one frame per pass. The dialogs are tested in the order info,
                // forge, link, so if several are visible the first one in that order decides.
                yield return null;
            }

            Tutorial.End();
        }

        /// <summary>
        /// Points at the forge button when the dialog command allows showing the forge formula.
        /// Otherwise it points at the low link button when equipping is not allowed, and hides the
        /// arrow in all remaining cases.
        /// </summary>
        private void StepEquipInfo(GUIMainDialogEquipInfo dialogInfo) {
            var cmd = dialogInfo.Command as GUIMainDialogEquipInfo.Cmd;
            if (cmd == null) {
                Tutorial.HideArrow();
                return;
            }
            if (cmd.AllowEquipShowForgeFormula()) {
                Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogInfo.btnForge.transform, fixX: true, fixY: true), true);
            } else if (!cmd.AllowEquipEquip()) {
                Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogInfo.btnLinkLow.transform, fixX: true, fixY: true), true);
            } else {
                Tutorial.HideArrow();
            }
        }

        private void StepEquipForge(GUIMainDialogEquipForge dialogForge) {
            var cmd = dialogForge.Command as GUIMainDialogEquipForge.Cmd;
            if (cmd == null) {
                Tutorial.HideArrow();
                return;
            }
            // The last id in topEquipIdList is the item that the forge guidance is about.
            var confTopEquip = Config.Get<ConfItem>(cmd.topEquipIdList[cmd.topEquipIdList.Count - 1], false);
            // When CardMan reports that this item can be forged now, the arrow goes to the forge
            // button.
            var result = Bean<CardMan>.Instance.CanEquipForgeable(confTopEquip.itemid);
            if (result == Result.Success) {
                Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogForge.btnForge.transform, fixX: true, fixY: true), true);
            } else if (confTopEquip.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP) {
                var show = false;
                var confEquip = confTopEquip as ConfEquipItem;
                if (confEquip.forge_materials_needed != null) {
                    // index walks forge_materials_needed in step with materialItems. For example,
                    // with needs of 2 and 3, and 5 and 1 held, the arrow goes to materialItems[1].
                    // The Length check keeps the arrow off slots the dialog does not have.
                    var index = 0;
                    foreach (var t in confEquip.forge_materials_needed) {
                        if (Bean<ItemMan>.Instance.CountItem(t.material_id) < t.count
                            && index < dialogForge.materialItems.Length) {
                            Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogForge.materialItems[index].transform, fixX: true, fixY: true), true);
                            show = true;
                            break;
                        }
                        index += 1;
                    }
                }
                // If every listed material is held in full, or the short one lies past the
                // dialog's slots, the arrow is hidden.
                if (!show) {
                    Tutorial.HideArrow();
                }
            } else if (confTopEquip.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP) {
                var show = false;
                var confEquip4Upgrade = confTopEquip as ConfEquipMaterialItem;
                if (confEquip4Upgrade.forge_materials_needed != null) {
                    var index = 0;
                    foreach (var t in confEquip4Upgrade.forge_materials_needed) {
                        if (Bean<ItemMan>.Instance.CountItem(t.material_id) < t.count
                            && index < dialogForge.materialItems.Length) {
                            Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogForge.materialItems[index].transform, fixX: true, fixY: true), true);
                            show = true;
                            break;
                        }
                        index += 1;
                    }
                }
                if (!show) {
                    Tutorial.HideArrow();
                }
            } else {
                Tutorial.HideArrow();
            }
        }

        /// <summary>
        /// The slot counts as unlocked when its matching card_equipe_slotN field is positive (slot
        /// 0 uses card_equipe_slot1, and so on). ItemMan then classifies the evolve equip item for
        /// that slot, and only TYPE_UNEQUIPED_UNGOT_UNFORGEABLE returns true.
        /// </summary>
        private bool IsUnequipedSlot(DataCard card, int slot) {
            var confEquip = card.GetConfEquipEvolve();
            // A card with no evolve equip config has no qualifying slot.
            if (confEquip == null) {
                return false;
            }
            // && binds tighter than ||, so each line pairs one slot index with its own field, and
            // a slot outside 0 to 3 never counts as unlocked.
            var isCurrentUnlocked = slot == 0 && card.card_equipe_slot1 > 0
                || slot == 1 && card.card_equipe_slot2 > 0
                || slot == 2 && card.card_equipe_slot3 > 0
                || slot == 3 && card.card_equipe_slot4 > 0;
            var type = Bean<ItemMan>.Instance.CheckEquipCellType(confEquip.evolve_equip_item_id[slot], isCurrentUnlocked, card);
            return type == EquipCellType.TYPE_UNEQUIPED_UNGOT_UNFORGEABLE;
        }

        /// <summary>
        /// Scans slots 0 to 3 in order and returns the first one that qualifies, or -1 when none
        /// does. Both callers read -1 as nothing to guide.
        /// </summary>
        private int GetUnequipedSlot(DataCard card) {
            for (var i = 0; i < 4; i += 1) {
                if (this.IsUnequipedSlot(card, i)) {
                    return i;
                }
            }
            return -1;
        }
    }
}
