/*
 * Moves every child sprite of a cell state onto a new depth base while keeping their relative
 * order. The first call records each sprite's own depth, and every call adds the base to those
 * recorded values.
 */
using UnityEngine;

namespace Dravonix.Unity
{
    using Dravonix.UI;
    public class GUICellState : MonoBehaviour
    {
        private bool spriteListInited;

        private UISprite[] sprites;
        private int[] spriteOriginalDepths;

        private void InitSpriteList()
        {
            if (spriteListInited)
            {
                return;
            }

            spriteListInited = true;
            sprites = GetComponentsInChildren<UISprite>();
            spriteOriginalDepths = new int[sprites.Length];
            for (var i = 0; i < sprites.Length; i++)
            {
                spriteOriginalDepths[i] = sprites[i].depth;
            }
        }

        public void SetDepthBase(int depthBase)
        {
            InitSpriteList();
            for (var i = 0; i < sprites.Length; i++)
            {
                // Depths 0 and 2 with base 10 become 10 and 12; a later base of 20 gives 20 and
                // 22, not 30 and 32.
                sprites[i].depth = depthBase + spriteOriginalDepths[i];
            }
        }
    }
}
