/*
 * Creates map region views from prefabs. The Prototype set is checked once when the creator is
 * built. Each CreateUIRegion call picks a prefab by region type, instantiates it under the given
 * parent at unit scale and the parent's origin, optionally routes its multi-touch events to a
 * shared target, and returns its GUIMapRegion component.
 */
using UnityEngine;
using System;
using System.ComponentModel;

namespace Dravonix.Unity
{
    public class GUIMapRegionCreator
    {
        public class Prototype
        {
            public GameObject regionMapNormal;
            public GameObject regionMapBoss;

            public void CheckValid()
            {
                Global.Assert(regionMapNormal != null);
                Global.Assert(regionMapBoss != null);
            }

            /// <summary>
            /// Only REGION_WORLD_MAP maps to a prefab here; any other type throws
            /// InvalidEnumArgumentException.
            /// </summary>
            public GameObject GetUIRegionPrototype(RegionType type)
            {
                switch (type)
                {
                    case RegionType.REGION_WORLD_MAP:
                        return regionMapNormal;
                }

                throw new InvalidEnumArgumentException();
            }
        }

        readonly Prototype prototypes;
        readonly GameObject multiTouchEventTarget;

        public GUIMapRegionCreator(Prototype prototypes,
                                   GameObject multiTouchEventTarget)
        {
            prototypes.CheckValid();
            this.prototypes = prototypes;
            this.multiTouchEventTarget = multiTouchEventTarget;
        }

        public GUIMapRegion CreateUIRegion(RegionType type, Transform parent)
        {
            Global.Assert(prototypes != null);
            var prototype = prototypes.GetUIRegionPrototype(type);
            var regionGo = (GameObject)UnityEngine.Object.Instantiate(prototype);
            regionGo.SetActiveEx(true);
            // Scale and position are set after parenting, so they are relative to the new parent
            // rather than the prefab's own values.
            regionGo.transform.parent = parent;
            regionGo.transform.localScale = Vector3.one;
            regionGo.transform.localPosition = Vector3.zero;

            if (multiTouchEventTarget != null)
            {
                // Reuses a dispatcher already on the prefab and adds one only when none exists, so
                // no duplicate is created.
                var multiTouchDispatcher = regionGo.GetComponent<UIMultiTouchDispatcher>()
                                        ?? regionGo.AddComponent<UIMultiTouchDispatcher>();
                multiTouchDispatcher.target = multiTouchEventTarget;
            }

            var region = regionGo.GetComponentEx<GUIMapRegion>(ErrorBehaviour.LogError);
            return region;
        }
    }
}
