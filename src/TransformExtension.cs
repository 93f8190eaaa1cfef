/*
 * Transform helpers that do nothing when the transform is null or destroyed, except
 * ListDirectChildrenEx, which has no such check. Each position setter changes one local axis and
 * leaves the other two as they were.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class TransformExtension {
	/// setting parent of transform.
	public static void SetParentEx(this Transform trans, Transform parent, bool peserveScaleAndRotation = true)
	{
		if(trans)
		{
			if(peserveScaleAndRotation)
			{
				// Local scale and rotation are saved and put back because setting parent keeps the
				// world transform, which changes the local values.
				Vector3 localScale = trans.localScale;
				Quaternion localRotation = trans.localRotation;
				trans.parent = parent;
				trans.localScale = localScale;
				trans.localRotation = localRotation;
			}
			else
			{
				// Only scale is reset to one here; local position and rotation keep whatever the
				// reparent computed.
				trans.parent = parent;
				trans.localScale = Vector3.one;
			}
		}
	}
	
	public static void SetXEx(this Transform trans, float x)
	{
		if(trans)
		{
			Vector3 pos = trans.localPosition;
			pos.x = x;
			trans.localPosition = pos;
		}
	}
	
	public static void SetYEx(this Transform trans, float y)
	{
		if(trans)
		{
			Vector3 pos = trans.localPosition;
			pos.y = y;
			trans.localPosition = pos;
		}
	}
	
	public static void SetZEx(this Transform trans, float z)
	{
		if(trans)
		{
			Vector3 pos = trans.localPosition;
			pos.z = z;
			trans.localPosition = pos;
		}
	}

	public static IEnumerable<Transform> ListDirectChildrenEx(this Transform tr)
	{
		// The iterator is lazy, so the child count is read when enumeration starts, not when the
		// method is called.
		int l = tr.childCount;
		for(int i=0;i<l;++i)
		{
			yield return tr.GetChild(i);
		}
	}

	public static void ResetLocalEx(this Transform trans)
	{
		if(trans != null)
		{
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}
	}
}
