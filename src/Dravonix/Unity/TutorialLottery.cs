/*
 * Walks the player through one cash lottery roll: into the shop, to the lottery entry, a single
 * roll, the OK button, a roll-again call, and an arrow on the return button. Satisfy needs the
 * shop module to be open and LotteryMan to allow a cash roll. One class serves two configurations.
 * The first adds document steps on the way in. The second is skipped when the player already holds
 * a lottery stone or the summon card, and it adds a step after the roll. Tutorial.End sits in a
 * finally block so the tutorial closes on every exit, and RoleButton and DoRoll are virtual hooks.
 */
namespace Dravonix.Unity {
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// 云游抽卡引导。
    /// </summary>
    public class TutorialLottery : TutorialBase {
        /// <summary>
        /// 创建一个<see cref="TutorialLottery"/>类的新实例。
        /// </summary>
        public TutorialLottery() {
        }

        /// <summary>
        /// 检查引导的触发条件是否满足。
        /// </summary>
        /// <returns>实际满足返回<c>true</c>，否则返回<c>false</c>。</returns>
        public override bool Satisfy() {
            return Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP)
                && Bean<LotteryMan>.Instance.CanRoll(LotteryType.LotteryType_Cash, false) == Result.Success;
        }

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

            // The variant is picked by comparing conf.id with two constants. A config matching
            // neither runs without any of the extra document steps.
            var firstLottery = conf.id == Const.lottery_first_config;
            var secondLottery = conf.id == Const.lottery_second_config;
            if (secondLottery) {
                if (Bean<ItemMan>.Instance.CountItem(Const.lottery_stone_id) > 0
                    || Bean<GameData>.Instance.net.card.HasCard(Const.summon_card_id)) {
                    // This exit happens before Tutorial.Begin, so there is nothing to end.
                    yield break;
                }
            }

            // In an iterator, the finally block runs on yield break and also when the iterator is
            // disposed early, so End always pairs with Begin.
            try {
                Tutorial.Begin();

                yield return new WaitForSeconds(0.3f);
                yield return MainMenuTutorial.WaitRegionMapAnimation(ui);
                // If the battle team screen is showing after the waits, the guide stops here, and
                // the finally block still ends it.
                if (ui.uiContent.IsInBattleTeam) {
                    yield break;
                }
                var doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_LOTTERY);

                yield return this.StepGotoShop(ui, doc, firstLottery);
                yield return this.StepGotoLottery(ui, doc, firstLottery);
                yield return this.StepRoll(ui, doc, secondLottery);
            } finally {
                Tutorial.End();
            }
        }

        private IEnumerator StepGotoShop(GUIMainMenu ui, GUITutorialDocument doc, bool firstLottery) {
            if (firstLottery) {
                doc.GoToStep(1);
            } else {
                // Runs other than the first one hide the document instead of showing step 1.
                doc.Hide();
            }
            if (!ui.uiContent.IsInShop) {
                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiNavigator.TransOfButton(ModuleName.MODULE_NAME_SHOP), fixX:true, fixY:true));
                yield return Tutorial.WaitClickHighlight();
                // After the highlighted shop button is tapped, the code resets the navigator to
                // the shop itself and waits for the ShopReady checkpoint.
                Bean<SceneMainMenu>.Instance.TryNavigatorResetShop();
                yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.ShopReady).Wait();
            }
            doc.Hide();
        }

        private IEnumerator StepGotoLottery(GUIMainMenu ui, GUITutorialDocument doc, bool firstLottery) {
            var list = ui.uiContent.GetGUITextList();
            // This step acts only while the text list shows the shop. Otherwise it does nothing,
            // and StepRoll still opens the lottery on its own.
            if (!(list.Command is CmdShop)) {
                yield break;
            }
            if (firstLottery) {
                doc.GoToStep(2);
            }
            // The lottery entry's position depends on VIP level. For example, with
            // lottery_vip_open_limit 3 and VIP level 5 the index is 1, and with VIP level 2 it is
            // 0.
            var index = Config.shopconst.lottery_vip_open_limit <= Bean<GameData>.Instance.net.vip.VipLevel ? 1 : 0;
            Tutorial.ShowMaskHoledAndArrowWithHandAt(list.GetAbsoluteBoundsOfItem(index));
            yield return Tutorial.WaitClickHighlight();
            Tutorial.HideMask();
            Tutorial.HideArrow();
            doc.Hide();
        }

        protected IEnumerator StepRoll(GUIMainMenu ui, GUITutorialDocument doc, bool secondLottery) {
            yield return new WaitForSeconds(0.2f);
            // StepRoll opens the lottery screen by pushing a GUILottery command, instead of
            // relying on the earlier tap.
            Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUILottery.Cmd());
            yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.LotteryReady).Wait();
            yield return new WaitForSeconds(0.3f);
            var lottery = ui.uiContent.GetGUILottery();
            Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(this.RoleButton(lottery), fixX: true, fixY: true));
            yield return Tutorial.WaitClickHighlight();
            Tutorial.HideMask();
            Tutorial.HideArrow();
            // Only a successful roll saves progress and continues. On false the step ends and the
            // finally block ends the tutorial.
            if (this.DoRoll(lottery)) {
                Bean<TutorialMan>.Instance.Save();
                yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.LotteryFinished).Wait();
                if (secondLottery) {
                    doc.GoToStep(4);
                    yield return Tutorial.WaitClick();
                    doc.Hide();
                }
                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(lottery.btnOk.transform, fixX:true, fixY:true));
                Tutorial.HideMask();
                yield return Tutorial.WaitClickHighlight();
                // After the OK tap, the roll-again handler is invoked directly with false.
                lottery.OnClickRollAgain(false);
                yield return new WaitForSeconds(0.3f);
                var bound = TutorialMan.GetBounds(lottery.btnReturn.transform, fixX: true, fixY: true);
                Tutorial.HideMask();
                Tutorial.SetMaskColliderDisabled();
                Tutorial.ShowArrowAt(bound, true);
                // The tutorial stays active with input unblocked until the LotteryBack checkpoint,
                // while the arrow rests on the return button.
                yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.LotteryBack).Wait();
            }
        }

        /// <summary>
        /// By default the roll-once button is highlighted; an override can target another button.
        /// </summary>
        protected virtual Transform RoleButton(GUILottery uiLottery) {
            return uiLottery.btnRollOnce.transform;
        }

        /// <summary>
        /// The bool returned here decides whether StepRoll saves progress and continues.
        /// </summary>
        protected virtual bool DoRoll(GUILottery uiLottery) {
            return uiLottery.OnClickRollOnce(false);
        }
    }
}
