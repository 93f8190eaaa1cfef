using System;
using UnityEngine;

/// <summary>
/// Camera look-ups and geometry helpers that NGUITools does not offer.
/// </summary>
public static class NGUIToolsEx
{
    /// <summary>
    /// The first enabled camera that draws any layer of the mask, or null.
    /// </summary>
    public static Camera FindCameraForLayerMask(int layerMask)
    {
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam != null && cam.enabled && (cam.cullingMask & layerMask) != 0)
            {
                return cam;
            }
        }
        return null;
    }

    /// <summary>
    /// The first camera under root (root included, inactive ones too) that draws the layer, or null.
    /// </summary>
    public static Camera FindCameraForLayerInChildren(int layer, GameObject root)
    {
        int mask = 1 << layer;
        foreach (Camera cam in root.GetComponentsInChildren<Camera>(true))
        {
            if ((cam.cullingMask & mask) != 0)
            {
                return cam;
            }
        }
        return null;
    }

    /// <summary>
    /// World-space bounds of the widgets' own rectangles (children are not included).
    /// </summary>
    public static Bounds CalculateAbsoluteWidgetBounds(UIWidget[] widgets)
    {
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            if (w == null) continue;
            // A widget covers one unit right and one unit down from its pivot offset, scaled by its
            // relative size, in the space of its transform.
            Vector2 size = w.relativeSize;
            Vector2 offset = w.pivotOffset;
            for (int i = 0; i < 4; ++i)
            {
                Vector3 local = new Vector3((offset.x + (i & 1)) * size.x, (offset.y - (i >> 1)) * size.y, 0f);
                Vector3 p = w.cachedTransform.TransformPoint(local);
                if (!any)
                {
                    min = max = p;
                    any = true;
                }
                else
                {
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
            }
        }
        Bounds b = new Bounds(min, Vector3.zero);
        b.Encapsulate(max);
        return b;
    }

    /// <summary>
    /// The vertical field of view, in degrees, that shows the given horizontal one at this aspect
    /// (width / height).
    /// </summary>
    public static float FovHorizontalToVertical(float horizontalFovDegree, float aspect)
    {
        double h = horizontalFovDegree * Math.PI / 180.0;
        return (float)(2.0 * Math.Atan(Math.Tan(h / 2.0) / aspect) * 180.0 / Math.PI);
    }

    /// <summary>
    /// Each component rounded to the given number of decimals.
    /// </summary>
    public static Vector3 Round(Vector3 v, int digits)
    {
        return new Vector3((float)Math.Round(v.x, digits), (float)Math.Round(v.y, digits), (float)Math.Round(v.z, digits));
    }
}
