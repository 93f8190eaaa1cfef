/*
 * Moves an object's local position in a straight line from p0 to p1 over a fixed duration timed by
 * the base tweener.
 */
using UnityEngine;

namespace Dravonix.Unity
{
	public class StraightPathTweener : FixedDurationTweenerBase
	{
		Vector3 p0, p1;

		public StraightPathTweener ()
		{
		}

		public static StraightPathTweener Begin(GameObject go, float duration, Vector3 p0, Vector3 p1)
		{
			var tweener = GetOrAddComponent<StraightPathTweener>(go);
			tweener.Init(duration, p0, p1, tweener);
			tweener.Begin();
			return tweener;
		}

		void Init(float duration, Vector3 p0, Vector3 p1, StraightPathTweener tweener)
		{
			tweener.p0 = p0;
			tweener.p1 = p1;
			Init(duration);
		}

		protected override void SimpleProgress(Transform trans, float t)
		{
			// Linear interpolation: at t = 0.25 the object sits three quarters of the way toward
			// p0 and one quarter toward p1.
			trans.localPosition = (1-t) * p0 + t * p1;
		}
	}
}
