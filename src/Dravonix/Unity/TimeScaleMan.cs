/*
 * Combines named time-scale controllers into Unity's global Time.timeScale as their product, so
 * each user can slow or pause time without overwriting the others. GetController creates a
 * controller at scale 1 on first use. Setting a controller's TimeScale to a new value, or removing
 * a controller, recomputes the product at once. Scale is a coroutine that moves one controller's
 * scale toward a target over a duration in real seconds.
 */
using Dravonix;
using System.Collections.Generic;
using UnityEngine;
using Dravonix.UI;
using System.Collections;
using System.Linq;

namespace Dravonix.Unity
{
    public class TimeScaleMan : Bean<TimeScaleMan>
    {
        public TimeScaleMan()
        {
        }

        private void RefreshTimeScale()
        {
            // Product seeded with 1: controllers at 0.5 and 2 give 1, any controller at 0 pauses,
            // and no controllers give 1.
            Time.timeScale = controllers.Values.Aggregate(1f, (current, controller) => current * controller.TimeScale);
        }

        public Controller GetController(string name)
        {
            if (controllers.ContainsKey(name))
            {
                return controllers[name];
            }
            else
            {
                // A new controller starts at 1, so adding it leaves the product unchanged and
                // needs no refresh.
                return controllers[name] = new Controller();
            }
        }

        public void RemoveController(string name)
        {
            controllers.Remove(name);
            RefreshTimeScale();
        }

        public IEnumerator Scale(string controllerName, float toScale, float realDuration)
        {
            Controller ct = GetController(controllerName);
            float from = ct.TimeScale;
            float t = Time.time;
            float s = realDuration;
            // A realDuration of 0 or less skips the loop, leaving the scale unchanged.
            while (s > 0f)
            {
                // The Time.time step is scaled time, so dividing by timeScale gives real seconds:
                // at 0.5, a 0.01 step is 0.02 real seconds.
                var d = Time.time - t;
                t = Time.time;
                s = s - d / Time.timeScale;
                // Progress runs from 0 toward 1; on the last frame s can pass zero and push it
                // above 1, which Mathf.Lerp clamps, so the final value is exactly toScale.
                ct.TimeScale = Mathf.Lerp(from, toScale, (realDuration - s) / realDuration);
                yield return null;
            }
        }
        private readonly Dictionary<string, Controller> controllers = new Dictionary<string, Controller>(stringEqualityComparer.Instance);
        public class Controller
        {
            public Controller()
            {
            }
            public float TimeScale
            {
                get
                {
                    return timeScale;
                }
                set
                {
                    // Only a real change triggers a refresh of the global scale.
                    if (timeScale != value)
                    {
                        timeScale = value;
                        Bean<TimeScaleMan>.Instance.RefreshTimeScale();
                    }
                }
            }
            private float timeScale = 1f;
        }
    }
}
