/*
 * Extension and helper methods for Unity GameObjects and Transforms: recursive layer changes and
 * child lookup, reparenting and cloning with reset transforms, coordinate conversion between
 * transforms, and delayed or scoped destruction or return to a GameObjectPool. Delayed actions run
 * as coroutines through Co.Start and check the object again when they resume, since it may have
 * been destroyed while waiting. AutoDestroy and AutoDelloc wrap the same release actions in
 * IDisposable objects, so a using block releases the object when it exits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix.UI;
using Dravonix;
using System.Collections;

namespace Dravonix.Unity
{
    public static class GameObjectUtil
    {
        public static void ChangeLayer(this GameObject gameObject, string layerName)
        {
            // NameToLayer gives -1 for an unknown name, which is passed on unchanged.
            int layerId = LayerMask.NameToLayer(layerName);
            ChangeLayer(gameObject, layerId);
        }

        /// <summary>
        /// Depth-first: sets this object's layer, then each child's subtree in index order.
        /// </summary>
        public static void ChangeLayer(this GameObject gameObject, int layerId)
        {
            gameObject.layer = layerId;
            Transform transform = gameObject.transform;
            for (int i = 0; i < transform.childCount; ++i)
            {
                Transform child = transform.GetChild(i);
                ChangeLayer(child.gameObject, layerId);
            }
        }

        public static void ClearAllChild(this GameObject go)
        {
            var count = go.transform.childCount;
            // Destroy is deferred to the end of the frame, so the children stay attached and
            // childCount does not change during this loop.
            for (int i = count - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(go.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Returns go at once so calls can be chained; WaitForSeconds counts scaled game time, so
        /// the delay stretches when Time.timeScale is below 1.
        /// </summary>
        public static GameObject DeferredDestroy(this GameObject go, float delayInSeconds)
        {
            Co.Start(_DeferredDestory(go, delayInSeconds));
            return go;
        }

        /// <summary>
        /// Does nothing when either argument is null; even with a delay of 0 the dealloc happens
        /// from the coroutine after its wait, not inside this call.
        /// </summary>
        public static GameObject DeferredDelloc(this GameObject go, UI.GameObjectPool pool, float delayInSeconds = 0)
        {
            if (go != null && pool != null)
            {
                Co.Start(_DeferredDelloc(go, delayInSeconds, pool));
            }
            return go;
        }

        /// <summary>
        /// Polls once per frame until the object is inactive in the hierarchy, then returns it to
        /// the pool.
        /// </summary>
        public static GameObject DeferredDellocOnInactive(this GameObject go, UI.GameObjectPool pool)
        {
            if (go != null && pool != null)
            {
                Co.Start(_DeferredDellocOnInactive(go, pool));
            }
            return go;
        }

        /// <summary>
        /// Converts a point from origin's local space to relativeTo's local space by way of world
        /// space; e.g. posInOrigin zero gives origin's pivot as seen from relativeTo.
        /// </summary>
        public static Vector3 GetRelativePos(this Transform relativeTo, Transform origin, Vector3 posInOrigin)
        {
            Vector3 posInWorld = origin.TransformPoint(posInOrigin);
            return relativeTo.InverseTransformPoint(posInWorld);
        }

        /// <summary>
        /// Treats bounds as a rectangle centred on its pivot, sized by its localScale. The corner
        /// named leftBottom is offset left and up, and rightTop right and down, both in root's
        /// space. Each is measured from the matching viewport edge, plus padding, in left, top,
        /// right, bottom order. Example: scale 4x2 with the pivot at root's origin gives corners
        /// (-2,1) and (2,-1). A viewport with left -5, right 5, top 3 and bottom -3, with no
        /// padding, then gives Margin(3, 2, 3, 2).
        /// </summary>
        public static Margin GetMargin(Transform root, Transform bounds, NRect viewportRect, Margin padding = null)
        {
            if (padding == null)
            {
                padding = new Margin();
            }

            Vector3 leftBottmOrigin = GetRelativePos(root, bounds, Vector3.zero);
            Vector3 offset = Vector3.left * (bounds.localScale.x / 2) + Vector3.up * (bounds.localScale.y / 2);
            Vector3 leftBottom = leftBottmOrigin + offset;

            offset = Vector3.right * (bounds.localScale.x / 2) + Vector3.down * (bounds.localScale.y / 2);
            Vector3 rightTop = (leftBottmOrigin + offset);

            Margin result = new Margin(leftBottom.x - viewportRect.left + padding.left, viewportRect.top - leftBottom.y + padding.top, viewportRect.right - rightTop.x + padding.right, rightTop.y - viewportRect.bottom + padding.bottom);
            return result;
        }

        //it's an non-named wrapper so that scene creating DynamicButton prefabs won't have tons of null gameobject reference.
        public static GameObject CloneAt(this GameObject proto, Transform parent, bool preserveLocalScale = false)
        {
            // The clone is made at the world origin and then parented. Setting parent keeps world
            // values, so scale and local position are set afterwards to place it at the parent's
            // origin.
            var localScale = proto.transform.localScale;
			var ret = UnityEngine.Object.Instantiate(proto, Vector3.zero, Quaternion.identity) as GameObject;
            ret.transform.parent = parent;
            ret.transform.localScale = preserveLocalScale ? localScale : Vector3.one;
            ret.transform.localPosition = Vector3.zero;
            return ret;
        }

        /// <summary>
        /// Assigning transform.parent keeps world position, rotation and scale. So the preserve
        /// branch saves the local values first and restores them under the new parent, and the
        /// other branch resets them to identity; a null go returns null.
        /// </summary>
        public static GameObject SetParent(GameObject go, Transform parent, bool preserveLocalTransform = false)
        {
            if (go == null)
            {
                return null;
            }
            var transform = go.transform;
            if (preserveLocalTransform)
            {
                var scale = transform.localScale;
                var offset = transform.localPosition;
                var rotation = transform.localRotation;
                transform.parent = parent;
                transform.localScale = scale;
                transform.localRotation = rotation;
                transform.localPosition = offset;
                return go;
            }
            else
            {
                transform.parent = parent;
                transform.localScale = Vector3.one;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                return go;
            }
        }

        /// <summary>
        /// Checks direct children first. It then searches each child's whole subtree in index
        /// order, so a direct child wins over any deeper match.
        /// </summary>
        public static Transform FindDescendantTransform(Transform transform, string childName)
        {
            Transform result = transform.FindChild(childName);
            if (result != null)
            {
                return result;
            }
			for (int i = 0, c = transform.childCount; i < c; ++i)
            {
                Transform child = transform.GetChild(i);
                Transform deepResult = FindDescendantTransform(child,childName);
                if (deepResult)
                {
                    return deepResult;
                }
            }
            return null;
        }

        /// <summary>
        /// Only direct children are searched; the result is null when no child has that name or
        /// when the child lacks a T.
        /// </summary>
        public static T FindChildComponent<T>(this Transform transform, string childName) where T : Component
        {
            Transform result = transform.FindChild(childName);
            if (result != null)
            {
                return result.GetComponent<T>();
            }
            return null;
        }

        public static void RemoveFromParent(GameObject go)
        {
            // Unity's bool conversion is false for destroyed objects, so a destroyed go is
            // skipped.
            if (go && go.transform)
            {
                go.transform.parent = null;
            }
        }

        static IEnumerator _DeferredDestory(GameObject go, float delayInSeconds)
        {
            yield return new WaitForSeconds(delayInSeconds);
            // The object may have been destroyed during the wait; Unity's bool check catches that.
            if (go)
            {
                UnityEngine.Object.Destroy(go);
            }
        }

        static IEnumerator _DeferredDelloc(GameObject go, float delayInSeconds, UI.GameObjectPool pool)
        {
            yield return new WaitForSeconds(delayInSeconds);
            if (go != null && pool != null)
            {
                pool.Dealloc(go);
            }
        }

        static IEnumerator _DeferredDellocOnInactive(GameObject go, UI.GameObjectPool pool)
        {
            // Yielding null resumes the check on the next frame.
            while (go.activeInHierarchy)
            {
                yield return null;
            }
            if (pool != null)
            {
                pool.Dealloc(go);
            }
        }

        /// <summary>
        /// Destroy runs when the returned object is disposed; Unity's overloaded != skips a null or
        /// already destroyed obj.
        /// </summary>
        public static IDisposable AutoDestroy(this UnityEngine.Object obj)
        {
            return new AutoDestroyObject(obj);
        }

        /// <summary>
        /// dealloc the gameobject automatically when dipose.
        /// </summary>
        public static IDisposable AutoDelloc(this GameObject obj, GameObjectPool pool)
        {
            return new AutoDellocObject(obj, pool);
        }

        /// <summary>
        /// Collects names up the parent chain and reverses them, e.g. Hand under Arm under Body
        /// gives "Body/Arm/Hand".
        /// </summary>
        public static string GetTrasformPath(Transform transform)
        {
            List<string> walked = new List<string>();
            while (transform != null)
            {
                walked.Add(transform.name);
                transform = transform.parent;
            }
            return string.Join("/", Enumerable.Reverse(walked).ToArray());
        }

        class AutoDestroyObject : IDisposable
        {
            public AutoDestroyObject(UnityEngine.Object obj)
            {
                this.obj = obj;
            }

            public void Dispose()
            {
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
            }
            readonly UnityEngine.Object obj;
        }

        class AutoDellocObject : IDisposable
        {
            public AutoDellocObject(GameObject obj, GameObjectPool pool)
            {
                this.obj = obj;
                this.pool = pool;
            }

            public void Dispose()
            {
                if (obj != null && pool != null)
                {
                    pool.Dealloc(obj);
                }
            }
            readonly GameObject obj;
            readonly GameObjectPool pool;
        }
    }
}
