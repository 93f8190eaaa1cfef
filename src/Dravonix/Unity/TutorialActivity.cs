/*
 * Introduces the activity entrance once the activity module is open. Play waits for the world map
 * animation, shows the document named by the configuration and uses the inherited
 * StepEnterWorldMapOrRegionMap to bring the player onto a map. StepEntranceOfActivity then masks
 * all but the header option icon and waits for a click, after which the document is hidden. Each
 * other step coroutine highlights one target, such as the option button, the endless building, a
 * region item or a dungeon item, and waits for the highlight click. Three of them then call the
 * matching handler.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialActivity : TutorialDungeonGuide
    {
        public TutorialActivity()
        { }

        public override bool Satisfy()
        {
            return Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_ACTIVITY);
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null)
                yield break;

            Tutorial.Begin();

                yield return new WaitForSeconds(0.3f);
                yield return MainMenuTutorial.WaitWorldMapAnimation(ui);

                var doc = Bean<SceneTutorial>.Instance.ShowDocument(conf.tutorial);

                yield return StepEnterWorldMapOrRegionMap(ui);

                yield return StepEntranceOfActivity(ui, doc);

                doc.Hide();

            Tutorial.End();
        }

        IEnumerator StepEntranceOfActivity(GUIMainMenu ui, GUITutorialDocument doc)
        {
            // When the player is on neither map, nothing is shown and Play only hides the
            // document.
            if (ui.uiContent.IsInWorldMap || ui.uiContent.IsInRegionMap)
            {
                // Waits for the option button checkpoint only when the icon is inactive or still
                // animating; otherwise its bounds can be read at once.
                if (!ui.uiContent.GetGUIHeaderInner().optionIconButton.gameObject.activeInHierarchy ||
                    ui.uiContent.GetGUIHeaderInner().OptionAnimating)
                {
                    yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.OptionButtonReady).Wait();
                }

                doc.GoToStep(1);

                Tutorial.ShowMaskHoled(TutorialMan.GetBounds(ui.uiContent.GetGUIHeaderInner().optionIconButton.transform, true));

                // No handler is called after this click.
                yield return Tutorial.WaitClick();
            }
        }


        IEnumerator StepGotoActivity(GUIMainMenu ui, GUIWorldMap map, GUITutorialDocument doc)
        {            
            if (ui.uiContent.IsInWorldMap)
            {
                if (!ui.uiContent.GetGUIHeaderInner().optionIconButton.gameObject.activeInHierarchy ||
                    ui.uiContent.GetGUIHeaderInner().OptionAnimating)
                {
                    yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.OptionButtonReady).Wait();
                }

                doc.GoToStep(1);

                Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(ui.uiContent.GetGUIHeaderInner().optionIconButton.transform, true));

                yield return Tutorial.WaitClickHighlight();

                // The tutorial calls the option handler itself after the highlight click.
                map.OnOptionButtonClick();
            }
        }

        IEnumerator StepClickBuilding(GUIActivityMap map, GUITutorialDocument doc)
        {
            Tutorial.HideMask();
            Tutorial.HideArrow();

            doc.GoToStep(2);
            yield return Tutorial.WaitClick();

            doc.Hide();

            // The bounds come from an array holding a single transform, the endless building.
            var b = TutorialMan.GetBounds(new Transform[] { map.endless.transform}, true);
            Tutorial.ShowMaskHoledAndArrowWithHandAt(b);

            yield return Tutorial.WaitClickHighlight();

            map.OnClickBuilding(1); // for endless test
        }

        IEnumerator StepShowRegionList(GUIMapPanels mapPanels, MapRegion region)
        {
            yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.RegionList).Wait();

            var regionItem = mapPanels.GetRegionMenuItem(region);
            Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(regionItem.transform, true));

            yield return Tutorial.WaitClickHighlight();

            regionItem.OnClick();
        }

        IEnumerator StepShowDungeonList(GUIMapPanels map, GUITutorialDocument doc, MapDungeon dungeon)
        {
            // Waits for the dungeon list checkpoint before looking up the item's bounds. No click
            // handler is called afterwards.
            yield return Tutorial.WaitForAnimationCheckpoint(TutorialPoint.DungeonList).Wait();

            var dungeonItem = map.GetDungeonMenuItem(dungeon);
            Tutorial.ShowMaskHoledAndArrowWithHandAt(TutorialMan.GetBounds(dungeonItem.transform, true));

            yield return Tutorial.WaitClickHighlight();
        }

        MapRegion GetRegion()
        {
            var regions = Bean<MapMan>.Instance.GetActiveActivityRegions(1);           
            // Returns the first active activity region for argument 1, or the default value when
            // the list is empty.
            return regions.FirstOrDefault();
        }

    }
}
