/*
 * Scene helpers. LocateRootComponent returns the first loaded component of a type, or logs an
 * error and returns null when there is none. CameraToCameraPoint maps a world point seen by one
 * camera to the world point at the same screen position in another.
 */
using System.Linq;
using UnityEngine;
using Dravonix;

namespace Dravonix.Unity
{
    class SceneUtil
    {
        public SceneUtil()
        {
        }

        public static T LocateRootComponent<T>() where T : Component
        {
            // FindObjectsOfTypeAll includes inactive objects and assets such as prefabs, so the
            // first result need not be in the scene.
            var all = Resources.FindObjectsOfTypeAll(typeof(T)).OfType<T>();
            if (all.Any())
            {
                return all.First();
            }
            else
            {
                LogMan.Error("Cannot find root component " + typeof(T));
                return null;
            }
        }

        public static Vector3 CameraToCameraPoint(Camera sourceCamera, Camera targetCamera, Vector3 worldPositionInSource)
        {
            // The screen point's z is the distance from the source camera, and ScreenToWorldPoint
            // uses it as the depth in front of the target camera.
            Vector3 screenPoint = sourceCamera.WorldToScreenPoint(worldPositionInSource);
            return targetCamera.ScreenToWorldPoint(screenPoint);
        }
    }
}
