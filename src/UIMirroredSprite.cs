/*
 * Draws an NGUI sprite that can be mirrored horizontally, vertically or both, for Simple and
 * Sliced types; other types fall back to the base sprite. OnFill sends Simple and Sliced sprites
 * to SlicedMirrorFill. That method builds matching lists of vertex edges and UV edges for each
 * axis in four reused list fields, then emits one quad per grid cell. MakePixelPerfect doubles the
 * scale on each flipped axis, because the inner texture region is drawn twice across that axis.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UIMirroredSprite : UISprite
{
	#region Stuff depending on the baked NGUI version

	/// <summary>
	/// Mirror option. The user-friendly editor script will allow multiple options to be selected at a time.
	/// </summary>

	[Flags]
	public enum Flip
	{
		/// <summary>
		/// Bit flags, so setting both values (3) mirrors on both axes.
		/// </summary>
		Horizontal = 1,
		Vertical = 2,
	}
	#endregion

	public Flip flip;
	public float textureScale = 1f;

	/// <summary>
	/// Edge coordinates for the current fill, with positions in 0..1 widget space and matching UVs
	/// at the same index; they are cleared at the start of every SlicedMirrorFill and reused across
	/// calls.
	/// </summary>
	private readonly BetterList<float> vx = new BetterList<float>();
	private readonly BetterList<float> uvx = new BetterList<float>();
	private readonly BetterList<float> vy = new BetterList<float>();
	private readonly BetterList<float> uvy = new BetterList<float>();

	public override void MakePixelPerfect()
	{
		if (!isValid) return;

		UpdateUVs(false);

		if (type == Type.Simple)
		{
			var tex = mainTexture;
			var localScale = cachedTransform.localScale;
			if (tex != null)
			{
				var atlasDelta = atlas.pixelSize;
				// A flipped axis shows the inner region twice, so it needs twice the size: a 20 px
				// inner width with pixelSize 1 and textureScale 1 gives localScale.x 40 when
				// flipped horizontally.
				var xDelta = atlasDelta*textureScale*(IsFlipHorizontal() ? 2 : 1);
				var yDelta = atlasDelta*textureScale*(IsFlipVertical() ? 2 : 1);
				var pixels = NGUIMath.ConvertToPixels(innerUV, tex.width, tex.height, true);

				localScale.x = Mathf.RoundToInt(pixels.width*xDelta)*Mathf.Sign(localScale.x);
				localScale.y = Mathf.RoundToInt(pixels.height*yDelta)*Mathf.Sign(localScale.y);
				localScale.z = 1f;
				cachedTransform.localScale = localScale;
			}

			// Padding values are multiplied by the scale here, so they act as fractions of the
			// sprite size.
			var widthInPixels = Mathf.RoundToInt(Mathf.Abs(localScale.x)*(1 + mSprite.paddingLeft + mSprite.paddingRight));
			var heightInPixels = Mathf.RoundToInt(Mathf.Abs(localScale.y)*(1 + mSprite.paddingTop + mSprite.paddingBottom));

			// Pixel adjustment, but not snapping
			var p = cachedTransform.localPosition;
			// The shift floors the ceiled quarter-units, so the result snaps to a whole number:
			// 3.3 gives 14 >> 2 = 3, and 3.8 gives 16 >> 2 = 4.
			p.x = Mathf.CeilToInt(p.x*4f) >> 2;
			p.y = Mathf.CeilToInt(p.y*4f) >> 2;
			p.z = Mathf.RoundToInt(p.z);

			// With an odd pixel width and a centred pivot, the half-pixel offset puts both edges
			// on pixel boundaries.
			if (widthInPixels%2 == 1)
			{
				if (pivot == Pivot.Top || pivot == Pivot.Center || pivot == Pivot.Bottom)
				{
					p.x += 0.5f;
				}
			}
			if (heightInPixels%2 == 1)
			{
				if (pivot == Pivot.Left || pivot == Pivot.Center || pivot == Pivot.Right)
				{
					p.y += 0.5f;
				}
			}

			cachedTransform.localPosition = p;
		}
		else base.MakePixelPerfect();
	}

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		switch (type)
		{
			case Type.Simple:
			case Type.Sliced:
				// Without slicing, only the inner edges are used, so a Simple sprite gets no
				// border cells.
				SlicedMirrorFill(verts, uvs, cols, type == Type.Sliced);
				break;
			default:
				base.OnFill(verts, uvs, cols);
				break;
		}
	}

	private void SlicedMirrorFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, bool slice)
	{
		Texture tex = mainTexture;
		if (tex == null) return;

		Color colF = color;
		colF.a *= mPanel.alpha;
		Color32 col = (atlas.premultipliedAlpha ? NGUITools.ApplyPMA(colF) : colF);

		float ratio = atlas.pixelSize*textureScale;

		// Border widths turned into fractions of the widget size: a left border spanning 0.1 UV of
		// a 100 px texture with ratio 1 and localScale.x 50 gives 0.2.
		Vector4 fsize =  new Vector4(
                (mInnerUV.xMin - mOuterUV.xMin) * tex.width * ratio / mTrans.localScale.x,
                (mOuterUV.xMax - mInnerUV.xMax) * tex.width * ratio / mTrans.localScale.x,
                (mInnerUV.yMin - mOuterUV.yMin) * tex.height * ratio / mTrans.localScale.y,
                (mOuterUV.yMax - mInnerUV.yMax) * tex.height * ratio / mTrans.localScale.y
		);

		vx.Clear();
		uvx.Clear();
		vy.Clear();
		uvy.Clear();
		if (IsFlipHorizontal())
		{
			// Mirrored layout: the edges run 0, border, 0.5, 1 - border, 1, and the UVs go out and
			// back (outer, inner min, inner max, inner min, outer), so the right half is a
			// reflection of the left.
			vx.Add(0);
			if (slice) vx.Add(fsize.x);
			vx.Add(0.5f);
			if (slice) vx.Add(1 - fsize.x);
			vx.Add(1);

			if (slice) uvx.Add(mOuterUV.xMin);
			uvx.Add(mInnerUV.xMin);
			uvx.Add(mInnerUV.xMax);
			uvx.Add(mInnerUV.xMin);
			if (slice) uvx.Add(mOuterUV.xMin);
		}
		else
		{
			vx.Add(0);
			if (slice) vx.Add(fsize.x);
			if (slice) vx.Add(1 - fsize.y);
			vx.Add(1);

			if (slice) uvx.Add(mOuterUV.xMin);
			uvx.Add(mInnerUV.xMin);
			uvx.Add(mInnerUV.xMax);
			if (slice) uvx.Add(mOuterUV.xMax);
		}
		if (IsFlipVertical())
		{
			vy.Add(0);
			if (slice) vy.Add(fsize.w);
			vy.Add(0.5f);
			if (slice) vy.Add(1 - fsize.w);
			vy.Add(1);

			// The vertical UV lists start from yMax, so the first row of cells takes the top of
			// the texture region.
			if (slice) uvy.Add(mOuterUV.yMax);
			uvy.Add(mInnerUV.yMax);
			uvy.Add(mInnerUV.yMin);
			uvy.Add(mInnerUV.yMax);
			if (slice) uvy.Add(mOuterUV.yMax);
		}
		else
		{
			vy.Add(0);
			if (slice) vy.Add(fsize.w);
			if (slice) vy.Add(1 - fsize.z);
			vy.Add(1);

			if (slice) uvy.Add(mOuterUV.yMax);
			uvy.Add(mInnerUV.yMax);
			uvy.Add(mInnerUV.yMin);
			if (slice) uvy.Add(mOuterUV.yMin);
		}

		for (int ox = 0; ox < vx.size - 1; ++ox)
		{
			for (int oy = 0; oy < vy.size - 1; ++oy)
			{
				// Position
				Vector2 p0 = new Vector2(vx[ox], vy[oy]);
				Vector2 p1 = new Vector2(vx[ox + 1], vy[oy + 1]);

				// UVs
				Vector2 uv0 = new Vector2(uvx[ox], uvy[oy]);
				Vector2 uv1 = new Vector2(uvx[ox + 1], uvy[oy + 1]);

				// Cells with zero or negative size are skipped, for example when a border reaches
				// past the 0.5 mirror line.
				if (p0.x >= p1.x || p0.y >= p1.y)
					continue;

				UIWidgetGeomertyUtils.Rect(new Rect(p0.x, p0.y, p1.x - p0.x, p1.y - p0.y), new Rect(uv0.x, uv0.y, uv1.x - uv0.x, uv1.y - uv0.y), col, verts, uvs, cols);
			}
		}
	}

	private bool IsFlipHorizontal()
	{
		return (flip & Flip.Horizontal) != 0;
	}

	private bool IsFlipVertical()
	{
		return (flip & Flip.Vertical) != 0;
	}
}
