// Stand-in for the NGUI 2 toolkit (not the real library): the widgets (UIWidget, UISprite, UILabel, UITexture) and
// their atlas and font. State is real; drawing is not: OnFill and the UVs feed no draw call.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mDepth = 0;
	protected Material mMat;
	protected Texture mTex;
	protected Transform mTrans;
	protected UIPanel mPanel;
	protected bool mChanged = true;

	public Color color { get { return mColor; } set { mColor = value; mChanged = true; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; mChanged = true; } } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; mChanged = true; } } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public UIPanel panel { get { if (mPanel == null) CreatePanel(); return mPanel; } }
	public virtual Material material { get { return mMat; } set { mMat = value; mChanged = true; } }
	public virtual Texture mainTexture
	{
		get { if (mTex != null) return mTex; Material m = material; return m != null ? m.mainTexture : null; }
		set { mTex = value; mChanged = true; }
	}

	// NGUI 2 widgets are one unit big; localScale carries their size in pixels.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	// Offset of the widget's top-left corner from its pivot, in units of its size (x right, y up).
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -1f;
			if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;
			return v;
		}
	}

	public void MarkAsChanged() { mChanged = true; }
	public void MarkAsChangedLite() { mChanged = true; }

	public void CreatePanel()
	{
		// Searches only the parents for an existing UIPanel and never registers the widget with
		// it, unlike NGUI, where creating the panel link also adds the widget to that panel so the
		// panel draws it.
		if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void Awake() { mTrans = transform; }

	public virtual void Update()
	{
		if (mPanel == null) CreatePanel();
	}

	// Snaps position and size to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), Mathf.RoundToInt(p.z));
		Vector3 s = t.localScale;
		t.localScale = new Vector3(Mathf.RoundToInt(s.x), Mathf.RoundToInt(s.y), 1f);
	}

	// Geometry for the draw call. Nothing draws in the stand-in.
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}

public class UILabel : UIWidget
{
	public UIFont font;
	string mText = "";

	public string text
	{
		get { return mText; }
		set { string v = value ?? ""; if (mText != v) { mText = v; mChanged = true; } }
	}
}

public class UITexture : UIWidget
{
	Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Rect uvRect { get { return mRect; } set { if (mRect != value) { mRect = value; mChanged = true; } } }
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	UIAtlas mAtlas;
	string mSpriteName;
	public Type type = Type.Simple;

	protected UIAtlas.Sprite mSprite;
	protected Rect mInner, mOuter;
	protected Rect mInnerUV, mOuterUV;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { if (mAtlas != value) { mAtlas = value; mSprite = null; mChanged = true; } }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; mSprite = null; mChanged = true; } }
	}

	public bool isValid { get { return GetAtlasSprite() != null; } }
	public Rect innerUV { get { UpdateUVs(false); return mInnerUV; } }
	public Rect outerUV { get { UpdateUVs(false); return mOuterUV; } }
	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } }
	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

	public UIAtlas.Sprite GetAtlasSprite()
	{
		if (mSprite == null && mAtlas != null && !string.IsNullOrEmpty(mSpriteName)) mSprite = mAtlas.GetSprite(mSpriteName);
		return mSprite;
	}

	// Takes the sprite's rectangles from the atlas; in UV space (0..1, y up) when the atlas counts pixels.
	public virtual void UpdateUVs(bool force)
	{
		UIAtlas.Sprite sp = GetAtlasSprite();
		if (sp == null) return;
		if (!force && mInner == sp.inner && mOuter == sp.outer) return;
		mInner = sp.inner;
		mOuter = sp.outer;
		mInnerUV = mInner;
		mOuterUV = mOuter;
		Texture tex = mainTexture;
		if (mAtlas.coordinates == UIAtlas.Coordinates.Pixels && tex != null)
		{
			mInnerUV = NGUIMath.ConvertToTexCoords(mInnerUV, tex.width, tex.height);
			mOuterUV = NGUIMath.ConvertToTexCoords(mOuterUV, tex.width, tex.height);
		}
		mChanged = true;
	}

	public override void Update()
	{
		base.Update();
		UpdateUVs(mChanged);
		mChanged = false;
	}

	// A simple sprite becomes as big as its image in the atlas.
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = GetAtlasSprite();
		if (sp != null && (type == Type.Simple || type == Type.Filled))
		{
			Rect r = sp.outer;
			Texture tex = mainTexture;
			if (mAtlas.coordinates == UIAtlas.Coordinates.TexCoords && tex != null)
				r = NGUIMath.ConvertToPixels(r, tex.width, tex.height, true);
			Vector3 s = cachedTransform.localScale;
			s.x = Mathf.RoundToInt(r.width * mAtlas.pixelSize) * Mathf.Sign(s.x);
			s.y = Mathf.RoundToInt(r.height * mAtlas.pixelSize) * Mathf.Sign(s.y);
			s.z = 1f;
			cachedTransform.localScale = s;
			Vector3 p = cachedTransform.localPosition;
			cachedTransform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), Mathf.RoundToInt(p.z));
		}
		else base.MakePixelPerfect();
	}
}

public class UIAtlas : MonoBehaviour
{
	public enum Coordinates { Pixels, TexCoords }

	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
		public float paddingLeft, paddingRight, paddingTop, paddingBottom;
	}

	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();
	public Coordinates coordinates = Coordinates.Pixels;
	public float pixelSize = 1f;
	public bool premultipliedAlpha;

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return null;
	}
}

public class UIFont : MonoBehaviour
{
	public bool isDynamic;

	// Marks every label that uses this font for rebuilding.
	public void MarkAsDirty()
	{
		foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(UILabel)))
		{
			UILabel l = o as UILabel;
			if (l != null && l.font == this) l.MarkAsChanged();
		}
	}
}
