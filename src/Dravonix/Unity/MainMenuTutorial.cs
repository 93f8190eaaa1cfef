/*
 * Static helpers let main-menu tutorial coroutines query the world map and region map GUIs reached
 * through the menu's content, and wait on their animations. Each wait method yields nothing when
 * its map is not animating, so a caller can always yield on it. Otherwise it blocks until the
 * tutorial scene reports the matching animation checkpoint.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class MainMenuTutorial
    {
        public MainMenuTutorial()
        {
        }

        static public IEnumerator WaitWorldMapAnimation(GUIMainMenu ui)
        {
            GUIWorldMap map = ui.uiContent.GetGUIWorldMap();
            SceneTutorial tutorial = Bean<SceneTutorial>.Instance;
            if (map.IsInMapAnimation)
            {
                // Only the world map path hides the tutorial mask before waiting; the region map
                // path leaves the mask as it is.
                tutorial.HideMask();
                yield return tutorial.WaitForAnimationCheckpoint(TutorialPoint.MainMapAnimation).Wait();
            }
        }

        static public IEnumerator WaitRegionMapAnimation(GUIMainMenu ui)
        {
            GUIRegionMap map = ui.uiContent.GetGUIRegionMap();
            SceneTutorial tutorial = Bean<SceneTutorial>.Instance;
            if (map.IsInMapAnimation)
                yield return tutorial.WaitForAnimationCheckpoint(TutorialPoint.RegionMap).Wait();
        }

        static public bool IsInWorldMapAnimation(GUIMainMenu ui)
        {
            GUIWorldMap map = ui.uiContent.GetGUIWorldMap();
            return map.IsInMapAnimation;
        }

        static public bool IsNewRole(GUIMainMenu ui)
        {
            GUIWorldMap map = ui.uiContent.GetGUIWorldMap();
            return map.IsNewRole;
        }
    }
}
