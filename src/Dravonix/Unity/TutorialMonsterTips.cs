/*
 * Shows the tip for the first monster in a fight by simulating a hold-hover on its HUD. The
 * monster and the mini dialog's tip icon are highlighted while a conversation plays, then the
 * hover is undone and the arrow, mask and tutorial are cleared. There is no try/finally here, so
 * this cleanup runs only if the coroutine reaches its end.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialMonsterTips : TutorialBase
    {
        public TutorialMonsterTips()
        {
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            // Nothing runs unless the current dialog view is a GUIMini, because its tip icon is
            // part of the highlighted area.
            GUIMini mini = Bean<UiDialogMan>.Instance.View as GUIMini;
            if (gui == null || mini == null)
                yield break;

            Tutorial.Begin();
            Bounds bound = TutorialFightUtil.GetMonsterBounds(gui, 0);
            Tutorial.ShowPushArrowAt(bound);
            GUIMonsterHud hud = gui.uiMonsterHudList.GetMonsterHud(0);
            // Before the hover is triggered, UICamera.lastTouchPosition is set to the HUD's screen
            // position, computed with the camera that renders the NGUI layer.
            Camera camera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
            Vector3 pos = camera.WorldToScreenPoint(hud.transform.position);
            UICamera.lastTouchPosition = new Vector2(pos.x , pos.y );
            gui.uiMonsterHudList.MonsterHoldHover(hud, true);
            // Only the mask hole grows to cover the tip icon as well; the arrow was already placed
            // on the monster's area alone.
            bound.Encapsulate(TutorialMan.GetBounds(mini.icon_tip.transform));
            
            Tutorial.ShowMaskHoled(bound);
            yield return new WaitForSeconds(0.5f);
            yield return Tutorial.PlayWholeConversation(Const.monster_tips_conversation);
            gui.uiMonsterHudList.MonsterHoldHover(hud, false);
            Tutorial.HidePushArrow();
            Tutorial.HideMask();
            Tutorial.End();
        }
    }
}
