/*
 * Sizes and places the left and right border textures when the screen is at least as wide as the
 * minimum aspect. Otherwise, it destroys their UITexture components, leaving the GameObjects in
 * place.
 */
using UnityEngine;
using System;

public class ScreenBorder : MonoBehaviour
{
    public UITexture left;
    public UITexture right;
    public int minAspectWidth = 2;
    public int minAspectHeight = 3;

    public void Awake()
    {
        Texture border = left.mainTexture;
        //裁掉的全图比例
        float border_aspect = 2.0f * border.width / border.height;
        //最窄比例, 2:3
        float min_aspect = (float)minAspectWidth / (float)minAspectHeight;
        //当前窗口比例
        float screen_aspect = (float)Screen.width / (float)Screen.height;
        // For example, a 640x1136 screen has an aspect of 0.563, and 2/3 is 0.667, which is
        // greater than 0.573, so the borders are removed. The 0.01 margin lets screens just under
        // 2:3 keep them.
        if (min_aspect > screen_aspect + 0.01f) {
            UnloadBorder();
            return;
        }

        Transform barLeft = left.transform;
        Transform barRight = right.transform;

        barLeft.localScale = new Vector3(border_aspect, 2.0f, 1.0f);
        barLeft.position = new Vector3(-min_aspect, 0.0f, 10000.0f);

        barRight.localScale = new Vector3(border_aspect, 2.0f, 1.0f);
        barRight.position = new Vector3(min_aspect, 0.0f, 10000.0f);
    }

    private void UnloadBorder()
    {
        UnityEngine.Object.Destroy(left);
        UnityEngine.Object.Destroy(right);   
    }
}
