/*
 * Shared UI animation durations in seconds; FadeAnimation uses DURAION_SHORT as its default
 * per-item time, and DURAION_MODERATE and DURAION_LONG when cross-fading.
 */
namespace Dravonix.Unity
{
    /// <summary>
    /// 动画常量
    /// </summary>
    public static class AnimationConst
    {
        public const float DURAION_SHORT = 0.1f;  //短动画
        public const float DURAION_MODERATE = 0.3f;  //中等动画
        public const float DURAION_LONG = 1.0f;  //长动画
        public const float DURAION_EXTRA_LONG = 2.5f; //超长动画
        public const float MLUTI_ANIM_DELAY = 0.05f; //多个动画之间的间隔
        public static readonly float MAP_ICON_MLUTI_ANIM_DELAY;
        public static readonly float MAP_ICON_DURATION = 0.2f;
    }
}
