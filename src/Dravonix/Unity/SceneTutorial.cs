/*
 * Wraps one registered GUITutorial view as an additive UI scene and forwards tutorial commands to
 * it: masks, arrows, documents, conversations and input waits. The view hands itself in through
 * RegisterGUI, and UnregisterGUI clears it only for the same instance. Most forwarding methods do
 * nothing, or return null, while no view is registered. The exceptions are the conversation
 * methods, which need a view, and two methods that do not use the view at all: HideDoc and
 * WaitForAnimationCheckpoint. Fight tutorials call Begin before a sequence and End after it.
 */
using UnityEngine;
using System.Collections;

namespace Dravonix.Unity
{
    public class SceneTutorial : Bean<SceneTutorial>, IUIScene
    {
        /// <summary>
        /// The single registered view. Null means the scene is not awake, and every null-guarded
        /// method below turns into a no-op.
        /// </summary>
        [LeakCheck]
        private GUITutorial tutorial;

        public string GetSceneFile()
        {
            return ScenePath.GetExternalSceneFileById(SceneId.SCENE_TUTORIAL);
        }

        public SceneType GetSceneType()
        {
            return SceneType.SCENE_TYPE_ADDITIVE;
        }

        public bool IsSceneAwaken()
        {
            // Awake is defined only by whether a view has registered, not by whether the scene
            // file has finished loading.
            return tutorial != null;
        }

        public void DestroyScene()
        {
            if (tutorial != null)
            {
                // Destroys the view's GameObject but leaves the field set. The field is cleared
                // only when UnregisterGUI is called with this same view.
                UnityEngine.Object.Destroy(tutorial.gameObject);
            }
        }

        public void RegisterGUI(GUITutorial gui)
        {
            tutorial = gui;
        }

        public void UnregisterGUI(GUITutorial gui)
        {
            // The reference check stops an older view that unregisters late from clearing a newer
            // registration.
            if (tutorial == gui)
            {
                tutorial = null;
            }
        }

        public void Begin()
        {
            if (tutorial != null)
            {
                // Begin only enables the mask collider. Mask visibility is switched on separately
                // by ShowMaskPlain or ShowMaskHoled.
                tutorial.SetMaskColliderEnabled(true);
            }
        }

        public void End()
        {
            if (tutorial != null)
            {
                // Resets every overlay a tutorial may have left on, so one End call cleans up
                // after any combination of steps.
                tutorial.HideArrow();
                tutorial.SetMaskVisible(false);
                tutorial.SetMaskColliderEnabled(false);

                tutorial.HideDocument();
                tutorial.ClearConversation();
            }
        }

        public IEnumerator WaitClickHighlight()
        {
            if (tutorial != null)
            {
                // Without a view this returns null. A Unity coroutine that yields null waits only
                // one frame and then continues, so the step is skipped rather than blocked.
                return tutorial.WaitForClickHighlight().Wait();
            }

            return null;
        }

        /// <summary>
        /// Start and end screen positions of a swipe; the result type produced by
        /// WaitSwipeHighlight.
        /// </summary>
        public class SwipeGesture
        {
            public Vector2 start;
            public Vector2 end;
        }

        public WaitResult<SwipeGesture> WaitSwipeHighlight(float minOffsetPixel)
        {
            if (tutorial != null)
            {
                return tutorial.WaitForSwipeHighlight(minOffsetPixel);
            }

            return null;
        }

        public IEnumerator WaitClick()
        {
            if (tutorial != null)
            {
                return tutorial.WaitForClick().Wait();
            }

            return null;
        }

        public void SetClickAnyFinished()
        {
            if (tutorial != null)
            {
                tutorial.SetClickAnyFinished();
            }
        }

        /// <summary>
        /// Races the action against a timer of time seconds. Both run through Co.Start and share
        /// one WaitResult, and whichever finishes first completes the wait. For example, an action
        /// needing 5 s with time 3 returns after about 3 s while the action keeps running. Without
        /// a view the method exits at once and the action is never started.
        /// </summary>
        public IEnumerator WaitOrTimeOut(IEnumerator action, float time)
        {
            if (tutorial == null)
            {
                yield break;
            }

            WaitResult wait = new WaitResult();

            Co.Start(WaitToFinish(action, wait));
            Co.Start(WaitToFinish(new WaitForSeconds(time), wait));

            yield return wait.Wait();
        }

        private IEnumerator WaitToFinish(object task, WaitResult wait)
        {
            // Takes object so it can yield either an IEnumerator or a WaitForSeconds, then marks
            // the shared wait as finished.
            yield return task;

            if (wait != null)
            {
                wait.SetFinish();
            }
        }

