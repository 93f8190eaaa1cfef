/*
 * Random helpers that all draw from one shared System.Random. They cover floats and ints,
 * selection by an index-weight array or a weight function, single-pass uniform selection, and
 * Fisher-Yates shuffles that either copy the input or work in place.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Dravonix
{
  public static class Rand
  {
    private static System.Random rand = new System.Random();

    public static float Random()
    {
      return (float)rand.NextDouble();
    }

    public static int RandomInt(int min = Int32.MinValue, int max = Int32.MaxValue)
    {
      // The upper bound is exclusive, so RandomInt(1, 4) returns 1, 2 or 3.
      return rand.Next(min, max);
    }

    /// <summary>
    /// 权重随机（x% 概率随机到此权重
    /// </summary>
    /// <param name="weight">权重向量（内部数据为绝对值）</param>
    /// <returns>随机结果数据下标</returns>
    public static int RandomSelectByWeight(int[] weight)
    {
      var rand = Random();
      if (weight == null || weight.Length == 0)
      {
        return -1;
      }

      if (rand < 0f || rand >= 1f)
      {
        LogMan.Warning("Rand.RandomSelectByWeight( rand={0}, weight ), rand should be in [0,1)", rand);
      }

      // Zero and negative weights add nothing to the total and can never be picked.
      var sum = weight.Sum(o => o > 0 ? o : 0);
      // Example: weights [2,0,3] give a sum of 5, and rand 0.5 gives select 2. Index 0 reaches
      // count 2, and 2 < 2 fails; index 1 is skipped; index 2 reaches count 5 and is returned.
      var select = (int)(rand * sum);

      var count = 0;
      for (var i = 0; i < weight.Length; i++)
      {
        if (weight[i] <= 0)
        {
          continue;
        }
        count += weight[i];

        if (select < count)
        {
          return i;
        }
      }

      // This is reached only when no weight is positive.
      return -1;
    }

    /// <summary>
    /// 权重随机（x% 概率随机到此权重
    /// </summary>
    /// <param name="elements">要随机的元素集合</param>
    /// <param name="weightGetter">获取权重的函数 </param>
    /// <returns>随机结果数据下标</returns>
    public static T RandomSelectByWeight<T>(this IEnumerable<T> elements, Func<T, int> weightGetter)
    {
      T result = default(T);
      float input = 0f;
      foreach (var element in elements)
      {
        var t = weightGetter(element);
        // The element replaces the current choice with probability t/(input+t), so by the end each
        // element has been chosen in proportion to its weight. An empty sequence returns
        // default(T).
        if ((t + input) * Random() > input)
        {
          result = element;
        }
        input += t;
      }
      return result;
    }

    /// <summary>
    /// 返回随机元素，O(n)时间复杂度
    /// </summary>
    /// <param name="elemets">collection</param>
    /// <typeparam name="T">type of elements</typeparam>
    /// <returns>random element</returns>
    public static T RandomSelect<T>(this IEnumerable<T> elemets)
    {
      int count = 1;
      T result = default(T);
      foreach (var elemet in elemets)
      {
        // The k-th element replaces the current choice with probability 1/k, so every element ends
        // up equally likely after one pass.
        if (rand.Next(count) == 0)
        {
          result = elemet;
        }
        ++count;
      }
      return result;
    }

    /// <summary>
    /// 随机返回列表中的元素，O(1)时间复杂度
    /// </summary>
    public static T RandomSelect<T>(this IList<T> elements)
    {
      if (elements.Count == 0)
      {
        return default(T);
      }
      return elements[rand.Next(elements.Count)];
    }

    /// <summary>
    /// 打乱顺序(O(n)时间复杂度)
    /// <remarks>这个是用Fisher-Yates Shuffle算法生成,肯定不是真随机</remarks>
    /// </summary>
    /// <param name="source">原序列，如果source为null，会抛出异常</param>
    /// <typeparam name="T">元素类型</typeparam>
    /// <returns>随机顺序的序列</returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static List<T> Shuffle<T>(this IEnumerable<T> source)
    {
      // The work is done on a copy, so the source is left unchanged; a null source throws
      // ArgumentNullException here.
      var list = source.ToList();

      for (int i = 0; i < list.Count - 1; i++)
      {
        // pos lies in i..Count-1, so an element can stay in place, and the positions before i are
        // already final.
        var pos = RandomInt(i, list.Count);
        if (i != pos)
        {
          var t = list[pos];
          list[pos] = list[i];
          list[i] = t;
        }
      }
      return list;
    }

    public static void ShuffleInPlace<T>(this IList<T> list)
    {
      for (int i = 0; i < list.Count - 1; i++)
      {
        var pos = RandomInt(i, list.Count);
        if (i != pos)
        {
          var t = list[pos];
          list[pos] = list[i];
          list[i] = t;
        }
      }
    }
  }
}
