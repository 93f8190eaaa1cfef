/*
 * Moves an object's local position along a quadratic Bézier curve from p0 to p2, pulled toward p1,
 * over a fixed duration timed by the base tweener.
 */
using UnityEngine;

namespace Dravonix.Unity
{

	public class BeizerPathTweener : FixedDurationTweenerBase
	{
		Vector3 p0, p1, p2;

		public BeizerPathTweener ()
		{
		}

		public static BeizerPathTweener Begin(GameObject go, float duration, Vector3 p0, Vector3 p1, Vector3 p2)
		{
			var tweener = GetOrAddComponent<BeizerPathTweener>(go);
			tweener.Init(duration, p0, p1, p2);
			tweener.Begin();
			return tweener;
		}

		void Init(float duration, Vector3 p0, Vector3 p1, Vector3 p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			Init(duration);
		}

		protected override void SimpleProgress(Transform trans, float t)
		{
			float u = 1 - t;
			// At t = 0.5 the three weights are 0.25, 0.5 and 0.25, so the point is a quarter of
			// p0, plus half of p1, plus a quarter of p2.
			Vector3 b = u * u * p0 + 2 * u * t * p1 + t * t * p2;
			trans.localPosition = b;
		}
	}
}
