using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    using Dravonix.UI;
    /// <summary>
    /// The chain-bolt effects of the chain removes: a bolt from the thunder-bolt pool flies from
    /// the source cell to each struck cell in TIME_FOR_LIGHTNING_FLY, and the spot burst lands
    /// when it arrives.
    /// </summary>
    internal static partial class SpecialRemoveAni
    {
        private static void ShowChainBoltEffect(GUIFightGFXLayer uiGfxLayer, Vector2 startPos, Vector2 endPos)
        {
            FlyChainBolt(uiGfxLayer, FlyAni.FlyPathType.FLY_PATH_CURVE, startPos, endPos);
        }

        /// <summary>
        /// A target in the source's column gets a straight bolt.
        /// </summary>
        private static void ShowChainBoltEffectVert(GUIFightGFXLayer uiGfxLayer, Vector2 startPos, Vector2 endPos)
        {
            FlyChainBolt(uiGfxLayer, FlyAni.FlyPathType.FLY_PATH_STRAIGHT, startPos, endPos);
        }

        /// <summary>
        /// A target in the source's row gets a straight bolt.
        /// </summary>
        private static void ShowChainBoltEffectHoriz(GUIFightGFXLayer uiGfxLayer, Vector2 startPos, Vector2 endPos)
        {
            FlyChainBolt(uiGfxLayer, FlyAni.FlyPathType.FLY_PATH_STRAIGHT, startPos, endPos);
        }

        /// <summary>
        /// Waits for the bolt to arrive, then bursts the spot.
        /// </summary>
        private static IEnumerator ShowChainBoltSpotEffect(GUIFightGFXLayer uiGfxLayer, Vector2 pos)
        {
            yield return new WaitForSeconds(FightAniConst.TIME_FOR_LIGHTNING_FLY);
            PlayChainBoltSpotEffect(uiGfxLayer, pos);
        }

        private static void FlyChainBolt(GUIFightGFXLayer uiGfxLayer, FlyAni.FlyPathType pathType, Vector2 startPos, Vector2 endPos)
        {
            var pool = uiGfxLayer.uiFactory.poolThunderBolt;
            var go = pool.Alloc();
            // The bolt goes back to the pool when its flight completes.
            FlyAni.FlyObject(uiGfxLayer, pathType, go, startPos, endPos, FightAniConst.TIME_FOR_LIGHTNING_FLY,
                go1 => go1.DeferredDelloc(pool));
        }
    }
}
