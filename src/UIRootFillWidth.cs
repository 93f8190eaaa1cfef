/*
 * Keeps the NGUI root at a fixed logical width of targetWidth and derives its logical height from
 * the screen, clamping the height-to-width ratio to between 1.5 and 1.7777778. Outside that range
 * the camera's normalized rect is shrunk and centred so that the shown area keeps the clamped
 * ratio, leaving bars either at the sides or at the top and bottom. Awake forces fixed-size
 * scaling, finds the camera and runs Update once; Update recomputes only when the screen size
 * changes. ScreenToLocal and ViewportRect read the viewport that Update last stored.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
[ExecuteInEditMode]
[AddComponentMenu("DravonixUI/RootFillWidth")]
public class UIRootFillWidth : MonoBehaviour
{
    /// <summary>
    /// Sizes in root units: the screen fields cover the whole screen, the view fields only the part
    /// the camera draws.
    /// </summary>
    private class Viewport
    {
        public float viewLogicalWidth,viewLogicalHeight;
        public float screenLogicalWidth,screenLogicalHeight;
        public Rect GetRectCamerea()
        {
            float x = 0,y = 0,w = 1,h = 1;
            // Centres the view in the screen. For 1920x1080 and targetWidth 640, w = 640 / 1706.7
            // = 0.375 and x = 0.3125.
            if (viewLogicalWidth != screenLogicalWidth)
            {
                w = viewLogicalWidth / screenLogicalWidth;
                x = (1 - w) / 2;
            }
            if (viewLogicalHeight != screenLogicalHeight)
            {
                h = viewLogicalHeight / screenLogicalHeight;
                y = (1 - h) / 2;
            }
            return new Rect(x,y,w,h);
        }
        public Dravonix.UI.NRect GetNRectCamerea()
        {
            return new Dravonix.UI.NRect(-viewLogicalWidth / 2, viewLogicalHeight / 2, viewLogicalWidth, viewLogicalHeight);
        }
        
    }

    public Dravonix.UI.NRect ViewportRect
    {
        get
        {
            // Until the first Update has stored a viewport, a unit rect is returned.
            if (viewport != null)
            {
                return viewport.GetNRectCamerea();
            }
            else
            {
                return new Dravonix.UI.NRect(-0.5f,-0.5f,1,1);
            }
            
        }
    }
    
    private const float ratioMin = 1.5f;
    private const float ratioMax = 1.7777778f;
    
    public int targetWidth = 640;

    private Camera targetCamera;
    private UIRoot mRoot;
    private Viewport viewport;

    void Awake()
    {
        mRoot = GetComponent<UIRoot>();
        
        mRoot.scalingStyle = UIRoot.Scaling.FixedSize;

        targetCamera = NGUIToolsEx.FindCameraForLayerInChildren(gameObject.layer, gameObject) ??
                       NGUITools.FindCameraForLayer(gameObject.layer);

        Update();
    }

    private int curScreenWidth = -1,curScreenHeight = -1;
    void Update()
    {
        // Returns early until the screen size changes, so the camera rect and manualHeight are
        // only written after a resize.
        if(curScreenWidth == Screen.width && curScreenHeight == Screen.height)
            return;
        
        curScreenWidth = Screen.width;
        curScreenHeight = Screen.height;

        viewport = CalculateViewport();

        mRoot.manualHeight = Mathf.RoundToInt(viewport.viewLogicalHeight);

        if (targetCamera != null)
        {
            targetCamera.rect = viewport.GetRectCamerea();
        }
    }

    Viewport CalculateViewport()
    {
        var ratio = (float)Screen.height / Screen.width;
        
        var viewport = new Viewport();


        // Taller than 16:9, for example 1080x2400 (ratio 2.222): the width stays 640 and the
        // screen is 1422.2 high, but only 1137.8 is shown, so the camera rect gets height 0.8 at y
        // 0.1.
        if (ratio > ratioMax)
        {
            viewport.screenLogicalWidth = targetWidth;
            viewport.screenLogicalHeight = targetWidth * ratio;

            viewport.viewLogicalWidth = targetWidth;
            viewport.viewLogicalHeight = targetWidth * ratioMax;
        }
        else if (ratio < ratioMin)
        {
            viewport.screenLogicalHeight = targetWidth * ratioMin;
            viewport.screenLogicalWidth = viewport.screenLogicalHeight / ratio;

            viewport.viewLogicalWidth = targetWidth;
            viewport.viewLogicalHeight = viewport.screenLogicalHeight;
        }
        else
        {

            viewport.screenLogicalWidth = targetWidth;
            viewport.screenLogicalHeight = targetWidth * ratio;

            viewport.viewLogicalWidth = targetWidth;
            viewport.viewLogicalHeight = viewport.screenLogicalHeight;

        }
        return viewport;
    }

    /// <summary>
    /// Scales pixels to root units across the whole screen, then shifts by half the hidden margin,
    /// which is negative when there are bars. Depends on Update having stored the screen size and
    /// viewport.
    /// </summary>
    public Vector2 ScreenToLocal(Vector2 screenPos)
    {
        var x = screenPos.x / curScreenWidth * viewport.screenLogicalWidth;
        var y = screenPos.y / curScreenHeight * viewport.screenLogicalHeight;
        
        x += (viewport.viewLogicalWidth - viewport.screenLogicalWidth) / 2;
        y += (viewport.viewLogicalHeight - viewport.screenLogicalHeight) / 2;

        return new Vector2(x, y);
    }
}
