/*
 * Static helpers for fight tutorials. One group finds the on-screen bounds of fight elements, and
 * the other group waits, as coroutines, for player input or fight events. The bounds helpers
 * measure a transform with TutorialMan.GetBounds. Most of them then convert the result from the
 * camera that renders the element (the dungeon camera or the 3D UI camera) into the 2D UI camera's
 * space, where the mask and arrow are placed. Most wait helpers poll once per frame until their
 * condition holds. WaitForFightAnimationCheckpoint instead registers a SceneFight listener that
 * finishes a WaitResult when the named checkpoint arrives, and the listener then removes itself.
 */
using System;
using System.Linq;
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public static class TutorialFightUtil
    {
        public static void SetTeamInfoButtonVisible(GUIFight gui, bool visible)
        {
            // The trigger and the status panel are switched together, so neither is left visible
            // while the other is hidden.
            gui.uiCardStatusPanel.trigger.gameObject.SetActive(visible);
            gui.uiCardStatusPanel.gameObject.SetActive(visible);
        }

        public static Bounds GetTeamBounds(GUIFight gui)
        {
            Bounds bounds = TutorialMan.GetBounds(gui.cardList.transform, false, true);
            // The card list is drawn by the 3D UI camera, so its bounds are mapped into the 2D UI
            // camera's space.
            bounds = UIUtils.TransformBounds(bounds, gui.ui3DCamera, gui.ui2DCamera);
            return bounds;
        }

        public static Bounds GetTeamCardBounds(GUIFight gui, int cardIndex)
        {
            Bounds bounds = TutorialMan.GetBounds(gui.uiCardList.GetCard(cardIndex).trans, false, true);
            return UIUtils.TransformBounds(bounds, gui.ui3DCamera, gui.ui2DCamera);
        }

        public static Bounds GetScene3DBounds(GUIFight fight, GameObject root)
        {
            Bounds bounds = TutorialMan.GetBounds(root.transform, true, true);
            // Monster models are drawn by the dungeon camera. Their bounds are mapped to the
            // camera that renders the NGUI layer.
            bounds = UIUtils.TransformBounds(bounds, fight.uiDungeonContainer.cameraDungeon, NGUITools.FindCameraForLayer(UiMan.LayerNGUI));
            return bounds;
        }

        public static Bounds GetUi3DBounds(GUIFight fight, GameObject root)
        {
            Bounds bounds = TutorialMan.GetBounds(root.transform, true, true);
            bounds = UIUtils.TransformBounds(bounds, fight.ui3DCamera, NGUITools.FindCameraForLayer(UiMan.LayerNGUI));
            return bounds;
        }

        public static Bounds GetCellBounds(GUIFight gui, params DataCellPos[] pos)
        {
            // Builds one bounds that spans the transforms of every listed cell. Cell bounds are
            // returned without any camera conversion.
            return TutorialMan.GetBounds(pos.Select(p => gui.uiBoard.GetCell(p).mTrans).ToArray(), true, true);
        }

        /// <summary>
        /// A call with a single position binds to this overload instead of the params one.
        /// </summary>
        public static Bounds GetCellBounds(GUIFight gui, DataCellPos pos)
        {
            return TutorialMan.GetBounds(gui.uiBoard.GetCell(pos).mTrans, true, true);
        }

        /// <summary>
        /// Merges the monster model and its HUD; the result starts from the first one present,
        /// so it covers only those two.
        /// </summary>
        public static Bounds GetMonsterBounds(GUIFight gui, int monsterIndex)
        {
            GUIMonster m = gui.dungeonSceneMan.currentScene.GetMonster(monsterIndex);
            GUIMonsterHud hud = gui.uiMonsterHudList.GetMonsterHud(monsterIndex);
            // If neither the model nor the HUD exists, this default Bounds, with zero centre and
            // zero size, is returned.
            Bounds b = new Bounds();
            if (m != null)
            {
                b = GetScene3DBounds(gui, m.gameObject);
            }
            if (hud != null)
            {
                Bounds h = GetUi3DBounds(gui, hud.gameObject);
                if (m != null)
                {
                    // Encapsulate is used only when the model set b. Otherwise the default zero
                    // bounds would stretch the result to reach the origin.
                    b.Encapsulate(h);
                }
                else
                {
                    b = h;
                }
            }
            return b;
        }

        // 隐藏遮罩，等待操作解锁
        public static IEnumerator WaitBeforeNextInput(GUIFight gui)
        {
            Bean<SceneTutorial>.Instance.HideMask();
            // If fight input is not locked, this returns in the same frame. Otherwise it yields
            // once per frame until input is unlocked.
            while (gui.fightOpMan.IsLocked())
            {
                yield return null;
            }
        }

        public static IEnumerator WaitForMoveCell(GUIFight gui, DataCellPos pos1, DataCellPos pos2)
        {
            // A swipe start is in screen coordinates. It goes through the NGUI camera into world
            // space, then into inputMan's local space, which is what CalcCellIndex expects.
            Camera cam = NGUITools.FindCameraForLayer(UiMan.LayerNGUI);
            GUIBoard board = gui.uiBoard;

            while (true)
            {
                WaitResult<SceneTutorial.SwipeGesture> swipe = Bean<SceneTutorial>.Instance.WaitSwipeHighlight(50f);
                yield return swipe.Wait();

                SceneTutorial.SwipeGesture gesture = swipe.Result;
                Vector3 world = cam.ScreenToWorldPoint(gesture.start);
                Vector3 startPos = gui.inputMan.transform.InverseTransformPoint(world);
                MoveDirection direction = DragMan.CalcDragDirection(gesture.start, gesture.end);

                // The required direction is the one DragMan gives for a drag from pos1's board
                // position to pos2's.
                MoveDirection dirRequire = DragMan.CalcDragDirection(
                                               board.CalcCellPos(pos1.Row, pos1.Col),
                                               board.CalcCellPos(pos2.Row, pos2.Col)
                                           );

                int row;
                int col;
                gui.uiBoard.CalcCellIndex(startPos, out row, out col);

                // A swipe is accepted when it starts on pos1 in the required direction, or starts
                // on pos2 in the reverse direction. For pos1 (2,3) and pos2 (2,4), a swipe from
                // (2,3) toward (2,4) passes, and so does one from (2,4) toward (2,3). Any other
                // swipe loops back to wait for the next one.
                if (row == pos1.Row && col == pos1.Col && direction == dirRequire ||
                    row == pos2.Row && col == pos2.Col && direction == dirRequire.Reverse())
                {
                    break;
                }
            }
        }

        public static WaitResult<GameObject> WaitForFightAnimationCheckpoint(string name, float waitTime = 5)
        {
            // A non-negative waitTime gives a result that can also end by timeout (5 by default).
            // A negative waitTime waits only for the checkpoint.
            WaitResult<GameObject> r = waitTime >= 0 ? new WaitResultOrTimeout<GameObject>(waitTime, -1f) : new WaitResult<GameObject>();
            // The listener is declared before it is assigned so the lambda can refer to itself and
            // unregister.
            Action<string, GameObject> listener = null;
            listener = (string n, GameObject o) =>
            {
                if (name == n)
                {
                    r.SetFinish(o);
                    // The listener unregisters only when the checkpoint name matches. Other names
                    // leave it listening.
                    Bean<SceneFight>.Instance.RemoveAnimationCheckpointListener(listener);
                }
            };
            Bean<SceneFight>.Instance.AddAnimationCheckpointListener(listener);
            return r;
        }

        public static IEnumerator WaitForCardSkillReady(GUIFight gui, int cardIndex)
        {
            GUIFightCard uiCard = gui.uiCardList.GetCard(cardIndex);
            while (!uiCard.Data.IsCardSkillReady())
            {
                yield return null;
            }
        }

        public static IEnumerator WaitForCardSkillCast(GUIFight gui, int cardIndex)
        {
            GUIFightCard uiCard = gui.uiCardList.GetCard(cardIndex);
            // The checkpoint listener is registered before the loop, so a "CardAttack" checkpoint
            // raised during the wait is not missed.
            WaitResult<GameObject> wait = WaitForFightAnimationCheckpoint("CardAttack");
            // The wait ends when the skill is no longer ready, the card leaves the active
            // hierarchy, or the checkpoint wait finishes, either by the checkpoint or by its
            // default timeout.
            while (uiCard.Data.IsCardSkillReady() && uiCard.gameObject.activeInHierarchy && !wait.IsFinished)
            {
                yield return null;
            }
        }
    }
}
