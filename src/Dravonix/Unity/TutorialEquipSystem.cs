/*
 * Introduces the equipment system once the equip module is open, then leads the player into a
 * card's detail view. Play shows the tutorial document on step 7 and waits for one click. Then,
 * without blocking input, it points each frame at the card bag button or at a chosen card in the
 * card pack, and ends as soon as a card view is open. EquipableCard decides which card is pointed
 * at.
 */
namespace Dravonix.Unity {
    using System.Collections;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// 装备系统开启引导。
    /// </summary>
    public class TutorialEquipSystem : TutorialBase {
        /// <summary>
        /// 创建一个<see cref="TutorialEquipSystem"/>类的新实例。
        /// </summary>
        public TutorialEquipSystem() {
        }

        /// <summary>
        /// 检查引导的触发条件是否满足。
        /// </summary>
        /// <returns>实际满足返回<c>true</c>，否则返回<c>false</c>。</returns>
        public override bool Satisfy() {
            return Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_EQUIP);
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
            if (ui == null) {
                yield break;
            }
            Tutorial.Begin();

            yield return new WaitForSeconds(0.3f);
            // The document is shown only after the 0.3 second pause and the world map animation
            // wait.
            yield return MainMenuTutorial.WaitWorldMapAnimation(ui);
            var doc = Tutorial.ShowDocument(conf.tutorial);

            yield return this.StepIntroduceEquip(doc);
            Tutorial.HideMask();
            Tutorial.SetMaskColliderDisabled();

            // The only way out of this loop is reaching a card view. On the battle team screen the
            // arrow is simply hidden each frame.
            while (true) {
                bool rv;
                if (ui.uiContent.IsInCardBag) {
                    rv = this.StepSelectCard(ui);
                } else if (ui.uiContent.IsInCardView) {
                    break;
                } else if (ui.uiContent.IsInBattleTeam) {
                    rv = false;
                } else {
                    rv = this.StepGotoCardBag(ui);
                }
                // Each step returns false when it has nothing to point at, and the arrow is then
                // hidden instead of staying at an old position.
                if (!rv) {
                    Tutorial.HideArrow();
                }
                yield return null;
            }

            Tutorial.End();
        }

        private IEnumerator StepIntroduceEquip(GUITutorialDocument doc) {
            // Shows the equipment introduction as step 7 and hides it after one click.
            doc.GoToStep(7);
            yield return Tutorial.WaitClick();
            doc.Hide();
        }

        private bool StepGotoCardBag(GUIMainMenu ui) {
            var trans = ui.uiNavigator.TransOfButton(ModuleName.MODULE_NAME_CARD_BAG);
            // The bag button is targeted only while it is active in the hierarchy; otherwise the
            // caller hides the arrow.
            if (trans.gameObject.activeInHierarchy) {
                Tutorial.ShowArrowAt(TutorialMan.GetBounds(trans, fixX: true, fixY: true), true);
                return true;
            }
            return false;
        }

        private bool StepSelectCard(GUIMainMenu ui) {
            var pack = ui.uiContent.GetGUICardPack();
            var card = this.EquipableCard();
            if (card != null) {
                Tutorial.ShowArrowAt(pack.BoundsOfCard(card), true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prefers the card returned by FindTutorialEquipForgableCard, then the one from
        /// FindTutorialEquipableCard, and finally the first card in the collection.
        /// </summary>
        private DataCard EquipableCard() {
            // 优先给予可锻造升阶的卡牌
            var card = Bean<GameData>.Instance.net.card.FindTutorialEquipForgableCard();
            if (card == null) {
                // 可装枫有的卡牌
                card = Bean<GameData>.Instance.net.card.FindTutorialEquipableCard();
            }
            if (card == null) {
                card = Bean<GameData>.Instance.net.card.Cards.First();
            }
            return card;
        }
    }
}
