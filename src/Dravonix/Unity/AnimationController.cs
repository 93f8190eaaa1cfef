/*
 * Gives global access to one shared set of fade, fly, move, transform and widget-property
 * animation helpers. Each kind exists twice: one copy is driven by a timer that follows Unity's
 * scaled game time, and one by a timer that reads real time, so UI can keep animating while the
 * game is paused or slowed. Every static property resolves through the singleton instance, whose
 * field initializers build all ten helpers when it is first created. After that, the helpers read
 * time and wait only through the IAnimationTimer they were given.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    /// <summary>
    /// 动画管理器
    /// </summary>
    public class AnimationController: Singleton<AnimationController>
    {
        /// <summary>
        /// 动画计时接口
        /// </summary>
        public interface IAnimationTimer
        {
            /// <summary>
            /// Current time in seconds on this timer's clock; animations subtract a start value
            /// from it to measure elapsed time, and WaitForSeconds returns a routine to yield that
            /// ends after sec seconds on the same clock.
            /// </summary>
            float Time { get; }
            IEnumerator WaitForSeconds(float sec);
        }

        /// <summary>
        /// Scaled clock: Time.time stops advancing when Time.timeScale is 0, and Unity's
        /// WaitForSeconds also stretches with the time scale.
        /// </summary>
        private class NormalTimer: Singleton<NormalTimer>, IAnimationTimer
        {
            public float Time
            {
                get { return UnityEngine.Time.time; }
            }

            public IEnumerator WaitForSeconds(float sec)
            {
                yield return new WaitForSeconds(sec);
            }
        }

        /// <summary>
        /// Unscaled clock: realtimeSinceStartup keeps running whatever Time.timeScale is, so
        /// animations on it still finish while the game is paused.
        /// </summary>
        private class IgnoreTimeScaleTimer: Singleton<IgnoreTimeScaleTimer>, IAnimationTimer
        {
            public float Time
            {
                get { return UnityEngine.Time.realtimeSinceStartup; }
            }

            public IEnumerator WaitForSeconds(float sec)
            {
                // Returns Co's routine directly rather than yielding it from a wrapper.
                return Co.WaitForSecondsIgnoreTimeScale(sec);
            }
        }

        /// <summary>
        /// Both timers are singletons shared by every helper. FadeAnimation keeps nothing but its
        /// timer, so one shared instance can run several fades at once.
        /// </summary>
        private readonly FadeAnimation         fade                   = new FadeAnimation(NormalTimer.Instance);
        private readonly FadeAnimation         fadeIgnoreTimeScale    = new FadeAnimation(IgnoreTimeScaleTimer.Instance);
        private readonly FlyAnimation          fly                    = new FlyAnimation(NormalTimer.Instance);
        private readonly FlyAnimation          flyIgnoreTimeScale     = new FlyAnimation(IgnoreTimeScaleTimer.Instance);
        private readonly MoveAnimation         move                   = new MoveAnimation(NormalTimer.Instance);
        private readonly MoveAnimation         moveIgnoreTimeScale    = new MoveAnimation(IgnoreTimeScaleTimer.Instance);
        private readonly TransformAnimation    transform              = new TransformAnimation(NormalTimer.Instance);
        private readonly TransformAnimation    transformIgnoreTimeScale = new TransformAnimation(IgnoreTimeScaleTimer.Instance);
        private readonly WidgetPropertyAnimation   widgetProperty     = new WidgetPropertyAnimation(NormalTimer.Instance);
        private readonly WidgetPropertyAnimation   widgetPropertyIgnoreTimeScale = new WidgetPropertyAnimation(IgnoreTimeScaleTimer.Instance);

        /// <summary>
        /// 淡入淡出动画
        /// </summary>
        public static FadeAnimation Fade
        {
            // Resolves the singleton on every access, so static callers need not hold a reference.
            get
            {
                return Singleton<AnimationController>.Instance.fade;
            }
        }

        /// <summary>
        /// 淡入淡出动画(ignore time scale)
        /// </summary>
        public static FadeAnimation FadeIgnoreTimeScale
        {
            get
            {
                return Singleton<AnimationController>.Instance.fadeIgnoreTimeScale;
            }
        }

        /// <summary>
        /// 飞行动画
        /// </summary>
        public static FlyAnimation Fly
        {
            get
            {
                return Singleton<AnimationController>.Instance.fly;
            }
        }

        /// <summary>
        /// 飞行动画（ignore time scale）
        /// </summary>
        public static FlyAnimation FlyIgnoreTimeScale
        {
            get
            {
                return Singleton<AnimationController>.Instance.flyIgnoreTimeScale;
            }
        }

        /// <summary>
        /// 移动动画
        /// </summary>
        public static MoveAnimation Move
        {
            get
            {
                return Singleton<AnimationController>.Instance.move;
            }
        }

        /// <summary>
        /// 移动动画（ignore time scale）
        /// </summary>
        public static MoveAnimation MoveIgnoreTimeScale
        {
            get
            {
                return Singleton<AnimationController>.Instance.moveIgnoreTimeScale;
            }
        }

        /// <summary>
        /// 变换动画
        /// </summary>
        public static TransformAnimation Transform
        {
            get
            {
                return Singleton<AnimationController>.Instance.transform;
            }
        }

        /// <summary>
        /// 变换动画（ignore time scale）
        /// </summary>
        public static TransformAnimation TransformIgnoreTimeScale
        {
            get
            {
                return Singleton<AnimationController>.Instance.transformIgnoreTimeScale;
            }
        }

        /// <summary>
        /// 属性动画
        /// </summary>
        public static WidgetPropertyAnimation WidgetProperty
        {
            get
            {
                return Singleton<AnimationController>.Instance.widgetProperty;
            }
        }

        /// <summary>
        /// 属性动画(ignore time scale)
        /// </summary>
        public static WidgetPropertyAnimation WidgetPropertyIgnoreTimeScale
        {
            get
            {
                return Singleton<AnimationController>.Instance.widgetPropertyIgnoreTimeScale;
            }
        }
    }
}
