/*
 * Base class that holds step coroutines shared by dungeon-guiding tutorials. Subclasses chain
 * these steps inside Play. Most steps mask the screen except for one control, wait for the
 * highlight click and then call that control's handler directly. The two constants are tags that
 * subclasses pass to StepShowTeamAndEnter to decide whether the player is led through the enter
 * button.
 */
using System.Collections;

namespace Dravonix.Unity
{
    public abstract class TutorialDungeonGuide : TutorialBase
    {
        /// <summary>
        /// StepShowTeamAndEnter treats this tag, like any tag other than DUNGEON_NEWCARD, as a
        /// request to lead the player into the dungeon.
        /// </summary>
        public const int DUNGEON_NEWROLE = 1;
        /// <summary>
        /// With this tag, StepShowTeamAndEnter stops after filling the team and does not highlight
        /// the enter button.
        /// </summary>
        public const int DUNGEON_NEWCARD = 2;


        protected TutorialDungeonGuide()
        { }

        protected IEnumerator StepEnterWorldMap(GUIMainMenu ui, GUIWorldMap map)
        {
            // Does nothing when already on the world map. Otherwise two clicks are needed: the map
            // button leads to the region map, then the header back button leads to the world map.
            // Each click is followed by waiting for that map's checkpoint.
            if (!ui.uiContent.IsInWorldMap)
            {
                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiNavigator.TransOfButton(ModuleName.MODULE_NAME_MAP), true));
                yield return Tutorial.WaitClickHighlight();

                // 第一次,从普通地图进入世界地图
                Bean<SceneMainMenu>.Instance.TryNavigatorResetRegionMap();                
                yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.RegionMap).Wait();
                // 返回世界地图
                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiContent.GetGUIHeaderInner().backButton.transform, true));
                yield return Tutorial.WaitClickHighlight();

                Bean<SceneMainMenu>.Instance.TryNavigatorResetGlobalMap();
                yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.MapReady).Wait();
            }
        }

        protected IEnumerator StepEnterWorldMapOrRegionMap(GUIMainMenu ui)
        {
            // Skipped when the player is already on either map; otherwise only the region map is
            // reached.
            if (!ui.uiContent.IsInWorldMap && !ui.uiContent.IsInRegionMap)
            {
                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiNavigator.TransOfButton(ModuleName.MODULE_NAME_MAP), true));
                yield return Tutorial.WaitClickHighlight();

                Bean<SceneMainMenu>.Instance.TryNavigatorResetRegionMap();                
                yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.RegionMap).Wait();
            }
        }

        protected IEnumerator StepShowDungeonDetails(GUIMainMenu ui, GUIMapPanels mapPanels, MapDungeon dungeon)
        {
            Bean<SceneMainMenu>.Instance.ShowDialogDungeonDetail(dungeon);
            // The dialog is opened by code, and its checkpoint is awaited before GetDialogDetails
            // is read for the battle button bounds.
            yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.DungeonDetailReady).Wait();

            var details = ui.uiDialogs.GetDialogDetails();

            Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(details.battle.transform, true));
            yield return Tutorial.WaitClickHighlight();

            Tutorial.HideMask();
            Tutorial.HideArrow();

            // Mask and arrow are cleared before the pause, so OnClickBattle runs with no overlay
            // left.
            yield return new UnityEngine.WaitForSeconds(0.3f);
            details.OnClickBattle();
        }

        protected IEnumerator StepShowTeamAndEnter(GUIBattleTeam battleTeam, int tag)
        {            
            yield return new UnityEngine.WaitForSeconds(0.3f);

            // When Command is not a GUIBattleTeam.Cmd, cmd is null and the card-filling loop is
            // skipped.
            var cmd = battleTeam.Command as GUIBattleTeam.Cmd;

            // Each pass highlights one free card and toggles it in. The loop ends when the team is
            // ready or GetFreeCardAndItsBounds returns no card.
            while (cmd != null && !battleTeam.IsTeamReady)
            {
                UnityEngine.Bounds bound;
                var card = battleTeam.GetFreeCardAndItsBounds(out bound);

                if (card != null)
                {
                    Tutorial.ShowMaskHoledAndArrowWithHandAt(bound);
                    yield return Tutorial.WaitClickHighlight();

                    cmd.cardlistCmd.OnToggleCard(card, UIList.lastHitObjectPosition);
                    Tutorial.HideMask();
                    Tutorial.HideArrow();
                }
                else
                {
                    break;
                }
            }

            // Example: TutorialDungeonList.GetDungeonTag returns 0 for an unmatched dungeon. Since
            // 0 is not DUNGEON_NEWCARD, the enter button is still highlighted.
            if (tag != DUNGEON_NEWCARD)
            {
                battleTeam.btnEnterEffect.SetActiveEx(true);

                var box = TutorialMan.GetBounds(battleTeam.btnEnter.transform, true);
                Tutorial.ShowMaskHoledAndArrowWithHandAt(box);
                // The mask is hidden right after it is shown, so only the arrow is left over the
                // enter button.
                Tutorial.HideMask();

                yield return Tutorial.WaitClickHighlight();

                // The enter effect is switched off before EnterDungeon is called.
                battleTeam.btnEnterEffect.SetActiveEx(false);
                battleTeam.EnterDungeon();
                Tutorial.HideArrow();
            }
        }
    }
}
