using System;
using System.Collections.Generic;

namespace Dravonix
{
  /// <summary>
  /// A class just used to avoid repeatedly allocating lists with the same type &amp; size..
  /// <remarks>
  /// Use TempList.Alloc() to get a temp list whenever you would typically write new List&lt;T&gt;().
  /// When you are done with the list you need to call .Dispose(); a using statement does this automatically.
  /// This tells it that we're done with it and it should be returned to the cache.
  /// </remarks>
  /// </summary>
  public class TempList<T>: List<T>, IDisposable
  {
    // The cache size.
    private const int CacheSize = 16;
    
    // The list cache.
    private static readonly TempList<T>[] Cache = new TempList<T>[CacheSize];
    
    // How many cached lists we have.
    private static int cacheIndex = 0;
    
    /// <summary>
    /// The cache is static per T and unsynchronized, so Alloc and Dispose belong on one thread.
    /// </summary>
    public TempList() { }

    /// <summary>
    /// Will return a temporary list if one has already been allocated, else it will allocate a new one.
    /// When you are done with the list you need to call <see cref="Dispose()"/>. 
    /// <see cref="Dispose()"/> is called automatically in a using statement.
    /// The idea is to reduce memory allocations.
    /// If caller does not call <see cref="Dispose()"/>, the list is not returned to the cache.
    /// </summary>
    public static TempList<T> Alloc()
    {
      // if we have one in the cache already, return it
      if (cacheIndex > 0)
      {
        --cacheIndex;
        return Cache[cacheIndex];
      }
      // nothing in the cache, so create a new one
      return new TempList<T>();
    }

    /// <summary>
    /// Calling Dispose twice caches the same list twice, so two later Allocs would share it.
    /// </summary>
    public void Dispose()
    {
      // clear this list
      Clear();

      // and stick it back in the cache if there's an empty space
      if (cacheIndex < Cache.Length)
      {
        // Once 16 lists are cached, further disposed lists are dropped for the garbage collector.
        Cache[cacheIndex] = this;
        ++cacheIndex;
      }
    }
  }
}
