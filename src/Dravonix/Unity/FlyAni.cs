/*
 * Flies objects across the effects layer, either in a straight line or along a curve through a
 * randomly shifted midpoint. Each path reparents the object to the layer, shows it, resets its
 * scale, puts it at the start and starts a tweener whose completion calls an optional callback.
 * The pooled variants look up a pool by cell type and return the object to it shortly after the
 * flight.
 */
using System;
using UnityEngine;

namespace Dravonix.Unity
{
    using Dravonix.UI;
    public static class FlyAni
    {
        /// <summary>
        /// Side length of the square box, centred on the straight-line midpoint, in which the
        /// curve's control point is placed.
        /// </summary>
        private const float RandomCircle = 350;

        public enum FlyPathType
        {
            NONE,
            FLY_PATH_CURVE,
            FLY_PATH_STRAIGHT
        }

        public static void CreateCellNodeFromPoolAndFly(GUIFightGFXLayer uiGfxLayer,
            Vector2 startPos, Vector2 endPos, CellType cellType, float timeToFly)
        {
            var pool = uiGfxLayer.uiFactory.GetFlyCellNodePool(cellType);
            if (pool != null)
            {
                CreateAndFlyFromPool(uiGfxLayer, pool, startPos, endPos, timeToFly);
            }
            else
            {
                // A missing node pool is logged as an error, a missing icon pool only as a
                // warning.
                LogMan.Error("Unable to find Fly Cell Node for CellType {0}", cellType);
            }
        }

        public static void CreateCellIconFromPoolAndFly(GUIFightGFXLayer uiGfxLayer,
            Vector2 startPos, Vector2 endPos, CellType cellType, CellState cellState, float timeToFly)
        {
            var pool = uiGfxLayer.uiFactory.GetFlyCellIconPool(cellType, cellState);
            if (pool != null)
            {
                CreateAndFlyFromPool(uiGfxLayer, pool, startPos, endPos, timeToFly);
            }
            else
            {
                LogMan.Warning("Unable to find Fly Cell Icon for CellType {0}", cellType);
            }
        }

        public static void FlyObject(GUIFightGFXLayer uiGfxLayer, FlyPathType flyPathType, GameObject go,
            Vector2 startPos, Vector2 endPos, float timeToFly, Action<GameObject> onFinish)
        {
            // NONE matches no case, so the object does not move and onFinish is never called.
            switch (flyPathType)
            {
                case FlyPathType.FLY_PATH_CURVE:
                    FlyCurvePath(uiGfxLayer, go, startPos, endPos, timeToFly, onFinish);
                    break;
                case FlyPathType.FLY_PATH_STRAIGHT:
                    FlyStraightPath(uiGfxLayer, go, startPos, endPos, timeToFly, onFinish);
                    break;
            }
        }

        public static void CreateAndFlyFromPool(GUIFightGFXLayer uiGfxLayer, GameObjectPool pool, Vector2 startPos,
            Vector3 endPos, float timeToFly)
        {
            // Giving the object back 0.3 seconds after the flight ends lets the tweener finish
            // first: a 0.5 second flight is returned at 0.8 seconds.
            var go = pool.Alloc().DeferredDelloc(pool, timeToFly + 0.3f);
            if (go == null)
            {
                LogMan.Warning("Cannot alloc object from pool " + pool.name);
                return;
            }

            // Pooled flights here take the curved path and pass no callback.
            FlyCurvePath(uiGfxLayer, go, startPos, endPos, timeToFly);
        }

        private static void FlyStraightPath(GUIFightGFXLayer uiGfxLayer, GameObject go,
            Vector2 startPos, Vector2 endPos, float timeToFly, Action<GameObject> onFinish = null)
        {
            // Reparenting before setting localPosition puts the start point in the layer's own
            // coordinates.
            go.transform.parent = uiGfxLayer.transform;

            if (!go.activeSelf)
            {
                go.SetActive(true);
            }

            go.transform.localScale = Vector2.one;
            go.transform.localPosition = startPos;

            var twr = StraightPathTweener.Begin(go, timeToFly, startPos, endPos);
            twr.onComplete = () =>
            {
                if (onFinish != null)
                {
                    onFinish(go);
                }
            };
        }

        private static void FlyCurvePath(GUIFightGFXLayer uiGfxLayer,
            GameObject go, Vector2 startPos, Vector2 endPos, float timeToFly, Action<GameObject> callback = null)
        {
            var midPos = CalcMidPos(startPos, endPos);

            go.transform.parent = uiGfxLayer.transform;
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }

            go.transform.localScale = Vector2.one;
            go.transform.localPosition = startPos;

            var twr = BeizerPathTweener.Begin(go, timeToFly, startPos, midPos, endPos);
            twr.onComplete = () =>
            {
                if (callback != null)
                {
                    callback(go);
                }
            };
        }

        private static Vector2 CalcMidPos(Vector2 startPos, Vector2 endPos)
        {
            var midPos = (startPos + endPos)/2;
            // Each axis is shifted by Rand.Random() * 350 - 175: a value of 0.5 leaves it on the
            // midpoint, and 0 pulls it 175 units back.
            midPos += new Vector2(Rand.Random() * RandomCircle - (RandomCircle/2),
                Rand.Random() * RandomCircle - (RandomCircle/2));
            return midPos;
        }
    }
}
