/*
 * Forced tutorial that leads the player to the current world dungeon. Play disables world map
 * clicks, then runs its steps in a fixed order: reach the world map from another page, leave an
 * activity map, open the dungeon's region, point at the dungeon, open its details and battle, and
 * finally fill the team. Each step checks the current screen and skips itself when it is not
 * needed, so the chain works from several starting pages. Document values are the page numbers,
 * and the greeting page is chosen only for a new role.
 */
using UnityEngine;
using System.Collections;

namespace Dravonix.Unity {

    public class TutorialDungeonList : TutorialDungeonGuide
    {        
        /// <summary>
        /// Page numbers passed to doc.GoToStep, starting at 1.
        /// </summary>
        enum Document
        {
            EMPTY_STEP = 1,  // 空步骤
            HELLO_TO_NEW_ROLE = 2,  // 欢迎//我是本地向导（增加队友-新）
            YOUR_MISSION = 3,  // 你的任务#进入关卡
            START_JOURNEY = 4   // 开始旅程-点击进入新手关卡
        }
                

        public TutorialDungeonList()
        { }


        public override IEnumerator Play(ConfTutorial conf)
        {
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null)
                yield break;

            var map = ui.uiContent.GetGUIWorldMap();
            // The try/finally restores world map clicks and ends the tutorial when the iterator
            // finishes or is disposed. This includes the early exit when there is no current
            // dungeon.
            try
            {
                map.SetClickEnabled(false);

                Tutorial.Begin();

                var doc = Tutorial.ShowDocument(conf.tutorial);

                doc.Hide();
                Tutorial.HideArrow();

                yield return new WaitForSeconds(0.3f);

                yield return MainMenuTutorial.WaitWorldMapAnimation(ui);

                var regionMap = ui.uiContent.GetGUIRegionMap();

                var dungeon = Bean<MapMan>.Instance.GetCurrentWorldDungeon();
                if (dungeon == null)
                    yield break;

                var mapRegion = Bean<MapMan>.Instance.GetRegion(dungeon.regionid);

                var tag = GetDungeonTag(conf);

                yield return StepEnterMainPage(ui, map, doc);

                // Resolves to this class's three-argument StepEnterWorldMap, not the base's
                // two-argument one.
                yield return StepEnterWorldMap(ui, map, doc);

                yield return StepShowRegionMap(doc, map, mapRegion, dungeon);

                yield return StepShowDungeonPos(doc, regionMap, dungeon);

                yield return StepShowDungeonDetails(ui, regionMap.GetMapPanels(), dungeon);

                yield return StepShowTeamAndEnter(ui.uiContent.GetGUIBattleTeam(), tag);
            }
            finally
            {
                // When Co.IsDestroyState() returns true, neither the map clicks nor the tutorial
                // state are touched.
                if (!Co.IsDestroyState())
                {
                    map.SetClickEnabled(true);
                    Tutorial.End();
                }
            }
        }

        /// <summary>
        /// Example: a trigger_subject_id equal to Const.dungeonlist_newcard_dungeon gives
        /// DUNGEON_NEWCARD, and an id matching neither constant gives 0.
        /// </summary>
        int GetDungeonTag(ConfTutorial conf)
        {
            if (conf.trigger_subject_id == Const.dungeonlist_newrole_dungeon)
            {
                return DUNGEON_NEWROLE;
            }
            else if (conf.trigger_subject_id == Const.dungeonlist_newcard_dungeon)
            {
                return DUNGEON_NEWCARD;
            }

            return 0;
        }

        IEnumerator StepEnterMainPage(GUIMainMenu ui, GUIWorldMap map, GUITutorialDocument doc)
        {
            // Runs only off the world map. A new role sees the greeting page and other players the
            // empty page, while the map button is highlighted.
            if (!ui.uiContent.IsInWorldMap)
            {
                doc.GoToStep(map.IsNewRole ? (int)Document.HELLO_TO_NEW_ROLE : (int)Document.EMPTY_STEP);

                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiNavigator.TransOfButton(ModuleName.MODULE_NAME_MAP), true));
                yield return Tutorial.WaitClickHighlight();

                Tutorial.HideMask();
                Tutorial.HideArrow();

                yield return new WaitForSeconds(0.3f);

                Bean<SceneMainMenu>.Instance.TryNavigatorResetGlobalMap();
                yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.MapReady).Wait();
            }
        }

        IEnumerator StepEnterWorldMap(GUIMainMenu ui, GUIWorldMap map, GUITutorialDocument doc)
        {
            // Applies only on an activity map. After the header option button is clicked,
            // map.OnOptionButtonClick is called.
            if (ui.uiContent.IsInActivityMap)
            {
                doc.GoToStep(map.IsNewRole ? (int)Document.HELLO_TO_NEW_ROLE : (int)Document.EMPTY_STEP);

                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiContent.GetGUIHeaderInner().optionButton.transform, true));
                yield return Tutorial.WaitClickHighlight();
                
                Tutorial.HideMask();
                Tutorial.HideArrow();
                yield return new WaitForSeconds(0.3f);

                map.OnOptionButtonClick();
            }
        }

        IEnumerator StepShowRegionMap(GUITutorialDocument doc, GUIWorldMap map, MapRegion mapRegion, MapDungeon dungeon)
        {
            // A new role keeps the greeting page already shown and gets a one second pause first;
            // other players are switched to the empty page.
            if (map.IsNewRole)
            {
                yield return new WaitForSeconds(1.0f);

                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(map.GetRegionTransform(dungeon.regionid), true));

                yield return Tutorial.WaitClickHighlight();
                Tutorial.HideMask();

                yield return new WaitForSeconds(0.3f);

            }
            else
            {
                doc.GoToStep((int)Document.EMPTY_STEP);
                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(map.GetRegionTransform(dungeon.regionid), true));
                yield return Tutorial.WaitClickHighlight();
            }

            doc.Hide();

            // mapRegion was looked up in Play from dungeon.regionid, so the region opened here is
            // the one that was highlighted.
            map.OnRegionClick(mapRegion.regionid);
            Tutorial.HideMask();
            Tutorial.HideArrow();

            // Waits for the region map checkpoint so StepShowDungeonPos can scroll a ready map.
            yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.RegionMap).Wait();
        }

        IEnumerator StepShowDungeonPos(GUITutorialDocument doc, GUIRegionMap map, MapDungeon dungeon)
        {
            // Scrolls first and waits 0.3 seconds, so the bounds from GetDungeonPosTransform match
            // the scrolled position.
            map.ScrollToDungeon(dungeon.dungeonid);
            yield return new WaitForSeconds(0.3f);

            doc.GoToStep((int)Document.EMPTY_STEP);

            Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(map.GetDungeonPosTransform(dungeon.dungeonid), true));
            yield return Tutorial.WaitClickHighlight();

            Tutorial.HideArrow();
            Tutorial.HideMask();
        }        
    }
}
