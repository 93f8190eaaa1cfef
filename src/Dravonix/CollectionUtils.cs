/*
 * Small list and array helpers, followed by singleton IEqualityComparer implementations for enum
 * and integer keys. Each comparer tests equality with == and derives the hash from the value's
 * integer form. The helpers return default(T) where plain indexing would throw, or refill and
 * resize lists in place. AllocClone ties these helpers to the TempList cache.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
  public static class CollectionUtils
  {
    /// <summary>
    /// Copies only the values, in the dictionary's enumeration order, into a list presized to
    /// Count.
    /// </summary>
    public static List<T> ToList<Key, T>(Dictionary<Key, T> dict)
    {
      var result = new List<T>(dict.Count);

      foreach (var pair in dict)
      {
        result.Add(pair.Value);
      }

      return result;
    }
    
    /// <summary>
    /// Overwrites every slot, walking from the last index down; an empty array is left unchanged.
    /// </summary>
    public static void Fill<T>(T[] array, T value)
    {
      for (var i = array.Length - 1; i >= 0; i--)
      {
        array[i] = value;
      }
    }

    /// <summary>
    /// Walks both dimensions in reverse and sets every cell of the rectangular array.
    /// </summary>
    public static void Fill<T>(T[,] array, T value)
    {
      for (var i = array.GetLength(0) - 1; i >= 0; i--)
      {
        for (var j = array.GetLength(1) - 1; j >= 0; j--)
        {
          array[i, j] = value;
        }
      }
    }
    
    /// <summary>
    /// Resize the List so that it has <paramref name="size"/> elements.
    /// </summary>
    /// <param name="size">New list count you want to have.</param>
    public static void Resize<T>(List<T> list, int size)
    {
      // Growing pads the list with default(T), for example null or 0; shrinking drops items from
      // the end.
      ResizeImpl(list, size, default(T));
    }

    public static void Copy<T>(List<T> from, List<T> to)
    {
      // The target is cleared before copying, so its old contents are lost even if from is empty.
      to.Clear();
      // Setting Capacity to the source count means the Add calls below never reallocate.
      to.Capacity = from.Count;

      foreach (var item in from)
      {
        to.Add(item);
      }
    }

    public static T[] ToArray<T>(List<T> list)
    {
      var result = new T[list.Count];

      for (var i = 0; i < list.Count; i++)
      {
        result[i] = list[i];
      }

      return result;
    }

    /// <summary>
    /// The result comes from the TempList cache, so the caller must Dispose it to return it to that
    /// cache.
    /// </summary>
    public static TempList<T> AllocClone<T>(List<T> dataDebuffs)
    {
      var result = TempList<T>.Alloc();
      Copy(dataDebuffs, result);
      return result;
    }
      
    public static T LastOrDefaultEx<T>(this List<T> list)
    {
      // Returns default(T) for a null or empty list instead of throwing.
      if (list == null || list.Count == 0)
      {
        return default(T);
      }
      return list[list.Count - 1];
    }
    
    public static T LastOrDefaultEx<T>(this T[] list)
    {
      if (list == null || list.Length == 0)
      {
        return default(T);
      }
      return list[list.Length - 1];
    }

    public static T GetItemEx<T>(this List<T> list, int index)
    {
      // Any index outside 0..Count-1, or a null list, yields default(T) instead of an exception.
      if (list == null || index < 0 || index >= list.Count)
      {
        return default(T);
      }
      return list[index];
    }
    
    public static T GetItemEx<T>(this T[] list, int index)
    {
      if (list == null || index < 0 || index >= list.Length)
      {
        return default(T);
      }
      return list[index];
    }

    private static void ResizeImpl<T>(List<T> list, int size, T defaultValue)
    {
      var prevSize = list.Count;
      // Capacity is raised once, to the exact target size, before the padding loop, so the list
      // grows by a single allocation.
      if (size > prevSize)
      {
        if (list.Capacity < size)
        {
          list.Capacity = size;
        }
        for (int i = prevSize; i < size; i++)
        {
          list.Add(defaultValue);
        }
      }

      if (size < prevSize)
      {
        // For example, Count 5 resized to 2 removes the 3 items at indices 2..4.
        list.RemoveRange(size, (prevSize - size));
      }
    }
  }

  public class CellStateEqualityComparer : Singleton<CellStateEqualityComparer>, IEqualityComparer<CellState>
  {
    public bool Equals(CellState x, CellState y)
    {
      return x == y;
    }
    
    public int GetHashCode(CellState obj)
    {
      return (int)obj;
    }
  }

  public class CellTypeEqualityComparer : Singleton<CellTypeEqualityComparer>, IEqualityComparer<CellType>
  {
    public bool Equals(CellType x, CellType y)
    {
      return x == y;
    }
    
    public int GetHashCode(CellType obj)
    {
      return (int)obj;
    }
  }

  public class DataCellPosEqualityComparer : Singleton<DataCellPosEqualityComparer>, IEqualityComparer<DataCellPos>
  {
    public bool Equals(DataCellPos x, DataCellPos y)
    {
      return x == y;
    }
    
    public int GetHashCode(DataCellPos obj)
    {
      // Combines row and column into one number; for example, Row 2 and Col 3 hash to 15.
      return obj.Row * 6 + obj.Col;
    }
  }

  public class Int32EqualityComparer : Singleton<Int32EqualityComparer>, IEqualityComparer<Int32>
  {
    public bool Equals(Int32 x, Int32 y)
    {
      return x == y;
    }
    
    public int GetHashCode(Int32 obj)
    {
      return obj;
    }
  }

  public class Int64EqualityComparer : Singleton<Int64EqualityComparer>, IEqualityComparer<Int64>
  {
    public bool Equals(Int64 x, Int64 y)
    {
      return x == y;
    }
    
    public int GetHashCode(Int64 obj)
    {
      // The cast keeps only the low 32 bits, so 2^32 + 5 hashes to 5, the same as 5.
      return (int)obj;
    }
  }

  public class MonsterPropertyChangeTypeEqualityComparer : Singleton<MonsterPropertyChangeTypeEqualityComparer>, IEqualityComparer<MonsterPropertyChangeType>
  {
    public bool Equals(MonsterPropertyChangeType x, MonsterPropertyChangeType y)
    {
      return x == y;
    }
    
    public int GetHashCode(MonsterPropertyChangeType obj)
    {
      return (int)obj;
    }
  }

  public class StyleJoinTypeEqualityComparer : Singleton<StyleJoinTypeEqualityComparer>, IEqualityComparer<StyleJoinType>
  {
    public bool Equals(StyleJoinType x, StyleJoinType y)
    {
      return x == y;
    }
    
    public int GetHashCode(StyleJoinType obj)
    {
      return (int)obj;
    }
  }

  public class SystemIconTypeEqualityComparer : Singleton<SystemIconTypeEqualityComparer>, IEqualityComparer<SystemIconType>
  {
    public bool Equals(SystemIconType x, SystemIconType y)
    {
      return x == y;
    }
    
    public int GetHashCode(SystemIconType obj)
    {
      return (int)obj;
    }
  }

  public class TutorialTypeEqualityComparer : Singleton<TutorialTypeEqualityComparer>, IEqualityComparer<TutorialType>
  {
    public bool Equals(TutorialType x, TutorialType y)
    {
      return x == y;
    }
    
    public int GetHashCode(TutorialType obj)
    {
      return (int)obj;
    }
  }

  public class UInt32EqualityComparer : Singleton<UInt32EqualityComparer>, IEqualityComparer<UInt32>
  {
    public bool Equals(UInt32 x, UInt32 y)
    {
      return x == y;
    }
    
    public int GetHashCode(UInt32 obj)
    {
      return (int)obj;
    }
  }

  public class stringEqualityComparer : Singleton<stringEqualityComparer>, IEqualityComparer<string>
  {
    public bool Equals(string x, string y)
    {
      return string.Equals(x, y);
    }
    
    public int GetHashCode(string obj)
    {
      // Throws on a null argument, since it calls GetHashCode on obj.
      return obj.GetHashCode();
    }
  }
}
