/*
 * Follows a single finger as the press: the first touch that has begun, moved or stayed still is
 * taken, and its finger id is followed on each Update until it ends, is cancelled or disappears.
 * Update must run every frame before IsPressed and InputPos are read.
 */
using UnityEngine;

namespace Dravonix.UI
{
	public class TouchInputDevice : IInputDevice
	{
		bool isTouched = false;
		int fingerId;
		Vector2 touchPos;

		public void Update() {
			if (isTouched) {
				isTouched = IsFingerTouched(fingerId, out touchPos);
			} else {
				// The loop does not break, so when several touches start in the same frame the
				// last qualifying one is the finger that gets tracked.
				for (int i = 0; i < Input.touchCount; ++i) {
					Touch touch = Input.GetTouch(i);
					if (IsTouched(touch)) {
						isTouched = true;
						fingerId = touch.fingerId;
						touchPos = touch.position;
					}
				}
			}
		}

		public bool IsPressed() {
			return isTouched;
		}

		public Vector2 InputPos() {
			return touchPos;
		}

		bool IsFingerTouched(int fingerId, out Vector2 pos) {
			foreach (var touch in Input.touches) {
				if (touch.fingerId == fingerId) {
					pos = touch.position;
					return IsTouched(touch);
				}
			}
			pos = Vector2.zero;
			return false;
		}

		static bool IsTouched(Touch touch) {
			return touch.phase == TouchPhase.Began
					|| touch.phase == TouchPhase.Moved
					|| touch.phase == TouchPhase.Stationary;
		}
	}

}
