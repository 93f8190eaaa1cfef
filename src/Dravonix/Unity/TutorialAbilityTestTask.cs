/*
 * Runs a forced tutorial that leads the player to claim the ability-test task. Satisfy allows it
 * only when the task module is open and the task list holds that task with award type
 * AwardInvaild. Play first waits for the region map animation and uses the inherited
 * StepEnterWorldMapOrRegionMap to get the player onto a map. It then calls StepGotoTask with
 * document page 4 and highlights the task row in StepReceiveTask. Last, it disables the mask
 * collider and points at the battle button of the dungeon detail dialog. The document is created
 * hidden, and each step shows the page it needs.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

namespace Dravonix.Unity
{
    public class TutorialAbilityTestTask : TutorialTask
    {
        public TutorialAbilityTestTask()
        { }

        public override bool Satisfy()
        { 
            if (!Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_TASK))
                return false;

            // True when any entry matches. An empty task list gives false, so the tutorial does
            // not start.
            var noReceived = Bean<GameData>.Instance.net.task.TaskList.Any(
                item => item.taskId == Const.ability_test_task_id &&
                        item.awardType == DataTaskItem.TaskAwardType.AwardInvaild
            );

            return noReceived;
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            // Play returns before Tutorial.Begin when there is no main menu GUI or the navigator
            // is inactive, so there is no tutorial state to undo.
            if (ui == null)
                yield break;

            if (!ui.uiNavigator.gameObject.activeInHierarchy)
                yield break;

            Tutorial.Begin();

            yield return new WaitForSeconds(0.3f);
            yield return MainMenuTutorial.WaitRegionMapAnimation(ui);

            // The document is created once and hidden at once; later steps call GoToStep to show
            // their own page.
            var doc = Bean<SceneTutorial>.Instance.ShowDocument(TutorialType.TUTORIAL_TYPE_TASK);
            doc.Hide();

            yield return StepEnterWorldMapOrRegionMap(ui);

            yield return StepGotoTask(ui, doc, 4);

            yield return StepReceiveTask(ui, doc);

            yield return StepUnforcedEnterDungeon(ui);

            Tutorial.End();            
        }

        private IEnumerator StepReceiveTask(GUIMainMenu ui, GUITutorialDocument doc)
        {
            yield return new WaitForSeconds(0.3f);

            doc.GoToStep(5);

            var taskList = ui.uiContent.GetGUITask().rootTaskList;

            var index = IndexOfTestTask();
            // Scrolls the list so the test task row comes into view. Each index step adds 140, so
            // index 3 scrolls to 420.
            taskList.Scroll = index * 140;

            Tutorial.HideArrow();
            Tutorial.ShowMaskPlain();

            yield return new WaitForSeconds(0.3f);

            // GetTaskItem runs only after the pause, once the list has had frames to apply the new
            // scroll.
            var item = GetTaskItem(taskList);
            // yield break ends only this step; Play still goes on to StepUnforcedEnterDungeon.
            if (item == null)
                yield break;

            var bound = TutorialMan.GetBounds(item.transform, true);
            Tutorial.ShowMaskHoled(bound);

            // 箭头为长条形，暂时使用左右箭头进行模拟
            var arrow_bound = new Bounds(bound.center + Vector3.right * bound.extents.x * 0.8f, bound.size);
            Tutorial.ShowArrowAt(arrow_bound, true);

            yield return Tutorial.WaitClickHighlight();

            doc.Hide();
            Tutorial.HideMask();
            Tutorial.HideArrow();

            item.OnGotoDoTask();

            // Progress is saved only after the player has clicked the row and OnGotoDoTask has
            // run.
            Bean<TutorialMan>.Instance.Save();
        }

        private IEnumerator StepUnforcedEnterDungeon(GUIMainMenu ui)
        {
            yield return new WaitForSeconds(0.3f);

            Tutorial.SetMaskColliderDisabled();

            var dialogDetail = ui.uiDialogs.GetDialogDetails();

            // Repeats every frame so the arrow follows the battle button while the detail dialog
            // stays open. The loop is skipped when there is no dialog.
            while (dialogDetail != null && ui.uiDialogs.IsDialogVisible(dialogDetail))
            {
                Tutorial.ShowArrowAt(TutorialMan.GetBounds(dialogDetail.battle.transform, true), true);
                yield return null;
            }            

            Tutorial.HideArrow();            
        }

        private GUITaskListItem GetTaskItem(UIList list)
        {
            var items = list.GetComponentsInChildren<GUITaskListItem>();
            foreach (var item in items)
            {
                var data = item.GetDataItem();
                if (data == null)
                    continue;

                if (data.taskId == Const.ability_test_task_id &&
                    data.awardType == DataTaskItem.TaskAwardType.AwardInvaild)
                {
                    return item;
                }
            }
            return null;
        }

        private int IndexOfTestTask() {

            // The two orderby clauses are two successive stable sorts. The result is ordered by
            // orderValue, and entries with equal orderValue stay in taskId order.
            var sorted_ids = from item in Bean<GameData>.Instance.net.task.TaskList
                        orderby item.taskId
                        orderby item.orderValue
                        select item.taskId;

            var ids = sorted_ids.ToArray();

            var index = ids.IndexOfEx(Const.ability_test_task_id);

            return index;
        }
    }
}
