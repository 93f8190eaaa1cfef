using UnityEngine;

public partial class UIPlainWithHole
{
	/// <summary>
	/// The hole to cut, in the widget's unit space (0..1, y from the top), and the width of the soft edge around it in
	/// the same units. The edge is the part of the sprite that ramps from its inner border to its centre (half the inner
	/// rect, in texture pixels), times textureScale, over the widget's size.
	/// </summary>
	private void CalculateRenderRect(out Rect scaledHole, out float xDelta, out float yDelta)
	{
		var tex = mainTexture;
		var size = cachedTransform.localScale;
		xDelta = size.x != 0f ? Mathf.Abs(mInnerUV.width) * 0.5f * tex.width * textureScale / Mathf.Abs(size.x) : 0f;
		yDelta = size.y != 0f ? Mathf.Abs(mInnerUV.height) * 0.5f * tex.height * textureScale / Mathf.Abs(size.y) : 0f;
		scaledHole = hole;
	}
}