        public void ShowMaskPlain()
        {
            if (tutorial != null)
            {
                // Clearing both the hole and its collider makes the mask cover the whole screen
                // with no opening.
                tutorial.ClearMaskHole();
                tutorial.ClearMaskHoleCollider();
                tutorial.SetMaskVisible(true);
            }
        }

        public void ShowMaskHoled(Bounds bound)
        {
            if (tutorial != null)
            {
                // The hole and its collider use the same bounds, so the visible opening and the
                // clickable opening match.
                tutorial.SetMaskHole(bound);
                tutorial.SetMaskCollider(bound);
                tutorial.SetMaskVisible(true);
            }
        }

        public void HideMask()
        {
            if (tutorial != null)
            {
                tutorial.SetMaskVisible(false);
            }
        }

        public void SetMaskColliderDisabled()
        {
            if (tutorial != null)
            {
                tutorial.SetMaskColliderEnabled(false);
            }
        }

        public void ShowMaskHoledAndArrowWithHandAt(Bounds bound)
        {
            // Sets the holed mask first, then points the arrow with a hand at the same bounds.
            ShowMaskHoled(bound);
            ShowArrowAt(bound, true);
        }

        public void SetMaskColliderDisabledAndArrowWithoutHandAt(Bounds bound)
        {
            // With the mask collider disabled, input is no longer held back by the mask, and the
            // arrow only points without a hand.
            SetMaskColliderDisabled();
            ShowArrowAt(bound, false);
        }

        public void ShowArrowAt(Bounds bounds, bool showHand)
        {
            if (tutorial != null)
            {
                tutorial.ShowArrowAt(bounds, showHand);
            }
        }

        public void HideArrow()
        {
            if (tutorial != null)
            {
                tutorial.HideArrow();
            }
        }

        public void ShowPushArrowAt(Bounds bounds)
        {
            if (tutorial != null)
            {
                tutorial.ShowPushArrowAt(bounds);
            }
        }

        public void HidePushArrow()
        {
            if (tutorial != null)
            {
                tutorial.HidePushArrow();
            }
        }

        public void ShowSwapArrow(GUIFight gui, DataCellPos from, DataCellPos to)
        {
            // Both cell bounds are computed before the view check, so this runs even when there is
            // no view.
            var bound1 = TutorialFightUtil.GetCellBounds(gui, from);
            var bound2 = TutorialFightUtil.GetCellBounds(gui, to);

            if (tutorial != null)
            {
                tutorial.ShowSwapArrow(bound1, bound2);
            }
        }

        public void HideSwapArrow()
        {
            if (tutorial != null)
            {
                tutorial.HideSwapArrow();
            }
        }

        public GUITutorialDocument ShowDocument(TutorialType type)
        {
            if (tutorial != null)
            {
                return tutorial.ShowDocument(type);
            }

            return null;
        }

        public void HideDocument()
        {
            if (tutorial != null)
            {
                tutorial.HideDocument();
            }
        }

        /// <summary>
        /// Acts on the given document directly and does not need a registered view.
        /// </summary>
        public void HideDoc(GUITutorialDocument doc)
        {
            if (doc != null)
            {
                doc.Hide();
            }
        }

        /// <summary>
        /// Returns a wait that finishes the first time SceneMainMenu reports the checkpoint with
        /// this name. The listener then removes itself. If that checkpoint never fires, the
        /// listener stays registered and the wait never finishes.
        /// </summary>
        public WaitResult WaitForAnimationCheckpoint(TutorialPoint name)
        {
            WaitResult r = new WaitResult();

            // The variable is declared before the lambda is assigned so the lambda can capture it
            // and unregister itself.
            System.Action<TutorialPoint> listener = null;
            listener = (TutorialPoint n) =>
            {
                if (name == n)
                {
                    r.SetFinish();
                    SceneMainMenu.Instance.RemoveAnimationCheckpointListener(listener);
                }
            };

            SceneMainMenu.Instance.AddAnimationCheckpointListener(listener);

            return r;
        }

        /// <summary>
        /// The three conversation methods call the view directly, so a view must be registered
        /// before they are used.
        /// </summary>
        public IEnumerator BeginConverstaion()
        {
            return tutorial.BeginConversation();
        }

        public IEnumerator PlayConversation(int id, bool keepLastSentence)
        {
            return tutorial.PlayConversation(id, keepLastSentence);
        }

        public IEnumerator EndConversation()
        {
            return tutorial.EndConversation();
        }

        /// <summary>
        /// Opens, plays with keepLastSentence false, and closes the conversation, waiting for each
        /// part in turn.
        /// </summary>
        public IEnumerator PlayWholeConversation(int id)
        {
            yield return BeginConverstaion();
            yield return PlayConversation(id, false);
            yield return EndConversation();
        }
    }
}
