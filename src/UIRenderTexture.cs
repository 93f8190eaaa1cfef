using UnityEngine;

/// <summary>
/// Render texture for camera.
/// You can change the texture's sampling ratio.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIRenderTexture : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// This is the output texture for this camera.
    /// </summary>
    public RenderTexture texture;

    private Camera mCam;

    /// <summary>
    /// <para>The ratio of UI render to actual size</para>
    /// <para>1.f is normal</para>
    /// <para>greater than 1 is supersampling</para>
    /// <para>less than 1 will get a pixel feeling UI</para>
    /// </summary>
    public float downsampleRatio = 1f;

    #endregion

    public UIRenderTexture()
    {

    }

    /// <summary>
    /// Resizes the target texture to match the camera viewport every frame. Resizing requires
    /// Release, then Create.
    /// </summary>
    public void Update(){
        if(mCam == null)
        {
            mCam = GetComponent<Camera>();
        }
        // Viewport size in pixels times the ratio. For example, 1920 × 0.5 × 1 gives 960. The
        // value is floored at 1 so Create never gets a zero size.
        var w = (int)(Screen.width * mCam.rect.width * downsampleRatio);
        var h = (int)(Screen.height * mCam.rect.height * downsampleRatio);
        if(w < 1) w = 1;
        if(h < 1) h = 1;
        if(texture.width != w || texture.height != h)
        {
            UnityEngine.Debug.Log("Create texture " + w + "x" + h);
            texture.Release();
            texture.width = w;
            texture.height = h;
            texture.Create();
        }
    }
}
