/*
 * Builds coroutines that slide every animatable GUI element of an object 640 units sideways, to or
 * from its recorded OriginPosition, one element after another by vertical position. Each public
 * fly method sorts the elements and passes them to FlyAnim. FlyAnim moves all of them to the start
 * offset, then starts each element's Fly coroutine in turn and yields the last one, so the
 * returned enumerator ends when the last-started element lands. The list variants wrap a fly
 * coroutine in ListFlyAnim, which starts it and keeps a scroll list's clip region following the
 * moving object. All timing comes from the injected timer.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity
{
    public class FlyAnimation
    {
        public FlyAnimation(AnimationController.IAnimationTimer timer)
        {
            this.timer = timer;
        }

        /// <summary>
        /// 从右边飞入。
        /// </summary>
        ///
        public IEnumerator FlyInFromRight(GameObject obj, float itemDelay = 0.05f, float itemDuration = 0.1f)
        {
            // Fly-ins sort by descending world y, so the highest element starts first; each moves
            // from origin plus 640 on x back to its origin.
            return FlyAnim(GUIAnimationComponent.ListComponents(obj)
                .OrderByDescending(x => x.transform.position.y),
                itemDelay, itemDuration, new Vector3(640, 0), Vector3.zero);
        }

        /// <summary>
        /// 从左边飞入。
        /// </summary>
        ///
        public IEnumerator FlyInFromLeft(GameObject obj, float itemDelay = 0.05f, float itemDuration = 0.1f)
        {
            return FlyAnim(GUIAnimationComponent.ListComponents(obj)
                .OrderByDescending(x => x.transform.position.y),
                itemDelay, itemDuration, new Vector3(-640, 0), Vector3.zero);
        }

        /// <summary>
        /// 飞向右边。
        /// </summary>
        ///
        public IEnumerator FlyOutToRight(GameObject obj, float itemDelay = 0.05f, float itemDuration = 0.1f)
        {
            // Fly-outs sort by ascending world y, so the lowest element leaves first and the
            // highest leaves last.
            return FlyAnim(GUIAnimationComponent.ListComponents(obj)
                .OrderBy(x => x.transform.position.y),
                itemDelay, itemDuration, Vector3.zero, new Vector3(640, 0));
        }

        /// <summary>
        /// 飞向左边。
        /// </summary>
        ///
        public IEnumerator FlyOutToLeft(GameObject obj, float itemDelay = 0.05f, float itemDuration = 0.1f)
        {
            return FlyAnim(GUIAnimationComponent.ListComponents(obj)
                .OrderBy(x => x.transform.position.y),
                itemDelay, itemDuration, Vector3.zero, new Vector3(-640, 0));
        }

        /// <summary>
        /// 列表从右边飞入。
        /// </summary>
        ///
        public IEnumerator ListFlyInFromRight(GameObject obj, float itemDelay = 0.05f, float itemDuration = 0.1f)
        {
            // The fly coroutine is created here but only started inside ListFlyAnim, so if no
            // UIList or one of its required components is found, the elements do not move at all.
            yield return ListFlyAnim(FlyInFromRight(obj, itemDelay, itemDuration), obj, itemDuration);
        }

        /// <summary>
        /// 列表从左边飞入。
        /// </summary>
        ///
        public IEnumerator ListFlyInFromLeft(GameObject obj, float itemDelay = 0.05f, float itemDuration = 0.1f)
        {
            yield return ListFlyAnim(FlyInFromLeft(obj, itemDelay, itemDuration), obj, itemDuration);
        }

        /// <summary>
        /// 列表飞向右边。
        /// </summary>
        ///
        public IEnumerator ListFlyOutToRight(GameObject obj, float itemDelay = 0.05f, float itemDuration = 0.1f)
        {
            yield return ListFlyAnim(FlyOutToRight(obj, itemDelay, itemDuration), obj, itemDuration);
        }

        /// <summary>
        /// 列表飞向左边。
        /// </summary>
        ///
        public IEnumerator ListFlyOutToLeft(GameObject obj, float itemDelay = 0.05f, float itemDuration = 0.1f)
        {
            yield return ListFlyAnim(FlyOutToLeft(obj, itemDelay, itemDuration), obj, itemDuration);
        }

        /// <summary>
        /// Runs the given fly animation and, while it plays, keeps the list panel's clip x
        /// following the object's horizontal displacement with scrolling disabled. The tracking
        /// lasts only duration, which is one item's duration, counted from the moment the fly
        /// starts.
        /// </summary>
        private IEnumerator ListFlyAnim(IEnumerator anim, GameObject obj, float duration)
        {
            var list = obj.GetComponentInChildrenEx<UIList>();
            if (list == null)
            {
                yield break;
            }
            var panel = list.GetComponent<UIPanel>();
            var layout = list.GetComponent<UIListLayout>();
            var component = obj.GetComponent<GUIAnimationComponent>();
            if (panel == null || layout == null || component == null)
            {
                yield break;
            }
            // The fly runs as its own coroutine; this coroutine only adjusts the panel and the
            // list.
            Co.Start(anim);

            // The start time is read before the one-frame wait, so the wait counts toward
            // duration.
            var time = timer.Time;
            yield return null;  // 空一帧等待跑完第一帧逻辑。

            // 动画播放期间取消列表滚动。
            list.enabled = layout.enabled = false;
            var clip = panel.clipRange;
            var trans = obj.transform;
            // The clip x becomes originx minus the current local x, and the clip's y, z and w are
            // kept. For example, with origin x 100 and the object at 420, the clip x is -320.
            var originx = component.OriginPosition.x;
            // The scroll value is saved before the list and layout are disabled and is written
            // back after they are re-enabled.
            var scrollValue = list.Scroll;
            list.scroll.SetActiveEx(false);
            while (timer.Time < time + duration)
            {
                panel.clipRange = new Vector4(originx - trans.localPosition.x, clip.y, clip.z, clip.w);
                yield return null;
            }
            // This runs only if the loop finishes; if the coroutine is stopped early, the list and
            // layout stay disabled.
            list.enabled = layout.enabled = true;
            list.Scroll = scrollValue;
        }

        /// <summary>
        /// In the first pass, startY is the first element's world y and stopY the last one's. The
        /// waits between starts then split itemDelay in proportion to the vertical gaps. For
        /// elements at y 100, 50 and 0 in descending order, the denominator is -100, and the first
        /// wait is (50-100)*0.05/(-100) = 0.025 s. The whole spread adds up to itemDelay.
        /// </summary>
        private IEnumerator FlyAnim(System.Collections.Generic.IEnumerable<GUIAnimationComponent> components, float itemDelay, float itemDuration, Vector3 from, Vector3 to)
        {
            float startY = float.NaN, stopY = float.NaN;
            // The sequence is materialized so that both passes see the same elements in the same
            // order and the lazy ListComponents query is evaluated once.
            var comp = components as GUIAnimationComponent[] ?? components.ToArray();
            foreach (var target in comp)
            {
                if (float.IsNaN(startY))
                {
                    startY = target.transform.position.y;
                }
                stopY = target.transform.position.y;
                // Every element is placed at its start offset before any waiting, so an element
                // waiting for its turn is not shown at its origin.
                target.transform.localPosition = target.OriginPosition + from;
            }
            GUIAnimationComponent i = null;
            foreach (var target in comp)
            {
                if (i != null)
                {
                    Co.Start(Fly(i, from, to, itemDuration));
                    // If all elements share one y, this is 0/0, which gives NaN; NaN > 0 is false,
                    // so no wait happens. A negative gap from an unsorted input is skipped the
                    // same way.
                    var delay = (target.transform.position.y - i.transform.position.y) * itemDelay / (stopY - startY);
                    if (delay > 0)
                    {
                        yield return timer.WaitForSeconds(delay);
                    }
                }
                i = target;
            }
            if (i != null)
            {
                // The last element is yielded rather than started, so the caller's coroutine waits
                // for it to finish.
                yield return Fly(i, from, to, itemDuration);
            }
        }

        /// <summary>
        /// Eases one element from origin plus from to origin plus to with SmoothStep over duration.
        /// A duration of zero or less skips the loop and snaps straight to the end.
        /// </summary>
        private IEnumerator Fly(GUIAnimationComponent target, Vector3 from, Vector3 to, float duration)
        {
            float time = timer.Time;
            while (timer.Time < time + duration)
            {
                var co = Vector3.Lerp(from, to, Mathf.SmoothStep(0, 1, (timer.Time - time) / duration));
                target.transform.localPosition = target.OriginPosition + co;
                yield return null;
            }
            // The last frame's progress is below 1, so the element is snapped to the exact end
            // offset.
            target.transform.localPosition = target.OriginPosition + to;
        }

        /// <summary>
        /// Supplies Time and WaitForSeconds for every delay and easing in this class.
        /// </summary>
        private readonly AnimationController.IAnimationTimer timer;
    }
}
