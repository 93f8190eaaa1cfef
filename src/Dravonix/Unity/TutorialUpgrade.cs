/*
 * Forced tutorial that walks through upgrading one card. Its steps run in a fixed order: open the
 * card bag from the navigator, pick the upgradable card, press level up, then point at the
 * show-left button. Each step shows a document step, places a holed mask and arrow, and waits for
 * a click on the highlight. The tutorial code then performs the action itself. UpgradableCard
 * prefers the configured tutorial card and falls back to the default team's leader, and Satisfy
 * requires one of them. Progress is saved right after the level-up.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialUpgrade : TutorialBase
    {
        #region implemented abstract members of TutorialBase

        public override bool Satisfy()
        {
            return UpgradableCard() != null;
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIMainMenu ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null)
            {
                yield break;
            }

            Tutorial.Begin();

            // Waits for the region map animation so the navigator button is measured in its final
            // position.
            yield return MainMenuTutorial.WaitRegionMapAnimation(ui);

            GUITutorialDocument doc = Tutorial.ShowDocument(conf.tutorial);
            yield return StepGotoCardBag(ui, doc);
            yield return StepSelectCard(ui, doc);
            yield return StepDoUpgrade(ui, doc);
            yield return StepNextCard(ui);

            Tutorial.End();
        }

        #endregion

        private IEnumerator StepGotoCardBag(GUIMainMenu ui, GUITutorialDocument doc)
        {
            doc.GoToStep(1);
            Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiNavigator.TransOfButton(ModuleName.MODULE_NAME_CARD_BAG), true, true));
            yield return Tutorial.WaitClickHighlight();
            // After the highlighted click, the card bag is opened by code.
            Bean<SceneMainMenu>.Instance.TryNavigatorResetCardBag();
            doc.Hide();
        }

        private IEnumerator StepSelectCard(GUIMainMenu ui, GUITutorialDocument doc)
        {
            GUICardPack cardPack = ui.uiContent.GetGUICardPack();

            // Waits for the inventory-ready checkpoint so BoundsOfCard measures cards that are
            // already laid out.
            yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.InventoryReady).Wait();

            // The card is chosen again here, because Satisfy's result is not kept.
            DataCard upgradecard = UpgradableCard();
            doc.GoToStep(2);
            Tutorial.ShowMaskHoledAndArrowWithHandAt(cardPack.BoundsOfCard(upgradecard));
            yield return Tutorial.WaitClickHighlight();
            Tutorial.HideMask();
            Tutorial.HideArrow();
            doc.Hide();

            // 打开卡牌升级预览界面
            var serialList = Bean<GameData>.Instance.net.card.Cards.Select((card) => card.serial).ToList();
            Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardViewAndCultivate(upgradecard, serialList, null);
            yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.UpgradeUIReady).Wait();
        }

        private IEnumerator StepDoUpgrade(GUIMainMenu ui, GUITutorialDocument doc)
        {
            GUICardViewAndCultivate cardView = ui.uiContent.GetGUICardViewAndCultivate();
            Bounds infoBound = TutorialMan.GetBounds(cardView.TransOfCardAndInfo(), true, true);
            Bounds btnBound = TutorialMan.GetBounds(cardView.btnLevelUp.transform, true, true);
            // The mask hole spans both the card info and the button, while the arrow points only
            // at the button.
            infoBound.Encapsulate(btnBound);

            doc.GoToStep(4);
            Tutorial.ShowMaskHoled(infoBound);
            Tutorial.ShowArrowAt(btnBound, true);

            yield return Tutorial.WaitClickHighlight();

            Tutorial.HideMask();
            Tutorial.HideArrow();
            // The level-up is run by code after the click. Saving follows, so progress is recorded
            // once the upgrade has been started.
            cardView.DoLevelUp();

            Bean<TutorialMan>.Instance.Save();
            doc.Hide();
        }

        private IEnumerator StepNextCard(GUIMainMenu ui)
        {
            GUICardViewAndCultivate cardView = ui.uiContent.GetGUICardViewAndCultivate();
            Bounds bounds = TutorialMan.GetBounds(cardView.btnShowLeft.transform, true, true);
            Tutorial.ShowArrowAt(bounds, true);
            Tutorial.HideMask();
            // The mask collider is disabled so the player can press the show-left button or close
            // the view themselves.
            Tutorial.SetMaskColliderDisabled();

            // Ends on the close-card-view checkpoint or after the timeout of 4, whichever comes
            // first.
            yield return Tutorial.WaitOrTimeOut(Tutorial.WaitForAnimationCheckpoint(TutorialPoint.CloseCardView).Wait(), 4);
        }

        private DataCard UpgradableCard()
        {
            // 优先考虑升级指定卡
            DataCard card = Bean<GameData>.Instance.net.card.FindTutorialUpgradeCard(Const.upgrade_find_card_id);
            // The specific card is used only when CardMan allows the upgrade. Otherwise the leader
            // is tried, and if neither qualifies the result is null.
            if (card != null && Bean<CardMan>.Instance.CanUpgradeCard(card.serial) == Result.Success)
            {
                return card;
            }

            // 最后考虑队长
            DataCard leader = Bean<TeamMan>.Instance.DefaultTeam.Leader;
            if (leader != null && Bean<CardMan>.Instance.CanUpgradeCard(leader.serial) == Result.Success)
            {
                return leader;
            }

            return null;
        }
    }
}
