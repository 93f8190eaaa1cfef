/*
 * Numeric helpers: generic clamping, clamped long interpolation, clamped array reads, integer
 * percentages, a 0..1 progress ratio, and a random permutation of 0..count-1.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
  public class MathUtil
  {
    public static T Clamp<T>(T val, T min, T max) where T : IComparable<T>
    {
      if (val.CompareTo(min) < 0)
      {
        return min;
      }
      if (val.CompareTo(max) > 0)
      {
        return max;
      }

      return val;
    }

    public static long LerpLong(long valmin, long valmax, long posnow, long posmin, long posmax)
    {
      posnow = Clamp(posnow, posmin, posmax);
      if (posmin == posmax)
      {
        return valmin;
      }
      else
      {
        // Works like IntUtil.Lerp on longs: (valmax-valmin) is multiplied first, and the division
        // then truncates.
        return valmin + (valmax - valmin) * (posnow - posmin) / (posmax - posmin);
      }
    }

    /// <summary>
    /// 根据Index获取一个数值，越界自动取边界值
    /// </summary>
    /// <param name="data">数据向量</param>
    /// <param name="index">下标</param>
    /// <typeparam name="T">数据类</typeparam>
    /// <returns>数据</returns>
    public static T VectorGetByClamp<T>(T[] data, int index)
    {
      if (index < 0)
      {
        // The array must not be empty; with an empty array both fallback reads throw.
        return data[0];
      }
      if (index >= data.Length)
      {
        return data[data.Length - 1];
      }
      return data[index];
    }

    /// <summary>
    /// 获取百分比修饰值
    /// </summary>
    /// <param name="baseValue">修饰基准</param>
    /// <param name="precent">修饰百分比</param>
    public static long GetPercent(long baseValue, long precent)
    {
      // The result truncates toward zero; for example, 250 at 30 gives 75, and 7 at 50 gives 3.
      return baseValue * precent / 100;
    }

    /// <summary>
    /// 获取进度条进度值
    /// </summary>
    public static float GetBarSliderValue(float lowValue, float highValue)
    {
      Global.Assert((Math.Abs(highValue) > 0.0001));
      float ret = lowValue / highValue;

      // For example, 3 of 4 gives 0.75; an overshoot such as 5 of 4 is clamped to 1.
      return Clamp(ret, 0, 1);
    }

    public static List<int> GetRandList(int count)
    {
      List<int> ori = new List<int>(count);
      List<int> rand = new List<int>(count);
      for (int i = 0; i < count; i++)
      {
        ori.Add(i);
      }
      int num = count;
      int randnum = 0;
      while (num > 0)
      {
        // RandomInt excludes its upper bound, so randnum falls in 1..num and indexes one of the
        // num remaining values.
        randnum = Rand.RandomInt(1, num + 1);
        rand.Add(ori[randnum - 1]);
        // The values are unique, so removing by value takes out exactly the picked entry; every
        // index ends up in the result exactly once.
        ori.Remove(ori[randnum - 1]);
        --num;
      }
      return rand;
    }

  }
}
