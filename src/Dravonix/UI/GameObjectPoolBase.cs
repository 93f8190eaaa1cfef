/*
 * Abstract pool that keeps idle GameObjects on a stack and counts how many are handed out.
 * Subclasses supply Clone and Destroy. Alloc reuses a free object or clones a new one. Dealloc
 * pushes an object back. Release destroys the idle objects and resets the counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Dravonix.UI
{
	public abstract class GameObjectPoolBase
	{
		protected readonly Stack<GameObject> free = new Stack<GameObject>();
		protected int used = 0;
		protected int maxUseCount = 0;

		protected GameObjectPoolBase(int preserveCount=0)
    	{
			if (preserveCount > 0) 
			{
				Preserve (preserveCount);
			}
    	}

		protected abstract GameObject Clone();

		protected abstract void Destroy(GameObject obj);


		public int Count
		{
			get { return free.Count + used; }
		}

		public int MaxUseCount
		{
			get{return maxUseCount;}
		}

		virtual public GameObject Alloc()
		{
			GameObject obj = null;
			// Popped entries that compare equal to null, such as objects destroyed while idle, are
			// discarded with a warning.
			while(free.Count > 0) 
			{
				obj = free.Pop();
				if( obj != null ) 
				{
					break;
				}
				Debug.LogWarning("Found destroyed object in pool");
			}
			if(obj == null) 
			{
				obj = Clone();
			}

			if (obj != null) {
				++used;

				// maxUseCount records the highest number of objects out at once.
				if (used > maxUseCount) {
					maxUseCount = used;
				}
			}

			return obj;
		}

		virtual public void Dealloc(GameObject obj)
		{
			if(obj == null) 
			{
				return;
			}
			free.Push(obj);
			--used;
		}
		
		virtual public void Release()
		{
			foreach(GameObject obj in free) 
			{
				Destroy(obj);
			}
			used = 0;
			free.Clear();
		}
		
		protected void Preserve(int count)
		{
			// The loop starts at Count, so Preserve only tops the pool up to count. With Count 2,
			// Preserve(5) clones 3 objects.
			for (int i = Count; i < count; ++i) {
				GameObject obj = Clone();
				obj.SetActive(false);
				free.Push(obj);
			}
		}
	}
}
