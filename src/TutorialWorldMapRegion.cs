/*
 * Unforced tutorial on the world map. It applies when the current world region has regionIndex 1
 * and the main menu shows the world map. After a 0.3 second delay and the world map animation, it
 * points an arrow at the map's newestIcon each frame while no dialog is open. It ends when the
 * player leaves the world map.
 */
using System.Collections;
using Dravonix;
using Dravonix.Unity;

public class TutorialWorldMapRegion : TutorialBase
{
    #region implemented abstract members of TutorialBase
    public override bool Satisfy()
    {

        MapRegion currentRegion = Bean<MapMan>.Instance.GetCurrentWorldRegion();
        // A null current region or any region index other than 1 does not satisfy.
        if (currentRegion == null || currentRegion.regionIndex != 1)
        {
            return false;
        }
        GUIMainMenu ui = Bean<SceneMainMenu>.Instance.GetGui();
        if (ui != null && ui.uiContent.IsInWorldMap)
        {
            return true;

        }
        return false;
    }


    public override bool IsForced
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Play(ConfTutorial conf)
    {
        GUIMainMenu ui = Bean<SceneMainMenu>.Instance.GetGui();
        if (ui == null)
        {
            yield break;
        }

        GUIWorldMap map = ui.uiContent.GetGUIWorldMap();

        yield return new UnityEngine.WaitForSeconds(0.3f);
        yield return MainMenuTutorial.WaitWorldMapAnimation(ui);

        // End sits in finally, so it also runs if the iterator is disposed before the loop ends.
        try
        {
            Tutorial.Begin();
            Tutorial.HideMask();
            Tutorial.SetMaskColliderDisabled();

            while (ui.uiContent.IsInWorldMap)
            {
                if (!ui.uiDialogs.IsAnyDialogVisible)
                {
                    // Bounds are taken again each frame, so the arrow follows the icon if it
                    // moves.
                    var bounds = TutorialMan.GetBounds(map.newestIcon.transform, true, true);
                    Tutorial.ShowArrowAt(bounds, true);
                }
                else
                {
                    Tutorial.HideArrow();
                }

                yield return null;
            }
        }
        finally
        {
            Tutorial.End();
        }
    }
    #endregion

}
