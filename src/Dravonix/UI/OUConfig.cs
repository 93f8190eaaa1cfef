/*
 * Holds one shared, changeable scroll setting, scrollToPixel, defaulting to 300.
 */
using UnityEngine;


namespace Dravonix.UI
{
    public class OUConfig
    {
        public static float scrollToPixel = 300f;
    }
}
