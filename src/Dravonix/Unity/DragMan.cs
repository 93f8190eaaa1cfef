/*
 * Turns a drag from start to end into one of four directions once it has travelled at least 20
 * units along one axis.
 */
using UnityEngine;

namespace Dravonix.Unity
{
	public class DragMan
	{
		public DragMan ()
		{
		}

		static float thresold = 20f;

		/// <summary>
		/// Horizontal movement is tested first, so a drag from (0, 0) to (-25, 30) gives MOVE_LEFT,
		/// not MOVE_UP.
		/// </summary>
		public static MoveDirection CalcDragDirection(Vector2 start, Vector2 end) {
			if (start.x - end.x >= thresold) {
				return MoveDirection.MOVE_LEFT;
			} else if (end.x - start.x >= thresold) {
				return MoveDirection.MOVE_RIGHT;
			} else if (start.y - end.y >= thresold) {
				return MoveDirection.MOVE_DOWN;
			} else if (end.y - start.y >= thresold) {
				return MoveDirection.MOVE_UP;
			}
			return MoveDirection.MOVE_NONE;
		}
	}
}
