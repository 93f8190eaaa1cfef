/*
 * A dictionary that stores its values as object but hands them back typed as TV through an "as"
 * cast. Through IObjectDictionary, loaders can add and enumerate entries without knowing TK or TV.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace Dravonix
{
  [Serializable]
  public class ObjectDictionary<TK, TV> : IObjectDictionary where TV : class
  {
    /// <summary>
    /// Values are kept as object, so entries added through the untyped path do not need to be TV
    /// instances.
    /// </summary>
    private readonly Dictionary<TK, object> dict;

    public ObjectDictionary()
    {
      this.dict = new Dictionary<TK, object>();
    }

    public ObjectDictionary(IDictionary<TK, object> src)
    {
      // The entries of src are copied; later changes to src do not show up here.
      this.dict = new Dictionary<TK, object>(src);
    }

    public ObjectDictionary(IEqualityComparer<TK> comparer)
    {
      this.dict = new Dictionary<TK, object>(comparer);
    }

    public ObjectDictionary(int size, IEqualityComparer<TK> comparer)
    {
      this.dict = new Dictionary<TK, object>(size, comparer);
    }

    ICollection IObjectDictionary.Keys
    {
      get { return GetDictionary().Keys; }
    }

    ICollection IObjectDictionary.Values
    {
      get { return GetDictionary().Values; }
    }

    IDictionaryEnumerator IObjectDictionary.GetEnumerator()
    {
      return ((IDictionary)dict).GetEnumerator();
    }

    public bool ContainsKey(TK key)
    {
      return dict.ContainsKey(key);
    }

    public TV this[TK key]
    {
      // A missing key gives null rather than KeyNotFoundException, and so does a stored value that
      // is not a TV.
      get { return dict.ContainsKey(key) ? (dict[key] as TV) : null; }
    }

    public IEnumerable<TV> Values
    {
      // Values that are not TV come out as null; nothing is filtered out.
      get { return dict.Values.Select(v => v as TV); }
    }

    public IEnumerator<KeyValuePair<TK, TV>> GetEnumerator()
    {
      foreach (var pair in dict)
        yield return new KeyValuePair<TK, TV>(pair.Key, pair.Value as TV);
    }

    public IEnumerable<TK> Keys
    {
      get { return this.dict.Keys; }
    }

    public int Count
    {
      get { return dict.Keys.Count; }
    }
    
    public void Add(TK key, TV value)
    {
      dict.Add(key, value);
    }

    public bool ContainsObjectKey(object key)
    {
      // Goes through the non-generic IDictionary, so a key that is not a TK returns false instead
      // of failing to compile.
      return GetDictionary().Contains(key);
    }

    public void AddObjectKeyAndValue(object key, object value)
    {
      // Through the non-generic IDictionary, a duplicate key or a key that is not a TK throws
      // ArgumentException.
      GetDictionary().Add(key, value);
    }

    public void Clear()
    {
      GetDictionary().Clear();
    }

    private IDictionary GetDictionary()
    {
      return dict;
    }
  }
}
