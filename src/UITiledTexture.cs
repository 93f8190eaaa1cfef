/*
 * Sets the UITexture's uvRect every frame so that the texture spans the camera's pixel width at
 * one texel per pixel, with the height following the object's scale aspect. For example, a 1280 px
 * camera over a 256-wide texture gives u from 0 to 5. With no texture the component disables
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[ExecuteInEditMode]
public class UITiledTexture : MonoBehaviour
{
    UITexture uiTex;
    int texWidth, texHeight;
    Camera mCam;

    protected void OnEnable()
    {
        uiTex = GetComponent<UITexture>();
        if (uiTex.mainTexture != null)
        {
            texWidth = uiTex.mainTexture.width;
            texHeight = uiTex.mainTexture.height;
        }
        else
        {
            enabled = false;
        }

        mCam = NGUITools.FindCameraForLayer(gameObject.layer) ?? GetComponent<Camera>();
        if (mCam == null) mCam = Camera.main;
    }

    protected void Update()
    {
        float width = mCam.pixelWidth;
        float height = width * transform.localScale.y / transform.localScale.x;
        uiTex.uvRect = new Rect(0, 0, width / texWidth, height / texHeight);
    }
}
