/*
 * Holds one board touch: the finger id, its screen position and its position local to the board,
 * with a readable string form for logging.
 */
using UnityEngine;

public class BoardTouchEvent
{
	public Vector2 screenPosition;
	public Vector2 localPosition;
	public int touchId;

	public BoardTouchEvent ()
	{
	}

	public override string ToString ()
	{
		return string.Format ("[BoardTouchEvent: touchId: {0}, screenPosition: {1}, localPosition: {2}]", touchId, screenPosition, localPosition);
	}
}
