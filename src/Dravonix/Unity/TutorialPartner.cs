/*
 * Guides partner selection on the battle team screen for the dungeon named by the config's
 * trigger_subject_id. If the dungeon's team member replacement covers the partner leader index,
 * the guide only highlights the partner slot. Otherwise, unless the dungeon disables friends, it
 * opens the partner list, highlights the first friend entry and chooses that friend. In the
 * remaining case the document is shown and hidden straight away.
 */
namespace Dravonix.Unity {
    using System.Collections;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// 好友系统引导。
    /// </summary>
    public class TutorialPartner : TutorialBase {
        /// <summary>
        /// 创建一个<see cref="TutorialPartner"/>类的新实例。
        /// </summary>
        public TutorialPartner() {
        }

        /// <summary>
        /// 执行引导。
        /// </summary>
        /// <param name="conf">引导配置。</param>
        /// <returns>枚举器。</returns>
        public override IEnumerator Play(ConfTutorial conf) {
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            // trigger_subject_id is read as a dungeon config id.
            var dungeon = Config.Get<ConfDungeon>(conf.trigger_subject_id, true);
            // ReSharper disable once MergeConditionalExpression
            if (ui == null || dungeon == null) {
                yield break;
            }
            var battleTeam = ui.uiContent.GetGUIBattleTeam();
            if (battleTeam == null) {
                yield break;
            }

            Tutorial.Begin();
            var doc = Tutorial.ShowDocument(conf.tutorial);
            // The replacement check comes first, so disable_friend matters only when no
            // replacement covers the partner leader index.
            if (this.IsPartnerReplaced(dungeon)) {
                yield return this.StepReplacedPartner(battleTeam, doc);
            } else if (!dungeon.disable_friend) {
                yield return this.StepChooseYourFriend(battleTeam, doc);
            }
            Tutorial.HideDoc(doc);
            Tutorial.End();
        }

        private IEnumerator StepReplacedPartner(GUIBattleTeam battleTeam, GUITutorialDocument doc) {
            doc.GoToStep(1);
            Tutorial.ShowMaskHoled(TutorialMan.GetBounds(battleTeam.TransOfPartner(), fixX: true, fixY: true));
            yield return Tutorial.WaitClick();
            Tutorial.HideMask();
        }

        private IEnumerator StepChooseYourFriend(GUIBattleTeam battleTeam, GUITutorialDocument doc) {
            // If the card list is showing, the code switches to the partner list behind a plain
            // mask and waits half a second before measuring its items.
            if (battleTeam.IsCardListVisible()) {
                Tutorial.ShowMaskPlain();
                battleTeam.ShowPartnerList(true);
                yield return new WaitForSeconds(0.5f);
            }
            var cmd = battleTeam.Command as GUIBattleTeam.Cmd;
            var partnerList = battleTeam.GetPartnerList();

            DataFriend friend = null;
            var index = 0;
            // index counts every entry before the first DataFriend, including null and non-friend
            // entries, so it matches the list position. For example, non-friend, non-friend,
            // friend gives index 2.
            foreach (var listItem in cmd.partnerListCmd.GetData()) {
                if (listItem != null && listItem.Item as DataFriend != null) {
                    friend = listItem.Item as DataFriend;
                    break;
                }
                index += 1;
            }
            // With no friend in the list the step ends without pointing, and Play still hides the
            // document and ends the tutorial.
            if (friend == null) {
                yield break;
            }

            doc.GoToStep(1);
            Tutorial.ShowMaskHoledAndArrowWithHandAt(partnerList.BoundsOfItem(index));
            yield return Tutorial.WaitClickHighlight();
            Tutorial.HideArrow();
            Tutorial.HideMask();

            // The friend is chosen by code after the highlighted tap.
            battleTeam.OnChooseFriend(friend);

            doc.GoToStep(2);
            yield return Tutorial.WaitClick();
        }

        /// <summary>
        /// A team_member_replace of 0 means no replacement. Otherwise this is true when any replace
        /// entry targets DataFightTeam.PartnerLeaderIndex.
        /// </summary>
        private bool IsPartnerReplaced(ConfDungeon dungeon) {
            if (dungeon.team_member_replace == 0) {
                return false;
            }
            var confTmr = Config.Get<ConfTeamMemberReplace>(dungeon.team_member_replace, false);
            var rv = confTmr.replace.FirstOrDefault((member) => member.team_index == DataFightTeam.PartnerLeaderIndex);
            return rv != null;
        }
    }
}
