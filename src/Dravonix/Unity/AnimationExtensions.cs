/*
 * Thin extension wrappers: each forwards its arguments unchanged to AnimationController or
 * AnimationUtil, so the animations read as methods of the GameObject, label, sprite or Animation.
 * The IEnumerator forms hand back a routine for the caller to run, for example by yielding it
 * inside a task given to AppCoroutineHost.Run.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    /// <summary>
    /// Extension forms of the AnimationController animations (normal time scale) that screens call
    /// on the object itself.
    /// </summary>
    public static class AnimationExtensions
    {
        /// <summary>
        /// Optional parameter defaults are compiled into each call site, so a change to
        /// AnimationConst.DURAION_SHORT reaches callers only when they are rebuilt.
        /// </summary>
        public static IEnumerator FadeIn(this GameObject root, float itemDuration = AnimationConst.DURAION_SHORT, bool enableBeforeFade = false, float toAlpha = 1f)
        {
            return AnimationController.Fade.FadeIn(root, itemDuration, enableBeforeFade, toAlpha);
        }

        public static IEnumerator FadeOut(this GameObject root, float itemDuration = AnimationConst.DURAION_SHORT, bool disableAfterFade = false)
        {
            return AnimationController.Fade.FadeOut(root, itemDuration, disableAfterFade);
        }

        /// <summary>
        /// Sets the alpha at once, with no animation.
        /// </summary>
        public static void Reset(this GameObject root, bool visible)
        {
            AnimationController.Fade.Reset(root, visible);
        }

        public static IEnumerator Bounce(this GameObject root, float up, float duration = 1)
        {
            return AnimationController.Transform.Bounce(root, up, duration);
        }

        public static IEnumerator NumberGrow(this UILabel label, long from, long to, string formatString = "{0}", float duration = 1)
        {
            return AnimationController.WidgetProperty.NumberGrow(label, from, to, formatString, duration);
        }

        public static IEnumerator ColorDarken(this UISprite sprite, float from, float to, float duration = 0.3f)
        {
            return AnimationController.WidgetProperty.ColorDarken(sprite, from, to, duration);
        }

        /// <summary>
        /// Not a routine: the time is returned at once.
        /// </summary>
        public static float GetAnimationTime(this Animation anim, string name)
        {
            return AnimationUtil.GetAnimationTime(anim, name);
        }
    }
}
