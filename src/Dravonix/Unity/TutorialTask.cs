/*
 * Leads the player to claim a task reward when the task module is open and some task has an award
 * that is valid but not yet collected. Play creates the document hidden and uses the inherited
 * StepEnterWorldMapOrRegionMap to reach a map. StepGotoTask then highlights the task entry for
 * that map and opens the task screen. StepGetAward highlights the first task, submits a claimable
 * item and saves progress.
 */
namespace Dravonix.Unity {
    using System.Collections;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// 任务系统引导。
    /// </summary>
    public class TutorialTask : TutorialDungeonGuide {
        /// <summary>
        /// 创建一个<see cref="TutorialTask"/>类的新实例。
        /// </summary>
        public TutorialTask() {
        }

        /// <summary>
        /// 检查引导的触发条件是否满足。
        /// </summary>
        /// <returns>实际满足返回<c>true</c>，否则返回<c>false</c>。</returns>
        public override bool Satisfy() {
            return Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_TASK)
                && Bean<GameData>.Instance.net.task.TaskList.Any(item => item.awardType == DataTaskItem.TaskAwardType.AwardValidButUnGot);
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
            // With the navigator inactive, the guide leaves before Tutorial.Begin, so nothing
            // needs ending.
            if (!ui.uiNavigator.gameObject.activeInHierarchy) {
                yield break;
            }

            Tutorial.Begin();

            yield return new WaitForSeconds(0.3f);
            yield return MainMenuTutorial.WaitRegionMapAnimation(ui);
            var doc = Bean<SceneTutorial>.Instance.ShowDocument(conf.tutorial);
            // The document starts hidden, and later steps reveal it with GoToStep.
            doc.Hide();

            yield return this.StepEnterWorldMapOrRegionMap(ui);
            yield return this.StepGotoTask(ui, doc, 1);
            yield return this.StepGetAward(ui, doc);

            Tutorial.End();
        }

        /// <summary>
        /// The document step shown comes from docIndex. On the world map it waits for
        /// FunctionButtonReady if the function icon is inactive, then highlights that icon. On the
        /// region map it highlights btnTask, and other screens get no highlight. In every case the
        /// code then advances the navigator to the task screen itself.
        /// </summary>
        protected IEnumerator StepGotoTask(GUIMainMenu ui, GUITutorialDocument doc, int docIndex) {
            yield return new WaitForSeconds(0.3f);
            if (ui.uiContent.IsInWorldMap) {
                if (!ui.uiContent.GetGUIHeaderInner().functionIconButton.gameObject.activeInHierarchy) {
                    yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.FunctionButtonReady).Wait();
                }
                doc.GoToStep(docIndex);
                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiContent.GetGUIHeaderInner().functionIconButton.transform, fixX: true, fixY: true));
                yield return Tutorial.WaitClickHighlight();
            } else if (ui.uiContent.IsInRegionMap) {
                // 切换到任务界面
                var uiRegionMap = ui.uiContent.GetGUIRegionMap();
                doc.GoToStep(docIndex);
                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(uiRegionMap.btnTask.transform, fixX: true, fixY: true));
                yield return Tutorial.WaitClickHighlight();
            }
            Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUITask.Cmd());
            doc.Hide();
        }

        private IEnumerator StepGetAward(GUIMainMenu ui, GUITutorialDocument doc) {
            if (Bean<GameData>.Instance.net.task.TaskList.Any()) {
                yield return new WaitForSeconds(0.3f);
                doc.GoToStep(2);

                var bound = ui.uiContent.GetGUITask().rootTaskList.BoundsOfItem(0);
                Tutorial.ShowMaskHoled(bound);
                // The arrow is shifted right by 80% of the half-width. For example, a row centred
                // at x 0 with extents.x 100 puts the arrow's centre at x 80.
                Tutorial.ShowArrowAt(new Bounds(bound.center + (Vector3.right * bound.extents.x * 0.8f), bound.size), true);

                yield return Tutorial.WaitClickHighlight();

                doc.Hide();
                Tutorial.HideMask();
                Tutorial.HideArrow();

                // The item submitted is the first list child with claimable data, which may differ
                // from the highlighted row 0.
                var item = this.GetTaskItem(ui.uiContent.GetGUITask().rootTaskList);
                if (item != null) {
                    yield return item.TrySubmitGotAward();
                    // Progress is saved only after a claimable item was submitted; if none is
                    // found, nothing is saved.
                    Bean<TutorialMan>.Instance.Save();
                    doc.GoToStep(3);
                    yield return Tutorial.WaitClick();
                }
            }
        }

        /// <summary>
        /// Searches the list's child GUITaskListItem components in order and returns null when none
        /// is claimable.
        /// </summary>
        private GUITaskListItem GetTaskItem(UIList list) {
            var items = list.GetComponentsInChildren<GUITaskListItem>();
            foreach (var item in items) {
                var data = item.GetDataItem();
                if (data != null && data.awardType == DataTaskItem.TaskAwardType.AwardValidButUnGot) {
                    return item;
                }
            }
            return null;
        }
    }
}
