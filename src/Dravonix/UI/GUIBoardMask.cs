/*
 * Fades a board mask in or out over 0.2 seconds. Each call breaks the fade still running, kept in
 * maskAnimation, before starting its own, so Show and Hide called in quick succession never
 * animate against each other.
 */
using UnityEngine;

namespace Dravonix.UI
{
    using Dravonix.Unity;
    public class GUIBoardMask
    {
        private readonly GameObject mask;
        private Co.Breaker maskAnimation;
        public GUIBoardMask(GameObject mask)
        {
            this.mask = mask;
        }

        public void Hide()
        {
            if (maskAnimation != null)
            {
                maskAnimation.Break();
            }
            Co.Start(AnimationController.Fade.FadeOut(mask, 0.2f, true), out maskAnimation);
        }

        public void Show()
        {
            if (maskAnimation != null)
            {
                maskAnimation.Break();
            }
            Co.Start(AnimationController.Fade.FadeIn(mask, 0.2f, true, 0.8f), out maskAnimation);
        }
    }
}
