/*
 * Guides the player, while a card's detail view is open, to equip an item in a slot that ItemMan
 * reports as equipable. Satisfy requires the equip module to be open, the card view to be showing
 * and such a slot to exist. Play then polls each frame and points either at the slot in the view
 * or at the equip button of the equip info dialog. It stops without saving when the view is left
 * or the card changes, and it saves once the tracked slot is no longer equipable.
 */
namespace Dravonix.Unity {
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// 法宝装备引导。
    /// </summary>
    public class TutorialEquipOn : TutorialBase {
        /// <summary>
        /// 创建一个<see cref="TutorialEquipOn"/>类的新实例。
        /// </summary>
        public TutorialEquipOn() {
        }

        /// <summary>
        /// 检查引导的触发条件是否满足。
        /// </summary>
        /// <returns>实际满足返回<c>true</c>，否则返回<c>false</c>。</returns>
        public override bool Satisfy() {
            if (!Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_EQUIP)) {
                return false;
            }
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null || !ui.uiContent.IsInCardView) {
                return false;
            }
            var cardView = ui.uiContent.GetGUICardViewAndCultivate();
            var cmd = cardView.Command as CommandCardViewAndCultivate;
            return cmd != null && cmd.card != null && Bean<ItemMan>.Instance.GetEquipableSlot(cmd.card) >= 0;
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
            var originCard = cmd.card;

            Tutorial.Begin();
            // With the mask hidden and its collider off, taps reach the real UI and the arrow only
            // points.
            Tutorial.HideMask();
            Tutorial.SetMaskColliderDisabled();

            var dialogInfo = ui.uiDialogs.GetDialogEquipInfo();

            // A result of -1 means no equipable slot: the loop is skipped and the guide ends at
            // once.
            var currentSlot = Bean<ItemMan>.Instance.GetEquipableSlot(cmd.card);
            while (currentSlot >= 0 && ui.uiContent.IsInCardView) {
                cmd = cardView.Command as CommandCardViewAndCultivate;
                // Another card appearing in the same view ends the guide without saving progress.
                if (cmd == null || cmd.card == null || cmd.card.serial != originCard.serial) {
                    break;
                }
                // When the tracked slot stops being equipable, progress is saved through
                // TutorialMan and the guide ends.
                if (!Bean<ItemMan>.Instance.IsSlotEquipable(cmd.card, currentSlot)) {
                    Bean<TutorialMan>.Instance.Save();
                    break;
                }

                // 法宝信息框
                if (ui.uiDialogs.IsDialogVisible(dialogInfo)) {
                    var cmdInfo = dialogInfo.Command as GUIMainDialogEquipInfo.Cmd;
                    var card = Bean<GameData>.Instance.net.card.FindCard(cmdInfo.relatedCardSerial);
                    var confItem = Config.Get<ConfEquipItem>(cmdInfo.itemId, true);
                    // The equip button is targeted only when the dialog's related card and the
                    // item config both exist, equipping is allowed, and the card's level reaches
                    // card_level_need. Otherwise the arrow is hidden.
                    if (card != null && confItem != null && cmdInfo.AllowEquipEquip() && confItem.card_level_need <= card.lv) {
                        // equipIndex minus one becomes the tracked slot. For example, equipIndex 3
                        // makes currentSlot 2, so later frames check and point at that slot.
                        currentSlot = cmdInfo.equipIndex - 1;
                        Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogInfo.btnEquip.transform, fixX: true, fixY: true), true);
                    } else {
                        Tutorial.HideArrow();
                    }
                // 无对话框打开
                } else if (!ui.uiDialogs.IsAnyDialogVisible) {
                    // With no dialog open, the arrow points at the card view's equip item for the
                    // tracked slot.
                    Tutorial.ShowArrowAt(TutorialMan.GetBounds(cardView.equipItems[currentSlot].transform, fixX: true, fixY: true), true);
                // 有对话框打开
                } else {
                    Tutorial.HideArrow();
                }
                yield return null;
            }

            Tutorial.End();
        }
    }
}
