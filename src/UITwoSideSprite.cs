/*
 * A sprite that shows a front or back image depending on which way it faces its UI camera: each
 * Update picks the atlas and sprite name for the side, and UpdateUVs mirrors the back image
 * horizontally.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITwoSideSprite : UISprite
{
	public UIAtlas frontAtlas;
	public string frontSpriteName;

	public UIAtlas backAtlas;
	public string backSpriteName;

	Camera mCam;

	/// <summary>
	/// True when the camera's forward and the sprite's forward point the same way, i.e. their dot
	/// product is positive.
	/// </summary>
	public bool ShowFront {get {return Vector3.Dot(mCam.transform.forward, transform.forward) > 0.0f;}}

	protected override void Awake ()
	{
        base.Awake();
		mCam = NGUITools.FindCameraForLayer(gameObject.layer);
        Update();
	}

    public override void Update()
    {
        UpdateSide();
        base.Update();
    }

	public override void UpdateUVs (bool force)
	{
		if (atlas == null || spriteName == null) return;
        base.UpdateUVs(force);

		if (!ShowFront){
			var tex = mainTexture;
			mInnerUV = mInner; 
			mOuterUV = mOuter;
			if(atlas.coordinates == UIAtlas.Coordinates.Pixels){
				mOuterUV = NGUIMath.ConvertToTexCoords(mOuterUV, tex.width, tex.height);
				mInnerUV = NGUIMath.ConvertToTexCoords(mInnerUV, tex.width, tex.height);
			}
			// Starting at xMax with a negative width flips the image left to right; pixel
			// coordinates are first converted to texture coordinates.
			mInnerUV = new Rect(mInnerUV.xMax, mInnerUV.yMin, -mInnerUV.width, mInnerUV.height);
			mOuterUV = new Rect(mOuterUV.xMax, mOuterUV.yMin, -mOuterUV.width, mOuterUV.height);
		}
	}

    public void UpdateSide()
    {
        if (ShowFront)
        {
            atlas = frontAtlas;
            spriteName = frontSpriteName;
        }
        else
        {
            atlas = backAtlas;
            spriteName = backSpriteName;
        }
    }
}
