/*
 * Shades a label's glyphs from a top colour to a bottom colour: after the base label fills its
 * vertices, OnFill finds the height range of the new ones and multiplies each vertex colour by a
 * blend picked by its height.
 */
using System;
using UnityEngine;

/// <summary>
/// A label whose glyphs are shaded from a top colour to a bottom colour (fight numbers, hp text). The
/// gradient multiplies the label's own colour.
/// </summary>
public class UIGradientLabel : UILabel
{
    [Serializable]
    public class GradientParams
    {
        public Color top = Color.white;
        public Color bottom = Color.white;
    }

    [SerializeField]
    GradientParams gradient = new GradientParams();

    public GradientParams Gradient
    {
        get { return gradient; }
        set
        {
            gradient = value;
            MarkAsChanged();
        }
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        // Only vertices this call adds are shaded; entries before start stay as they are.
        int start = verts.size;
        base.OnFill(verts, uvs, cols);
        if (gradient == null || verts.size == start) return;

        float yMax = float.MinValue, yMin = float.MaxValue;
        for (int i = start; i < verts.size; ++i)
        {
            yMax = Mathf.Max(yMax, verts[i].y);
            yMin = Mathf.Min(yMin, verts[i].y);
        }
        float height = yMax - yMin;
        for (int i = start; i < verts.size && i < cols.size; ++i)
        {
            // t is 0 at the top and 1 at the bottom, e.g. yMax 10, yMin 0, y 5 gives 0.5; zero
            // height uses the top colour.
            float t = height > 0f ? (yMax - verts[i].y) / height : 0f;
            Color shade = Color.Lerp(gradient.top, gradient.bottom, t);
            Color c = cols[i];
            cols[i] = new Color(c.r * shade.r, c.g * shade.g, c.b * shade.b, c.a * shade.a);
        }
    }
}
