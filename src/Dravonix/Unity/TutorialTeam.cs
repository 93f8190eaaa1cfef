/*
 * Offered when any team has fewer than five filled members and fewer members than the player owns
 * cards. Play then runs the inherited StepShowTeamAndEnter on the battle team GUI with the
 * argument 2.
 */
namespace Dravonix.Unity {
    using System.Collections;
    using System.Linq;

    /// <summary>
    /// 组队系统引导。
    /// </summary>
    public class TutorialTeam : TutorialDungeonGuide {
        /// <summary>
        /// 创建一个<see cref="TutorialTeam"/>类的新实例。
        /// </summary>
        public TutorialTeam() {
        }

        /// <summary>
        /// 检查引导的触发条件是否满足。
        /// </summary>
        /// <returns>实际满足返回<c>true</c>，否则返回<c>false</c>。</returns>
        public override bool Satisfy() {
            foreach (var team in Bean<GameData>.Instance.net.team.teams.Values) {
                var count = team.Members().Count(member => member != null);
                // For example, 3 members with 4 cards qualifies, 3 members with 3 cards is
                // skipped, and 5 members is always skipped.
                if (count >= 5 || count >= Bean<GameData>.Instance.net.card.Count) {
                    continue;
                }
                return true;
            }
            return false;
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

            Tutorial.Begin();
            // The battle team GUI is fetched directly and handed to the inherited step, whose
            // completion ends the tutorial.
            yield return this.StepShowTeamAndEnter(ui.uiContent.GetGUIBattleTeam(), 2);
            Tutorial.End();
        }
    }
}
