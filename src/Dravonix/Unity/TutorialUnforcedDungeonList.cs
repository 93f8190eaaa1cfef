/*
 * Unforced tutorial that leads the player, by arrow alone, to the dungeon whose id is
 * conf.trigger_subject_id. The mask is hidden and its collider is disabled, so input is never
 * blocked. Each frame the loop reads the main menu state again. Outside the region map, the arrow
 * goes to the map button. On the correct region map it goes to that dungeon's icon. When the
 * details dialog shows that dungeon, it goes to the battle button. In any other state the arrow is
 * hidden. The tutorial ends once the battle team screen is open.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialUnforcedDungeonList : TutorialBase
    {
        public override bool IsForced { get { return false; } }

        public override IEnumerator Play(ConfTutorial conf)
        {
            MapRegion region = Bean<MapMan>.Instance.GetRegionByDungeon(conf.trigger_subject_id);
            GUIMainMenu ui = Bean<SceneMainMenu>.Instance.GetGui();
            // A missing menu GUI or a dungeon with no region leaves before Begin, so End is not
            // needed on that path.
            if (ui == null || region == null)
            {
                yield break;
            }

            GUIRegionMap map = ui.uiContent.GetGUIRegionMap();
            GUIMainDialogDungeonDetails details = ui.uiDialogs.GetDialogDetails();

            Tutorial.Begin();
            Tutorial.HideMask();
            // With no mask and no mask collider, taps reach the real UI, and the player navigates
            // on their own.
            Tutorial.SetMaskColliderDisabled();

            while (true)
            {
                // 没打开区域地图，点地图
                if (!ui.uiContent.IsInRegionMap && ui.uiNavigator.gameObject.activeInHierarchy && !ui.uiDialogs.IsAnyDialogVisible)
                {
                    GotoRegionMap(ui);
                }
                // 已经打开区域地图
                else if (ui.uiContent.IsInRegionMap && !map.IsInMapAnimation)
                {
                    // 如果当前的情况不是正确的地图，点地图
                    GUIRegionMap.Cmd cmd = map.Command as GUIRegionMap.Cmd;
                    // The arrow stays on the map only while the map's command targets the
                    // dungeon's region. Otherwise the arrow is sent back to the map button.
                    if (cmd != null && cmd.region != null && cmd.region.regionid == region.regionid)
                    {
                        // 已经打开副本详情
                        if (ui.uiDialogs.IsDialogVisible(details))
                        {
                            GUIMainDialogDungeonDetails.Cmd detailCmd = details.Command as GUIMainDialogDungeonDetails.Cmd;
                            // The details dialog may be showing another dungeon, so its dungeon id
                            // is compared with the configured one.
                            if (detailCmd != null && detailCmd.dungeon.dungeonid == conf.trigger_subject_id)
                            {
                                Bounds bounds = TutorialMan.GetBounds(details.battle.transform, true, true);
                                Tutorial.ShowArrowAt(bounds, true);
                            }
                            // 副本不对
                            else
                            {
                                Tutorial.HideArrow();
                            }
                        }
                        // 已经打开副本详情之外的其他对话框
                        else if (ui.uiDialogs.IsAnyDialogVisible)
                        {
                            Tutorial.HideArrow();
                        }
                        else
                        {
                            // With no dialog open on the right region map, the arrow points at the
                            // dungeon's icon.
                            Bounds bounds = TutorialMan.GetBounds(map.GetDungeonPosTransform(conf.trigger_subject_id), true, true);
                            Tutorial.ShowArrowAt(bounds, true);
                        }
                    }
                    else
                    {
                        GotoRegionMap(ui);
                    }
                }
                // 进入编队界面就结束任务
                else if (ui.uiContent.IsInBattleTeam)
                {
                    // This is the loop's only exit, so End runs only after the battle team screen
                    // is reached.
                    break;
                }
                else
                {
                    Tutorial.HideArrow();
                }

                yield return null;
            }

            Tutorial.End();
        }

        private void GotoRegionMap(GUIMainMenu ui)
        {
            // The arrow moves only while the map button is active. If the button is inactive, the
            // arrow keeps its previous state.
            Transform button = ui.uiNavigator.TransOfButton(ModuleName.MODULE_NAME_MAP);
            if (button.gameObject.activeInHierarchy)
            {
                Bounds bounds = TutorialMan.GetBounds(button, true, true);
                Tutorial.ShowArrowAt(bounds, true);
            }
        }
    }
}
