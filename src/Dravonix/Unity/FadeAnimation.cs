/*
 * Animates the alpha of every alpha proxy found on GUIAnimationComponent objects under the given
 * roots, as routines meant to be yielded by a coroutine. Single-object overloads wrap their object
 * in a one-element array and lead to one of two interpolators. FadeToAnim starts from each proxy's
 * current alpha, while FadeAnim first forces a shared start alpha. Both interpolate linearly
 * against the injected timer, so the same code runs on scaled or real time, and both finish by
 * setting the exact target. CrossFade builds on FadeOut and FadeIn to cycle visibility through a
 * list of objects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity
{
    /// <summary>
    /// 淡入淡出动画
    /// </summary>
    public class FadeAnimation
    {
        private readonly AnimationController.IAnimationTimer timer;

        public FadeAnimation(AnimationController.IAnimationTimer timer)
        {
            this.timer = timer;
        }

        public void Reset(GameObject root, bool visible)
        {
            float alpha = visible ? 1 : 0;
            // Sets alpha at once, with no timing; CrossFade uses it to show the first object and
            // hide the others.
            foreach (var comp in GUIAnimationComponent.ListComponents(root).SelectMany(c => c.AlphaProxies).ToArray())
            {
                comp.Alpha = alpha;
            }
        }

        public IEnumerator Fade(GameObject obj, float fromAlpha, float toAlpha, float itemDuration = AnimationConst.DURAION_SHORT)
        {
            yield return FadeAnim(GUIAnimationComponent.ListComponents(obj), fromAlpha, toAlpha, itemDuration);
        }

        /// <summary>
        /// Not an iterator: it picks FadeIn or FadeOut at call time and returns that routine
        /// unchanged.
        /// </summary>
        public IEnumerator Fade(GameObject obj, bool visible, float itemDuration = AnimationConst.DURAION_SHORT)
        {
            if (visible)
            {
                return FadeIn(obj, itemDuration);
            }
            else
            {
                return FadeOut(obj, itemDuration);
            }
        }

        public IEnumerator FadeOut(IEnumerable<GameObject> roots, float itemDuration = AnimationConst.DURAION_SHORT, bool disableAfterFade = false)
        {
            yield return FadeToAnim(GUIAnimationComponent.ListComponents(roots), 0f, itemDuration);
            if (disableAfterFade)
            {
                foreach (var root in roots)
                {
                    root.SetActive(false);
                }
            }
        }

        public IEnumerator FadeOut(GameObject root, float itemDuration = AnimationConst.DURAION_SHORT, bool disableAfterFade = false)
        {
            return FadeOut(new GameObject[] { root }, itemDuration, disableAfterFade);
        }

        /// <summary>
        /// Unlike FadeOut, this is not an iterator method, so enableBeforeFade activates the roots
        /// at call time, before the returned routine runs. FadeOut's disable happens only once its
        /// fade has been enumerated to the end.
        /// </summary>
        public IEnumerator FadeIn(IEnumerable<GameObject> roots, float itemDuration = AnimationConst.DURAION_SHORT, bool enableBeforeFade = false, float toAlpha = 1f)
        {
            if (enableBeforeFade)
            {
                foreach (var root in roots)
                {
                    root.SetActive(true);
                }
            }

            return FadeToAnim(GUIAnimationComponent.ListComponents(roots), toAlpha, itemDuration);
        }

        public IEnumerator FadeIn(GameObject root, float itemDuration = AnimationConst.DURAION_SHORT, bool enableBeforeFade = false, float toAlpha = 1f)
        {
            return FadeIn(new GameObject[] { root }, itemDuration, enableBeforeFade, toAlpha);
        }

        public IEnumerator FadeTo(IEnumerable<GameObject> roots, float toAlpha, float itemDuration = AnimationConst.DURAION_SHORT)
        {
            return FadeToAnim(GUIAnimationComponent.ListComponents(roots), toAlpha, itemDuration);
        }

        public IEnumerator FadeTo(GameObject root, float toAlpha, float itemDuration = AnimationConst.DURAION_SHORT)
        {
            return FadeTo(new GameObject[] { root }, toAlpha, itemDuration);
        }

        private IEnumerator FadeToAnim(IEnumerable<GUIAnimationComponent> components, float alphaTo, float duration)
        {
            var proxies = components.SelectMany(x => x.AlphaProxies).ToArray();
            // Start alphas are captured once, so every frame interpolates from the same origin.
            // For example, fading from 0.2 to 1 over 0.1 s gives 0.2 + 0.8 * 0.05 / 0.1 = 0.6 at
            // 0.05 s.
            var alphaFroms = proxies.Select(x => x.Alpha).ToArray();

            // A zero or negative duration sets the target at once, which also avoids dividing by
            // the duration.
            if (duration <= 0f)
            {
                foreach (var widget in proxies)
                {
                    widget.Alpha = alphaTo;
                }

                yield break;
            }

            var t = timer.Time;
            while (timer.Time < t + duration)
            {
                for (var i = 0; i < proxies.Length; ++i)
                {
                    var widget = proxies[i];
                    var alphaFrom = alphaFroms[i];

                    var alpha = alphaFrom + (alphaTo - alphaFrom) * (timer.Time - t) / duration;
                    widget.Alpha = alpha;
                }

                yield return null;
            }

            // The loop exits on the first frame at or past the end time without writing that
            // frame, so the exact target is set here.
            foreach (var widget in proxies)
            {
                widget.Alpha = alphaTo;
            }
        }

        private IEnumerator FadeAnim(IEnumerable<GUIAnimationComponent> components, float alphaFrom, float alphaTo, float duration)
        {
            var widgets = components.SelectMany(c => c.AlphaProxies).ToArray();
            if (duration <= 0)
            {
                foreach (var w in widgets)
                {
                    w.Alpha = alphaTo;
                }

                yield break;
            }

            float now = timer.Time;
            foreach (var w in widgets)
            {
                w.Alpha = alphaFrom;
            }

            // One frame passes at alphaFrom before interpolating, but elapsed time counts from
            // before that frame, so the first interpolated value is already past alphaFrom.
            yield return null;

            while (timer.Time < now + duration)
            {
                foreach (var w in widgets)
                {
                    float t = alphaFrom + (alphaTo - alphaFrom) * (timer.Time - now) / duration;
                    w.Alpha = t;
                }
                yield return null;
            }

            foreach (var w in widgets)
            {
                w.Alpha = alphaTo;
            }
        }

        public IEnumerator CrossFade(IEnumerable<UnityEngine.GameObject> components, float fadeTime = AnimationConst.DURAION_MODERATE, float keepTime = AnimationConst.DURAION_LONG, int loops = -1)
        {
            if (components == null)
            {
                yield break;
            }

            var cs = components.ToArray();
            if (cs.Length < 2)
            {
                yield break;
            }

            int current = 0;
            Reset(cs[0], true);
            for (int i = 1; i < cs.Length; i++)
            {
                Reset(cs[i], false);
            }

            // With the default loops of -1, the counter only moves further below zero, so the
            // cycle runs until the coroutine is stopped; a positive count performs that many
            // switches. The index wraps, so with three objects, current 2 gives (2+1)%3 = 0.
            // fadeTime is split evenly between the fade-out and the fade-in.
            while (loops != 0)
            {
                yield return new WaitForSeconds(keepTime);
                int fadeout = current;
                int fadein = (current + 1) % cs.Length;

                yield return FadeOut(cs[fadeout], fadeTime / 2f);
                yield return FadeIn(cs[fadein], fadeTime / 2f);

                --loops;
                current = fadein;
            }
        }
    }
}
