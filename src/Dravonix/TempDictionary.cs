using System;
using System.Collections.Generic;

namespace Dravonix
{
  /// <summary>
  /// A class just used to avoid repeatedly allocating dictionaries with the same type &amp; size..
  /// </summary>
  public class TempDictionary<TK, TV> : Dictionary<TK, TV>, IDisposable
  {
    // The cache size.
    private const int CacheSize = 16;

    public TempDictionary(IEqualityComparer<TK> comparer) : base(comparer)
    { 
    }
    // The dictionary cache.
    private static readonly TempDictionary<TK, TV>[] Cache = new TempDictionary<TK, TV>[CacheSize];

    // How many cached dictionaries we have
    private static int cacheIndex = 0;

    /// <summary>
    /// Only the most recently disposed dictionary is checked. If its comparer differs, a new one is
    /// made even when a match sits lower in the cache.
    /// </summary>
    public static TempDictionary<TK,TV> Alloc(IEqualityComparer<TK> comparer)
    {
      // if we have one in the cache already, return it
      if (cacheIndex > 0 && Equals(Cache[cacheIndex - 1].Comparer, comparer ?? EqualityComparer<TK>.Default))
      {
        cacheIndex--;
        return Cache[cacheIndex];
      }
      // nothing in the cache, so create a new one
      return new TempDictionary<TK, TV>(comparer);
    }

    /// <summary>
    /// At most 16 are kept and extras are dropped. Using the dictionary after Dispose would share
    /// it with the next Alloc.
    /// </summary>
    public void Dispose()
    {
      // clear this dictionary
      Clear();

      // and stick it back in the cache if there's an empty space
      if (cacheIndex < Cache.Length)
      {
        Cache[cacheIndex] = this;
        cacheIndex++;
      }
    }
  }
}
