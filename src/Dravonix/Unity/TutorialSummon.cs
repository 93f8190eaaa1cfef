/*
 * Guides the player through summoning a card from soul stones in the card bag.
 * FindTutorialSummonCard picks the first card suite whose base card is not a test card, is not in
 * the bag and can be summoned, and it reports that suite's star cost and stone count. Play
 * highlights the card bag button and then the card's stone in the pack, builds a display icon and
 * runs its summon routine through TrySummon. Without a main menu GUI, a GUIMini dialog view or a
 * candidate card, it logs and does nothing.
 */
namespace Dravonix.Unity {
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// 卡牌召唤引导。
    /// </summary>
    public class TutorialSummon : TutorialBase {
        /// <summary>
        /// 创建一个<see cref="TutorialSummon"/>类的新实例。
        /// </summary>
        public TutorialSummon() {
        }

        /// <summary>
        /// 执行引导。
        /// </summary>
        /// <param name="conf">引导配置。</param>
        /// <returns>枚举器。</returns>
        public override IEnumerator Play(ConfTutorial conf) {
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            var mini = Bean<UiDialogMan>.Instance.View as GUIMini;
            int costStone;
            int costMoney;
            int itemCount;
            var summonCard = FindTutorialSummonCard(out costStone, out costMoney, out itemCount);
            if (ui == null || mini == null || summonCard == null) {
                LogMan.Log("Cannot play summon tutorial");
                yield break;
            }

            Tutorial.Begin();
            yield return MainMenuTutorial.WaitRegionMapAnimation(ui);
            // The upgrade tutorial document is reused, at steps 5 and 6.
            var doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_UPGRADE);
            doc.GoToStep(5);

            Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiNavigator.TransOfButton(ModuleName.MODULE_NAME_CARD_BAG), fixX:true, fixY:true));
            yield return Tutorial.WaitClickHighlight();
            // The code itself resets the navigator to the card bag after the tap, then waits for
            // the InventoryReady checkpoint before reading the card pack.
            Bean<SceneMainMenu>.Instance.TryNavigatorResetCardBag();
            doc.Hide();
            yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.InventoryReady).Wait();
            var cardPack = ui.uiContent.GetGUICardPack();

            doc.GoToStep(6);
            Tutorial.ShowMaskHoledAndArrowWithHandAt(cardPack.BoundsOfStone(summonCard));
            yield return Tutorial.WaitClickHighlight();
            Tutorial.HideArrow();
            doc.Hide();

            var cmd = cardPack.Command as GUICardPack.Cmd;
            // The icon is built from the searched card, its soul stone count and its summon costs,
            // in the form the card pack's summon routine expects.
            var icon = new CmdCardPack.CardPackDisplayIcon(summonCard, itemCount, costStone, costMoney, cmd.cardPackCmd);
            yield return TrySummon(icon, mini);
            Tutorial.End();
        }

        private static ConfCard FindTutorialSummonCard(out int costStone, out int costMoney, out int itemCount) {
            // The outputs are zeroed first, so they stay defined when no card qualifies.
            itemCount = costMoney = costStone = 0;
            // The first suite in the dictionary's Values order that passes every check is the one
            // returned.
            foreach (var suite in Config.cardsuites.Values) {
                var confCardId = suite.GetBaseCardID();

                if (Bean<CardMan>.Instance.IsTestCard(confCardId)) {
                    continue;
                }
                var cardData = suite.TryFindCardInBag(Bean<GameData>.Instance.net.card);
                if (cardData != null) {
                    continue;
                }
                var confCard = Config.Get<ConfCard>(confCardId, true);
                if (confCard == null || Bean<CardMan>.Instance.CanSummonCard(confCard) != Result.Success) {
                    continue;
                }
                // The cost to evolve to the suite's base star is what is passed to the icon as the
                // summon cost.
                Bean<CardMan>.Instance.GetCardEvolveToStarNeed(suite.base_star, out costStone, out costMoney);
                var itemData = Bean<GameData>.Instance.net.items.GetItem(suite.soul_stone_item_id);
                itemCount = itemData.count;

                return confCard;
            }
            return null;
        }

        /// <summary>
        /// Forwards the summon routine's yields, comparing each one as a string. On "WaitConfirm" a
        /// holed mask surrounds the mini dialogs while that value is yielded. "Cancel" is swallowed
        /// but flagged, and after the routine finishes a fresh one starts. The loop repeats until a
        /// full pass produces no "Cancel".
        /// </summary>
        private static IEnumerator TrySummon(CmdCardPack.CardPackDisplayIcon icon, GUIMini mini) {
            var cancel = true;
            do {
                cancel = false;
                var enumerator = CmdCardPack.CardPackDisplayIcon.TrySummonCardRoutine(icon);
                while (enumerator.MoveNext()) {
                    var current = ToStringExtension.ToStringEx(enumerator.Current);
                    if (current == "WaitConfirm") {
                        // Only the horizontal bounds are adjusted (fixY is false), so the hole
                        // follows the dialog's own height.
                        Bean<SceneTutorial>.Instance.ShowMaskHoled(TutorialMan.GetBounds(mini.dialogs.transform, fixX: true, fixY: false));
                        yield return enumerator.Current;
                        Bean<SceneTutorial>.Instance.HideMask();
                        continue;
                    }
                    if (current == "Cancel") {
                        cancel = true;
                        continue;
                    }
                    yield return enumerator.Current;
                }
            } while (cancel);
        }
    }
}
