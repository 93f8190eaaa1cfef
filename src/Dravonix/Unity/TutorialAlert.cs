/*
 * Points the player at one dungeon on the region map. After the region map animation, it scrolls
 * to the dungeon whose id is conf.trigger_subject_id and shows page 5 of the dungeon list
 * document. It then holes the mask over that dungeon's marker until a click, hides the mask and
 * ends the tutorial.
 */
using UnityEngine;
using System.Collections;


namespace Dravonix.Unity {

    public class TutorialAlert : TutorialBase
    {
        public TutorialAlert()
        { }

        public override IEnumerator Play(ConfTutorial conf)
        {
            var ui = Bean<SceneMainMenu>.Instance.GetGui();
            if (ui == null)
                yield break;

            var map = ui.uiContent.GetGUIRegionMap();

            Tutorial.Begin();

            yield return MainMenuTutorial.WaitRegionMapAnimation(ui);

            var doc = Tutorial.ShowDocument(TutorialType.TUTORIAL_TYPE_DUNGEON_LIST);
            doc.Hide();

            // The scroll runs before the 0.3 second wait, so the marker bounds are read at the
            // marker's scrolled position.
            map.ScrollToDungeon(conf.trigger_subject_id);
            yield return new WaitForSeconds(0.3f);

            doc.GoToStep(5);

            Tutorial.ShowMaskHoled(TutorialMan.GetBounds(map.GetDungeonPosTransform(conf.trigger_subject_id), true));
            Tutorial.HideArrow();

            yield return Tutorial.WaitClick();

            Tutorial.HideMask();

            Tutorial.End();
        }
    }
}
