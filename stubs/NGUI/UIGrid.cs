// Stand-in for the NGUI 2 toolkit (not the real library): grid and table layout, the draggable panel and centring
// on a child. Layout really moves the children; dragging by touch is not simulated.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;
	bool mStarted = false;

	void Start() { mStarted = true; Reposition(); }

	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	// Puts the children in cells, row by row (column by column when vertical), keeping each one's z. Before Start
	// it only asks for a layout at Start.
	public void Reposition()
	{
		if (!mStarted) { repositionNow = true; return; }
		List<Transform> list = NGUITools.LayoutChildren(transform, hideInactive, sorted);
		for (int i = 0; i < list.Count; ++i)
		{
			int a = maxPerLine > 0 ? i % maxPerLine : i;
			int b = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = list[i];
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * a, -cellHeight * b, z)
				: new Vector3(cellWidth * b, -cellHeight * a, z);
		}
	}
}

public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;
	bool mStarted = false;

	void Start() { mStarted = true; Reposition(); }

	void LateUpdate() { if (repositionNow) { repositionNow = false; Reposition(); } }

	// Lays the children out downwards in rows of `columns` (0: one row), each by the bounds of its widgets:
	// a column is as wide as its widest child, a row as tall as its tallest, with padding around each.
	public void Reposition()
	{
		if (!mStarted) { repositionNow = true; return; }
		List<Transform> list = NGUITools.LayoutChildren(transform, hideInactive, sorted);
		int n = list.Count, cols = columns > 0 ? Mathf.Min(columns, Mathf.Max(n, 1)) : Mathf.Max(n, 1);
		int rows = (n + cols - 1) / cols;
		Bounds[] bs = new Bounds[n];
		float[] widths = new float[cols], heights = new float[rows];
		for (int i = 0; i < n; ++i)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			b = new Bounds(Vector3.Scale(b.center, list[i].localScale), Vector3.Scale(b.size, list[i].localScale));
			bs[i] = b;
			widths[i % cols] = Mathf.Max(widths[i % cols], Mathf.Abs(b.size.x));
			heights[i / cols] = Mathf.Max(heights[i / cols], Mathf.Abs(b.size.y));
		}
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < n; ++c)
			{
				Transform t = list[r * cols + c];
				Bounds b = bs[r * cols + c];
				// The child's top-left corner goes to the cell's top-left corner inside the padding.
				t.localPosition = new Vector3(x + padding.x - b.min.x, y - padding.y - b.max.y, t.localPosition.z);
				x += widths[c] + padding.x * 2f;
			}
			y -= heights[r] + padding.y * 2f;
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	// Which axes the contents move along.
	public Vector3 scale = new Vector3(1f, 0f, 0f);

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// Shows the part of the contents given by x and y (0 = left/top edge, 1 = right/bottom edge) by moving the
	// panel and its clip area in opposite directions.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 cr = p.clipRange;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x; right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y; top += p.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (scale.x != 0f) pos.x += cr.x - ox;
			if (scale.y != 0f) pos.y += cr.y - oy;
			transform.localPosition = pos;
		}
		p.clipRange = new Vector4(ox, oy, cr.z, cr.w);
	}
}

// Springs the draggable panel above it so that the active child nearest the centre of its view is centred.
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable() { Recenter(); }

	public void Recenter()
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		UIPanel p = drag != null ? drag.panel : null;
		if (p == null) return;
		Transform pt = p.cachedTransform;
		Vector4 cr = p.clipRange;
		Vector3 center = pt.TransformPoint(new Vector3(cr.x, cr.y, 0f));

		Transform best = null;
		float min = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).magnitude;
			if (d < min) { min = d; best = t; }
		}
		mCenteredObject = best != null ? best.gameObject : null;
		if (best == null) return;

		Vector3 offset = pt.InverseTransformPoint(best.position) - pt.InverseTransformPoint(center);
		if (drag.scale.x == 0f) offset.x = 0f;
		if (drag.scale.y == 0f) offset.y = 0f;
		offset.z = 0f;
		SpringPanel.Begin(drag.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
