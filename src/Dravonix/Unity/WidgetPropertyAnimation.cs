/*
 * Coroutines that animate UI widgets against an injected timer: counting a label's number,
 * swapping text with a grow-and-shrink pop, moving a slider, and darkening a sprite. Each reads
 * timer.Time at the start, eases with SmoothStep every frame while elapsed time is below the
 * duration, and yields null between frames. After the loop, each writes the exact end value. A
 * zero duration skips the loop and jumps straight to that value.
 */
using UnityEngine;
using System.Collections;

namespace Dravonix.Unity
{
    public class WidgetPropertyAnimation
    {
        readonly AnimationController.IAnimationTimer timer;

        public WidgetPropertyAnimation(AnimationController.IAnimationTimer timer)
        {
            this.timer = timer;
        }

        /// <summary>
        /// Frames show the eased value cut to int; for example, 0 to 100 over 1 second shows 50 at
        /// 0.5 seconds. The last write formats the long 'to' itself.
        /// </summary>
        public IEnumerator NumberGrow(UILabel label, long from, long to, string formatString = "{0}", float duration = 1)
        {
            if (label == null) yield break;

            float time = timer.Time;

            while (timer.Time - time < duration)
            {
                label.text = string.Format(formatString, (int)Mathf.SmoothStep(from, to, (timer.Time - time) / duration));
                yield return null;
            }

            label.text = string.Format(formatString, to);
        }

        /// <summary>
        /// Splits durationTotal into two halves: the label grows to scale times its size, the text
        /// swaps, then it shrinks back. The pivot is centered meanwhile so the label scales around
        /// its middle.
        /// </summary>
        public IEnumerator JumpSwitch(UILabel label, string to, float scale = 2, float durationTotal = 0.3f)
        {
            if (label == null) yield break;

            float duration = durationTotal / 2;
            float time = timer.Time;
            Vector3 scaleFrom = label.transform.localScale;
            Vector3 scaleTo = scaleFrom * scale;
            UIWidget.Pivot oldPivot = label.pivot;
            label.pivot = UIWidget.Pivot.Center;

            try
            {
                while (timer.Time - time < duration)
                {
                    label.transform.localScale = Vector3.Lerp(scaleFrom, scaleTo, Mathf.SmoothStep(0f, 1f, (timer.Time - time) / duration));

                    yield return null;
                }

                // The text swaps at the peak of the grow half, when the label is largest.
                label.text = to;
                // Restarting the clock gives the shrink half its full duration, however far the
                // last grow frame overshot.
                time = timer.Time;

                while (timer.Time - time < duration)
                {
                    label.transform.localScale = Vector3.Lerp(scaleTo, scaleFrom, Mathf.SmoothStep(0f, 1f, (timer.Time - time) / duration));

                    yield return null;
                }

                label.text = to;
            }
            finally
            {
                // A finally block runs on completion, on an exception, or when the enumerator is
                // disposed early, so the scale and pivot always return to their starting values.
                label.transform.localScale = scaleFrom;
                label.pivot = oldPivot;
            }
        }

        /// <summary>
        /// Eases sliderValue from 'from' to 'to', then sets 'to' exactly so the bar ends on the
        /// target.
        /// </summary>
        public IEnumerator Progress(UISlider progress, float from, float to, float duration = 1)
        {
            float time = timer.Time;

            while (timer.Time - time < duration)
            {
                progress.sliderValue = Mathf.SmoothStep(from, to, (timer.Time - time) / duration);
                yield return null;
            }

            progress.sliderValue = to;
        }

        /// <summary>
        /// Sets r, g and b together to the eased value, giving a gray where 1 is white and 0 is
        /// black. Alpha stays at 1 from Color.white.
        /// </summary>
        public IEnumerator ColorDarken(UISprite sprite, float from, float to, float duration = 0.3f)
        {
            float time = timer.Time;
            Color colorT = Color.white;

            while (timer.Time - time < duration)
            {
                float colorValueT = Mathf.SmoothStep(from, to, (timer.Time - time) / duration);
                colorT.r = colorT.g = colorT.b = colorValueT;
                sprite.SetColorEx(colorT);

                yield return null;
            }

            colorT.r = colorT.g = colorT.b = to;
            sprite.SetColorEx(colorT);
        }
   }
}
