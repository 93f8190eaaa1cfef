/*
 * Returns an Animation clip's length in seconds by state name; a missing state logs a warning and
 * yields 0.
 */
using UnityEngine;
using Dravonix;

namespace Dravonix.Unity
{
    public class AnimationUtil
    {
        public AnimationUtil()
        {
        }

        public static float GetAnimationTime(Animation anim, string name)
        {
            AnimationState state = anim[name];
            if (state != null)
            {
                return state.length;
            }
            else
            {
                LogMan.Warning("{0} do not contain animation named {1}", anim.name, name);
                return 0;
            }
        }
    }
}
