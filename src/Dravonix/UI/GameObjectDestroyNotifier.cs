/*
 * Invokes the OnObjectDestroy callback with itself when Unity destroys its GameObject, if any
 * callback is set.
 */
using System;
using UnityEngine;

namespace Dravonix.UI
{
    public class GameObjectDestroyNotifier : MonoBehaviour
    {
        public Action<GameObjectDestroyNotifier> OnObjectDestroy;

        void OnDestroy()
        {
            if (OnObjectDestroy != null)
            {
                OnObjectDestroy(this);
            }
        }
    }
}
