/*
 * Draws an NGUI sprite as a solid plane that can have a rectangular hole. FillNonHole emits a
 * single quad. FillHole builds a 5×5 grid around the hole, in which the inner-UV edges, the band
 * next to the hole and the hole itself each take a different UV span. SetHole converts world
 * bounds into a normalised Rect before the fill runs. The collider helpers move a separate
 * BoxCollider in the same way.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class UIPlainWithHole : UISprite
{
	public bool hasHole;
	public Rect hole;
	public BoxCollider holeCollider;

	public float textureScale = 1f;

	/// <summary>
	/// One-element array holding this widget, built on first use and reused for the bounds
	/// calculation.
	/// </summary>
	private UIWidget[] thisWidget;

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		if (hasHole)
		{
			FillHole(verts, uvs, cols);
		}
		else
		{
			FillNonHole(verts, uvs, cols);
		}
	}

	public void SetHole(Bounds bounds)
	{
		hasHole = true;
		hole = CalculateTargetRect(bounds);
		// The hole geometry is then rebuilt at once through base.Update instead of waiting for the
		// next frame.
		MarkAsChangedLite();
		
		base.Update();
	}

	public void ClearHole()
	{
		hasHole = false;
		MarkAsChangedLite();

		base.Update();
	}

	public void SetHoleColliderTo(Bounds bounds)
	{
		if (holeCollider != null)
		{
			var tr = holeCollider.transform;
			var newCenter = tr.InverseTransformPoint(bounds.center);
			// The local z of the centre is zeroed, so the collider sits in the collider's own
			// plane.
			newCenter.Scale(new Vector3(1, 1, 0));

			holeCollider.center = newCenter;
			holeCollider.size = tr.InverseTransformPoint(bounds.max) - tr.InverseTransformPoint(bounds.min);
		}
	}

	public void ClearHoleCollider()
	{
		if (holeCollider != null)
		{
			// A zero-size collider covers no area, which leaves the hole area without a collider.
			holeCollider.size = default(Vector3);
		}
	}

	private Rect CalculateTargetRect(Bounds bounds)
	{
		if (thisWidget == null)
		{
			thisWidget = new UIWidget[] { this };
		}

		var worldBounds = NGUIToolsEx.CalculateAbsoluteWidgetBounds(thisWidget);

		// Order is swapped between Rect Y and Bounds Y
		var targetRectX = (bounds.min.x - worldBounds.min.x)/worldBounds.size.x;
		var targetRectX2 = (bounds.max.x - worldBounds.min.x)/worldBounds.size.x;
		var targetRectY = (bounds.min.y - worldBounds.min.y)/worldBounds.size.y;
		var targetRectY2 = (bounds.max.y - worldBounds.min.y)/worldBounds.size.y;

		// Example: widget bounds x 0..200 and y 0..100 with a hole at x 50..100 and y 20..60 give
		// Rect(0.25, 0.4, 0.25, 0.4).
		return new Rect(targetRectX, 1 - targetRectY2, targetRectX2 - targetRectX, targetRectY2 - targetRectY);
	}

	private void FillNonHole(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		var tex = mainTexture;
		if (tex == null) return;

		UIWidgetGeomertyUtils.Rect(
				new Rect(0, 0, 1, 1),
				// UV are flipped for Y axis
				new Rect(mInnerUV.xMin, mInnerUV.yMin, 0, 0),
				GetColor(),
				verts, uvs, cols
			);
	}

	private void FillHole(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		var tex = mainTexture;
		if (tex == null) return;

		float xDelta;
		float yDelta;
		Rect scaledHole;
		CalculateRenderRect(out scaledHole, out xDelta, out yDelta);

		// Edges are outer, band start, hole start, hole end, band end, outer. The UVs give
		// zero-span colour outside the bands, a span from the edge to the centre across each band,
		// and only the centre inside the hole.
		var x = new[]
		{
			0f,
			scaledHole.xMin - xDelta, scaledHole.xMin,
			scaledHole.xMax, scaledHole.xMax + xDelta,
			1f,
		};
		var y = new[]
		{
			0f, 
			scaledHole.yMin - yDelta, scaledHole.yMin,
			scaledHole.yMax, scaledHole.yMax + yDelta,
			1f,
		};

		var ux = new[]
		{
			// Coords are flipped for y  axis
			mInnerUV.xMin, mInnerUV.xMin,
			innerUV.center.x, innerUV.center.x,
			mInnerUV.xMax, mInnerUV.xMax
		};
		var uy = new[]
		{
			mInnerUV.yMin,  mInnerUV.yMin,
			innerUV.center.y, innerUV.center.y,
			mInnerUV.yMax, mInnerUV.yMax
		};

		var color = GetColor();

		for (var oy = 0; oy < x.Length - 1; oy++)
		{
			for (var ox = 0; ox < y.Length - 1; ox++)
			{
				// Position
				var p0 = new Vector2(x[oy], y[ox]);
				var p1 = new Vector2(x[oy + 1], y[ox + 1]);

				// UVs
				var uv0 = new Vector2(ux[oy], uy[ox]);
				var uv1 = new Vector2(ux[oy + 1], uy[ox + 1]);

				// Skips empty cells, such as a band that would start below 0.
				if (p0.x >= p1.x || p0.y >= p1.y)
					continue;

				UIWidgetGeomertyUtils.Rect(new Rect(p0.x, p0.y, p1.x - p0.x, p1.y - p0.y), new Rect(uv0.x, uv0.y, uv1.x - uv0.x, uv1.y - uv0.y), color, verts, uvs, cols);
			}
		}
	}

	private Color32 GetColor()
	{
		Color colF = color;
		// Panel alpha scales the widget alpha, and the colour is premultiplied when the atlas
		// expects that.
		colF.a *= mPanel.alpha;
		Color32 col = (atlas.premultipliedAlpha ? NGUITools.ApplyPMA(colF) : colF);
		return col;
	}
}
