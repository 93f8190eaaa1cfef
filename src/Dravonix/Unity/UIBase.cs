/*
 * Caches this component's GameObject and Transform on first access, so subclasses read them
 * through the cached properties instead of querying the engine accessors each time.
 */
using UnityEngine;

namespace Dravonix.Unity{
	/// <summary>
	/// Base component that caches its GameObject and Transform.
	/// </summary>
    public class UIBase : MonoBehaviour
    {
        private GameObject	mGo;
        private Transform	mTrans;

        protected GameObject CachedGameObject {
            get {
                if (mGo == null) mGo = gameObject;
                return mGo;
            }
        }
        protected Transform CachedTransform {
            get {
                if (mTrans == null) mTrans = transform;
                return mTrans;
            }
        }
    }
}
