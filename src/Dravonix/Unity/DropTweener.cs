/*
 * Drops an object downward with constant acceleration once a delay has passed, and stops it
 * exactly distance units below the local y it had when Begin was called.
 */
using UnityEngine;

namespace Dravonix.Unity
{

	public class DropTweener : Tweener
	{
		float delay;
		float speed;
		float gravity;
		float distance;
		/// <summary>
		/// Local y captured at Begin; both the landing test and the final clamp are measured from
		/// it.
		/// </summary>
		float initY;

		public DropTweener()
		{
		}

		public static DropTweener Begin(GameObject go, float gravity, float distance, float delay)
		{
			var tweener = GetOrAddComponent<DropTweener>(go);
			tweener.Init(go, gravity, distance, delay);
			tweener.Begin();
			return tweener;
		}
		void Init(GameObject go, float gravity, float distance, float delay)
		{
			this.delay = delay;
			speed = 0;
			this.gravity = gravity;
			this.distance = distance;
			this.initY = go.transform.localPosition.y;
		}

		protected override bool Sample()
		{
			if (time >= delay) {

				// Speed grows by gravity per second; with gravity 1000, speed is about 100 after
				// 0.1 s of falling, so a frame moves 100 * deltaTime.
				this.speed += gravity * deltaTime;
				
				mTrans.Translate(0, -deltaTime * speed, 0);
				if (initY - mTrans.localPosition.y >= distance) {
					var pos = mTrans.localPosition;
					// Removes the last frame's overshoot so the object rests exactly at initY -
					// distance.
					pos.y = initY - distance;
					mTrans.localPosition = pos;
					return true;
				}
			}
			return false;
		}
	}
}
