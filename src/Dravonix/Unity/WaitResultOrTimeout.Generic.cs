/*
 * Coroutine wait that ends once the typed result is finished or the timeout has passed, counted
 * from construction time or a given start. For example, timeout 5 from time 10 stops at 15.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class WaitResultOrTimeout<T> : WaitResult<T>
    {
        private readonly float timeout;
        private readonly float timeNow;

        public WaitResultOrTimeout(float timeout, float timeNow = -1)
        {
            this.timeout = timeout;
            // A negative timeNow, the default, means the current Time.time is taken as the start.
            this.timeNow = timeNow < 0 ? UnityEngine.Time.time : timeNow;
        }

        public override IEnumerator Wait()
        {
            while (!IsFinished && UnityEngine.Time.time < timeNow + timeout)
            {
                yield return null;
            }
        }
    }
}
