/*
 * Produces coroutines and an instant reset that displace every animatable GUI element of an object
 * relative to its recorded OriginPosition. MoveOffset and MoveOffsetReverse ease all elements
 * together between offset zero and a given offset, leaving OriginPosition unchanged. MoveOrigin
 * eases the same way but also rewrites OriginPosition, so later resets and animations treat the
 * new spot as the rest position. The animated coroutines record the start time from the injected
 * timer, wait one frame, and end by snapping to the exact target. A duration of zero or less snaps
 * at once. Shake runs short position tweens and removes them after a fixed wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity
{
    public class MoveAnimation
    {
        public MoveAnimation(AnimationController.IAnimationTimer timer)
        {
            this.timer = timer;
        }

        /// <summary>
        /// 移动原点。
        /// </summary>
        ///
        public IEnumerator MoveOrigin(GameObject obj, Vector3 offset, float itemDuration = 0.1f)
        {
            // The offset accumulates: calling this twice with (10,0) leaves OriginPosition 20
            // units right of where it began.
            return MoveOriginAnim(GUIAnimationComponent.ListComponents(obj),
                itemDuration, Vector3.zero, offset);
        }

        /// <summary>
        /// 重置。
        /// </summary>
        public void Reset(GameObject obj, Vector3 offset = default(Vector3))
        {
            foreach (var component in GUIAnimationComponent.ListComponents(obj))
            {
                component.transform.localPosition = component.OriginPosition + offset;
            }
        }

        /// <summary>
        /// 应用偏移。
        /// </summary>
        ///
        public IEnumerator MoveOffset(GameObject obj, Vector3 offset, float itemDuration = 0.1f)
        {
            return MoveAnim(GUIAnimationComponent.ListComponents(obj),
                itemDuration, Vector3.zero, offset);
        }

        /// <summary>
        /// 应用偏移。
        /// </summary>
        ///
        public IEnumerator MoveOffsetReverse(GameObject obj, Vector3 offset, float itemDuration = 0.1f)
        {
            // Snaps the elements to origin plus offset first, then eases them back to their
            // origins.
            return MoveAnim(GUIAnimationComponent.ListComponents(obj),
                itemDuration, offset, Vector3.zero);
        }

        /// <summary>
        /// Eases each element from its own current displacement back to its origin. An element
        /// sitting at origin plus (30,0) moves along that offset down to zero, while the others
        /// follow their own starting offsets.
        /// </summary>
        private IEnumerator MoveResetAnim(GUIAnimationComponent[] components, float duration)
        {
            // The start offsets are captured when the coroutine is first advanced, not when it is
            // created.
            var froms = components.Select(x => x.transform.localPosition - x.OriginPosition).ToArray();

            if (duration <= 0)
            {
                foreach (var component in components)
                {
                    component.transform.localPosition = component.OriginPosition;
                }
                yield break;
            }

            float time = timer.Time;
            // The time is recorded before this wait, so the first visible step already has some
            // progress.
            yield return null;

            while (timer.Time < time + duration)
            {
                for (int i = 0; i < components.Length; ++i)
                {
                    var co = Vector3.Lerp(froms[i], Vector3.zero,
                        Mathf.SmoothStep(0, 1, (timer.Time - time) / duration));
                    components[i].transform.localPosition = components[i].OriginPosition + co;
                }
                yield return null;
            }

            foreach (var component in components)
            {
                component.transform.localPosition = component.OriginPosition;
            }
        }

        private IEnumerator MoveAnim(IEnumerable<GUIAnimationComponent> components, float duration, Vector3 from, Vector3 to)
        {
            var animationComponents = components as GUIAnimationComponent[] ?? components.ToArray();

            if (duration <= 0)
            {
                for (int i = 0; i < animationComponents.Length; ++i)
                {
                    animationComponents[i].transform.localPosition = animationComponents[i].OriginPosition + to;
                }
                yield break;
            }

            for (int i = 0; i < animationComponents.Length; ++i)
            {
                // The elements are placed at the start offset before the frame wait, so they are
                // not shown at their previous spot.
                animationComponents[i].transform.localPosition = animationComponents[i].OriginPosition + @from;
            }

            float time = timer.Time;
            yield return null;

            while (timer.Time < time + duration)
            {
                // One eased offset is shared by all elements, so they move in lockstep.
                var co = Vector3.Lerp(from, to, Mathf.SmoothStep(0, 1, (timer.Time - time) / duration));
                for (int i = 0; i < animationComponents.Length; ++i)
                {
                    animationComponents[i].transform.localPosition = animationComponents[i].OriginPosition + co;
                }
                yield return null;
            }

            for (int i = 0; i < animationComponents.Length; ++i)
            {
                animationComponents[i].transform.localPosition = animationComponents[i].OriginPosition + to;
            }
        }

        /// <summary>
        /// The base origins are captured once, and each frame both localPosition and OriginPosition
        /// are set to base plus eased offset, so offsets do not compound. With origin (100,0) and
        /// to (20,0), at half time SmoothStep gives 0.5 and the element is at (110,0); it ends at
        /// (120,0).
        /// </summary>
        private IEnumerator MoveOriginAnim(IEnumerable<GUIAnimationComponent> icomponents, float duration, Vector3 from, Vector3 to)
        {
            GUIAnimationComponent[] components = icomponents as GUIAnimationComponent[] ?? icomponents.ToArray();

            var origins = components.Select(x => x.OriginPosition).ToArray();

            if (duration <= 0)
            {
                for (int i = 0; i < components.Length; ++i)
                {
                    components[i].transform.localPosition = origins[i] + to;
                    // OriginPosition is updated along with the position, so code reading it
                    // mid-animation sees the moving value.
                    components[i].OriginPosition = origins[i] + to;
                }
                yield break;
            }

            for (int i = 0; i < components.Length; ++i)
            {
                components[i].transform.localPosition = origins[i] + from;
                components[i].OriginPosition = origins[i] + from;
            }

            float time = timer.Time;
            yield return null;

            while (timer.Time < time + duration)
            {
                var co = Vector3.Lerp(from, to, Mathf.SmoothStep(0, 1, (timer.Time - time) / duration));
                for (int i = 0; i < components.Length; ++i)
                {
                    components[i].transform.localPosition = origins[i] + co;
                    components[i].OriginPosition = origins[i] + co;
                }
                yield return null;
            }

            for (int i = 0; i < components.Length; ++i)
            {
                components[i].transform.localPosition = origins[i] + to;
                components[i].OriginPosition = origins[i] + to;
            }
        }

        /// <summary>
        /// 动画：摇晃（纵向上下抖动3次）。
        /// </summary>
        public IEnumerator Shake(GameObject root)
        {
            UITweener[] tweeners = GUIAnimationComponent.ListComponents(root).Select(c =>
            {
                // Each tween moves from the element's current position to 15 units below its
                // origin in 0.03 s, ping-ponging linearly; the 0.15 s wait spans five such 0.03 s
                // durations.
                UITweener tween = TweenPosition.Begin(c.gameObject, 0.03f, c.OriginPosition + Vector3.down * 15);
                tween.method = UITweener.Method.Linear;
                tween.style = UITweener.Style.PingPong;
                return tween;
            }).ToArray();

            // The finally block runs whether the enumerator completes or is disposed early. It
            // destroys the tweens and restores position, rotation and scale from the recorded
            // origins.
            try
            {
                yield return timer.WaitForSeconds(0.15f);
            }
            finally
            {
                foreach (var tweener in tweeners)
                {
                    UnityEngine.Object.Destroy(tweener);
                }
                GUIAnimationComponent.Reset(root);
            }
        }

        /// <summary>
        /// Supplies the time base for all easing and for Shake's wait.
        /// </summary>
        private readonly AnimationController.IAnimationTimer timer;
    }
}
