/*
 * Base component for frame-driven tweens: each Update adds the frame's delta to the elapsed time
 * and asks the subclass to Sample, and when Sample reports done, onComplete runs and the component
 * disables itself. Begin resets the clock and re-enables it, so a reused component starts over.
 */
using System;
using UnityEngine;

namespace Dravonix.Unity
{
	public abstract class Tweener : MonoBehaviour
	{
		protected float time;
		protected float deltaTime;
		
		Transform trans;
		
		protected Tweener() {
		}

		public Action onComplete;

		protected void Begin() {
			this.time = 0;
			this.deltaTime = 0;
			this.enabled = true;
		}

		public void Stop() {
			this.enabled = false;
			// Clearing onComplete means a caller has to set it again after each Begin.
			this.onComplete = null;
		}

		protected static T GetOrAddComponent<T>(GameObject go) where T : Component
		{
			var c = go.GetComponent(typeof(T));
			if (c != null) {
				return c as T;
			}
			return go.AddComponent<T>();
		}

		protected Transform mTrans {
			get {
				if (this.trans == null) {
					this.trans = this.gameObject.transform;
				}
				return this.trans;
			}
		}

		protected abstract bool Sample();
		
		void Update() {
			this.deltaTime = Time.deltaTime;
			this.time += this.deltaTime;
			
			if (Sample()) {
				if (this.onComplete != null) {
					this.onComplete();
				}
				Stop();
			}
		}
	}
	
}
