/*
 * Turns elapsed tween time into a progress fraction from 0 to 1 over a fixed duration, passes it
 * to the subclass's SimpleProgress each frame, and reports completion once progress reaches 1.
 */
using UnityEngine;

namespace Dravonix.Unity
{
	public abstract class FixedDurationTweenerBase : Tweener
	{
		float duration;
		
		protected FixedDurationTweenerBase ()
		{
		}

		protected void Init(float duration)
		{
			// A negative, NaN or infinite duration becomes 0, which makes the tween jump to its
			// end on the first frame.
			if (duration < 0 || float.IsNaN(duration) || float.IsInfinity(duration)) {
				duration = 0;
			}
			this.duration = duration;
		}

		protected override bool Sample()
		{
			float t = GetProgress();
			SimpleProgress(mTrans, t);
			return t >= 1;
		}

		float GetProgress() {
			if (time < 0) {
				return 0;
			}
			if (time >= this.duration || this.duration == 0) {
				return 1;
			}
			// For example, 0.3 s into a 1.2 s tween gives t = 0.25.
			return time / this.duration;
		}
		protected abstract void SimpleProgress(Transform trans, float t);
	}

}
