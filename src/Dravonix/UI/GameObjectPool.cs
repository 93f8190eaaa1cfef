/*
 * Pools clones of one prototype GameObject and adds optional callbacks to the base pool's stack of
 * free objects. Clone instantiates the prototype and then runs OnClone. Alloc runs OnAlloc after
 * the base pool reuses or clones an object. Dealloc runs OnDelloc before the object goes back onto
 * the free stack. The one-argument constructor activates objects on alloc and deactivates them on
 * dealloc. The five-argument constructor takes every callback explicitly and can pre-fill the free
 * stack.
 */
using UnityEngine;

using System;

namespace Dravonix.UI
{
    public class GameObjectPool : GameObjectPoolBase
    {
        [HideInInspector]
        public Action<GameObject> OnClone;
        [HideInInspector]
        public Action<GameObject> OnAlloc;
        [HideInInspector]
        public Action<GameObject> OnDelloc;


        public GameObject prototype;
        public string name;

        public static void SetActive(GameObject obj)
        {
            obj.SetActive(true);   
        }
        public static void SetInActive(GameObject obj)
        {
            obj.SetActive(false);   
        }

        /// <summary>
        /// The base constructor runs with a preserve count of 0, so no clone is made before the
        /// prototype is assigned. A null prototype throws ArgumentNullException.
        /// </summary>
        public GameObjectPool(GameObject prototype )
            : base()
        {

            if ( prototype == null )
                throw new ArgumentNullException("prototype");
                        
            this.prototype = prototype;
            this.name = prototype.name;

            OnClone = null;
            OnAlloc = SetActive;
            OnDelloc = SetInActive;
        }

        /// <summary>
        /// This constructor does no null check, so a null prototype fails when its name is read.
        /// </summary>
        public GameObjectPool(GameObject prototype, int reserve, Action<GameObject> onClone, Action<GameObject> onAlloc, Action<GameObject> onDelloc)
            : base()
        {
            this.prototype = prototype;
            this.name = prototype.name;

            OnClone = onClone;
            OnAlloc = onAlloc;
            OnDelloc = onDelloc;

            // Preserve has to run after the fields are set, because Clone reads prototype and
            // OnClone. An empty pool given reserve 3 clones 3 objects; each one gets OnClone and
            // is then deactivated.
            if (reserve > 0)
            {
                Preserve(reserve);
            }
        }

        public bool CheckPrototype()
        {
            return prototype != null;
        }

        override public UnityEngine.GameObject Alloc()
        {
            GameObject go = base.Alloc();

            // OnAlloc is skipped when the base returns null, which happens when Clone fails
            // because the prototype is gone.
            if (go != null && this.OnAlloc != null)
            {
                this.OnAlloc (go);
            }

            return go;
        }

        override public void Dealloc(UnityEngine.GameObject obj)
        {
            // The callback runs before the object is pushed back. A null object gets no callback,
            // and the base also ignores it.
            if( obj != null && OnDelloc != null )
            {
                this.OnDelloc (obj);
            }

            base.Dealloc(obj);
        }

        override protected GameObject Clone()
        {
            // Unity's equality overload makes a destroyed prototype compare equal to null here as
            // well.
            if (this.prototype == null) {
                Debug.LogError ("Clone failed :" + this.name);
                return null;            
            }
            GameObject go = UnityEngine.Object.Instantiate(this.prototype) as UnityEngine.GameObject;

            if (go != null && this.OnClone != null) {
                this.OnClone (go);
            }

            return go;
        }

        /// <summary>
        /// Release calls this for each idle object.
        /// </summary>
        override protected void Destroy(UnityEngine.GameObject obj)
        {
            UnityEngine.Object.Destroy (obj);
        }
    }
}
