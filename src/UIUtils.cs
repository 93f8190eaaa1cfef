/*
 * Maps world-space bounds seen by one camera into another camera's world space by passing both
 * corners through screen coordinates. The centre is the midpoint of the two corners, and the size
 * uses absolute differences so a flipped axis still gives positive extents.
 */
using UnityEngine;

public static class UIUtils
{
	public static Bounds TransformBounds(Bounds bounds, Camera from, Camera to)
	{
		Vector3 max = to.ScreenToWorldPoint(from.WorldToScreenPoint(bounds.max));
		Vector3 min = to.ScreenToWorldPoint(from.WorldToScreenPoint(bounds.min));
		Vector3 size = max - min;
		size = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z));
		return new Bounds((max + min) / 2f, size);
	}	
}
