/*
 * Reports the left mouse button as the press state and the pointer position as the input position;
 * Update has nothing to do.
 */
using UnityEngine;

namespace Dravonix.UI
{
	public class MouseInputDevice : IInputDevice
	{
		public void Update() {
		}

		public bool IsPressed() {
			return Input.GetMouseButton(0);
		}

		public Vector2 InputPos() {
			return Input.mousePosition;
		}
	}
}
