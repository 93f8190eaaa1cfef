using UnityEngine;

/// <summary>
/// Geometry helpers for widgets that fill their own quads (UIMirroredSprite, UIPlainWithHole). Positions
/// are in the widget's unit space, x to the right and y downwards from the top-left (0..1), as NGUI
/// widgets lay out their vertices; the uv rect runs from the quad's top-left corner.
/// </summary>
public static class UIWidgetGeomertyUtils
{
    /// <summary>
    /// Adds one quad: the four corners of rect, each with the matching corner of uv and the colour.
    /// </summary>
    public static void Rect(Rect rect, Rect uv, Color32 color,
        BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        float x0 = rect.x, x1 = rect.x + rect.width;
        float y0 = -rect.y, y1 = -(rect.y + rect.height);
        float u0 = uv.x, u1 = uv.x + uv.width;
        float v0 = uv.y, v1 = uv.y + uv.height;

        verts.Add(new Vector3(x1, y0, 0f));
        verts.Add(new Vector3(x1, y1, 0f));
        verts.Add(new Vector3(x0, y1, 0f));
        verts.Add(new Vector3(x0, y0, 0f));

        uvs.Add(new Vector2(u1, v0));
        uvs.Add(new Vector2(u1, v1));
        uvs.Add(new Vector2(u0, v1));
        uvs.Add(new Vector2(u0, v0));

        for (int i = 0; i < 4; ++i)
        {
            cols.Add(color);
        }
    }
}
