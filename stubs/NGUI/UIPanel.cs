// Stand-in for the NGUI 2 toolkit (not the real library): panel, draw call clipping modes, root scaling, anchor
// and stretch. They hold their values; UIRoot scales itself and UIAnchor places itself on its panel or screen.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public bool widgetsAreStatic = false;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange = Vector4.zero;
	public Vector2 clipSoftness = new Vector2(40f, 40f);
	float mAlpha = 1f;
	Transform mTrans;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	// The height the UI is laid out for: the screen's (within limits) or the fixed one.
	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.PixelPerfect) return Mathf.Max(minimumHeight, Mathf.Min(maximumHeight, Screen.height));
			return Mathf.Max(2, manualHeight);
		}
	}

	// One UI pixel maps to 2/activeHeight world units, as under NGUI's orthographic camera of size 1.
	void Update()
	{
		float s = 2f / activeHeight;
		Vector3 ls = transform.localScale;
		if (ls.x != s || ls.y != s || ls.z != s) transform.localScale = new Vector3(s, s, s);
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public UIPanel panelContainer;
	public bool runOnlyOnce = false;
	public Vector2 relativeOffset = Vector2.zero;

	// Moves this object to the chosen side of the clip area of panelContainer, or else of the screen area of
	// the camera that draws its layer, shifted by relativeOffset (in parts of that area); z stays.
	protected void Update()
	{
		float x = 0.5f, y = 0.5f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) x = 0f;
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) x = 1f;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) y = 0f;
		else if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) y = 1f;
		x += relativeOffset.x;
		y += relativeOffset.y;

		Transform t = transform;
		Vector3 world;
		if (panelContainer != null && panelContainer.clipping != UIDrawCall.Clipping.None)
		{
			Vector4 cr = panelContainer.clipRange;
			world = panelContainer.cachedTransform.TransformPoint(new Vector3(cr.x + (x - 0.5f) * cr.z, cr.y + (y - 0.5f) * cr.w, 0f));
		}
		else
		{
			if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			if (uiCamera == null) return;
			Rect r = uiCamera.pixelRect;
			float depth = uiCamera.WorldToScreenPoint(t.position).z;
			world = uiCamera.ScreenToWorldPoint(new Vector3(r.x + x * r.width, r.y + y * r.height, depth));
		}
		float z = t.localPosition.z;
		if (t.parent != null) world = t.parent.InverseTransformPoint(world);
		t.localPosition = new Vector3(world.x, world.y, z);
		if (runOnlyOnce) enabled = false;
	}
}

public class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = Vector2.one;
	public UIPanel panelContainer;
}
