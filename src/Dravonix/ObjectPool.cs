using System.Collections.Generic;

namespace Dravonix
{
  /// <summary>
  /// A general class for managing object pools of a certain type.
  /// <remarks>
  /// Use ObjectPool.Alloc() to request an instance(If there are unused objects in the pool, the objects are 
  /// taken; otherwise a new one is created), then use ObjectPool.Dealloc() to return the ojbect back to pool. 
  /// </remarks>
  /// </summary>
  /// <typeparam name="T">The type of object to be pooled.</typeparam>
  public class ObjectPool<T> where T : class, new()
	{
    /// <summary>
    /// One static stack per T, shared by every caller and never capped, so every returned object
    /// stays cached.
    /// </summary>
    private static readonly Stack<T> cache = new Stack<T>();

		public static T Alloc()
		{
      if (cache.Count > 0)
			{
        return cache.Pop();
      }

      return new T();
    }

		/// <summary>
		/// Objects are pushed unchanged. Callers reset state before reuse and must not return one
		/// object twice, or two Allocs would share it.
		/// </summary>
		public static void Dealloc(T t)
		{
      if (t != null)
			{
        cache.Push(t);
      }
    }
  }
}
