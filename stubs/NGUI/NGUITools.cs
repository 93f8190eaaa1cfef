// Stand-in for the NGUI 2 toolkit (not the real library): NGUITools and NGUIMath, the helpers over the engine's
// object tree. Widget bounds come from the widgets' transforms (an NGUI 2 widget is one unit scaled by localScale).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	static string mClipboard = "";

	// The device clipboard; here a value held in memory.
	public static string clipboard { get { return mClipboard; } set { mClipboard = value ?? ""; } }

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	// The first T on go or on one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// Every live T on an active object.
	public static T[] FindActive<T>() where T : Component
	{
		List<T> list = new List<T>();
		foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(T)))
		{
			T comp = o as T;
			if (comp != null && comp.gameObject.activeInHierarchy) list.Add(comp);
		}
		return list.ToArray();
	}

	// The first active camera that draws the layer.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in FindActive<Camera>())
			if (cam.enabled && (cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	// Premultiplies the colour by its alpha.
	public static Color ApplyPMA(Color c)
	{
		if (c.a != 1f) { c.r *= c.a; c.g *= c.a; c.b *= c.a; }
		return c;
	}

	// Reads "rrggbb" at offset as an opaque colour.
	public static Color ParseColor(string text, int offset)
	{
		int r = System.Convert.ToInt32(text.Substring(offset, 2), 16);
		int g = System.Convert.ToInt32(text.Substring(offset + 2, 2), 16);
		int b = System.Convert.ToInt32(text.Substring(offset + 4, 2), 16);
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	// The children a grid or table lays out, in child order or by name.
	internal static List<Transform> LayoutChildren(Transform parent, bool hideInactive, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (t != null && (!hideInactive || GetActive(t.gameObject))) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}

public static class NGUIMath
{
	// Bounds of the widgets under trans, in trans's own space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	// Bounds of the widgets under child, in root's space.
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		return WidgetBounds(child, root);
	}

	// Bounds of the widgets under trans, in world space.
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return WidgetBounds(trans, null);
	}

	static Bounds WidgetBounds(Transform under, Transform space)
	{
		UIWidget[] widgets = under.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(space != null ? Vector3.zero : under.position, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
		{
			Vector2 size = w.relativeSize;
			Vector2 off = w.pivotOffset;
			Transform wt = w.cachedTransform;
			// The widget spans x from off.x to off.x + 1 and y from off.y - 1 to off.y, times its relative size.
			for (int c = 0; c < 4; ++c)
			{
				Vector3 corner = new Vector3((off.x + (c & 1)) * size.x, (off.y - (c >> 1)) * size.y, 0f);
				Vector3 v = wt.TransformPoint(corner);
				if (space != null) v = space.InverseTransformPoint(v);
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
		}
		Bounds b = new Bounds(min, Vector3.zero);
		b.Encapsulate(max);
		return b;
	}

	// Pixel rectangle (y down from the top) to texture coordinates (0..1, y up).
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}

	// Texture coordinates back to a pixel rectangle, optionally rounded to whole pixels.
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
	{
		float x0 = rect.xMin * width, x1 = rect.xMax * width;
		float y0 = (1f - rect.yMax) * height, y1 = (1f - rect.yMin) * height;
		if (round) { x0 = Mathf.RoundToInt(x0); x1 = Mathf.RoundToInt(x1); y0 = Mathf.RoundToInt(y0); y1 = Mathf.RoundToInt(y1); }
		return new Rect(x0, y0, x1 - x0, y1 - y0);
	}

	// The offset that moves the rectangle (minRect..maxRect) inside the area (minArea..maxArea); a rectangle
	// bigger than the area is moved only until its edges cover the area's.
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x), Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
	}

	static float Constrain(float lo, float hi, float areaLo, float areaHi)
	{
		float extra = (hi - lo) - (areaHi - areaLo);
		if (extra > 0f) { areaLo -= extra; areaHi += extra; }
		float offset = 0f;
		if (lo < areaLo) offset += areaLo - lo;
		if (hi > areaHi) offset -= hi - areaHi;
		return offset;
	}
}
