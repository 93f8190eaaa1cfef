/*
 * Keeps one lazily created T per thread; Instance stays null on a thread until CreateInstance has
 * been called on that thread, and OnInit is never called from here.
 */
using System;


namespace Dravonix {
	public abstract class Bean<T> : IBeanType where T : Bean<T>, new()
	{
		[ThreadStatic]
		private static T instance;

		protected Bean() { }

		public static T Instance
		{
			get {return instance;}
		}

		public static T CreateInstance()
		{
			T obj = Bean<T>.instance;
			if(obj == null)
			{
				obj = new T();
				Bean<T>.instance = obj;
			}
			return obj;
		}

		public virtual void OnInit()
		{
		}
	}
}
