using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix
{
  public static class Algorithm
  {
    /// <summary>
    /// 在一个价值和重量已知的物品的集合中，用动态规划算法求出最佳的物品子集，使得在不超过给定的总重量和总数量的情况下，
    /// 物品子集的总价值最大。不可以把物品切割成有重量和价值的小块,目前此项限制在 我们的项目中不存在。
    /// </summary>
    /// <typeparam name="T">theType of the objects</typeparam>
    /// <param name="objects">objects to choose from</param>
    /// <param name="values">function for getting the value of object</param>
    /// <param name="weights">function for getting the weight of object</param>
    /// <param name="maxNumber">max number of items</param>
    /// <param name="maxWeight">max weight that can be used</param>
    /// <returns>chosen objects</returns>
    public static List<T> MaxNumberZeroOneKnapsack<T>(
      IList<T> objects, Func<T, float> values, Func<T, int> weights, int maxNumber, int maxWeight)
    {
      // Tables are indexed [objects considered, weight budget, item budget]. Row 0 and item budget
      // 0 stay at default 0, meaning no items and no value.
      int num = objects.Count;
      ThreeDimArray<float> value = new ThreeDimArray<float>(num + 1, maxWeight + 1, maxNumber + 1);
      ThreeDimArray<bool> change = new ThreeDimArray<bool>(num + 1, maxWeight + 1, maxNumber + 1);
      int cellWeight;
      // Time and memory grow as num * maxWeight * maxNumber. For example, 100 objects, weight 1000
      // and count 10 give 101*1001*11 = 1,112,111 cells per table.
      for (int i = 1; i <= num; i++)
      {
        // A negative weight counts as 0, so such an item uses only the count budget.
        cellWeight = Math.Max(0, weights(objects[i - 1]));
        for (int j = 0; j <= maxWeight; j++)
        {
          for (int l = 1; l <= maxNumber; l++)
          {
            if (j < cellWeight)
            {
              value[i, j, l] = value[i - 1, j, l];
              change[i, j, l] = false;
            }
            else
            {
              // A negative value counts as 0. With the strict test below, such an item is never
              // taken.
              float valOption1 = Math.Max(0, values(objects[i - 1])) + value[i - 1, j - cellWeight, l - 1];
              float valOption2 = value[i - 1, j, l];
              // Strict comparison: on a tie the item is left out and change stays false.
              if (valOption1 > valOption2)
              {
                value[i, j, l] = valOption1;
                change[i, j, l] = true;
              }
              else
              {
                value[i, j, l] = valOption2;
                change[i, j, l] = false;
              }
            }
          }
        }
      }

      //get solution
      List<T> result = new List<T>();
      // Walk back from the full budgets. Each taken object reduces the remaining weight and count.
      // The result is in reverse input order.
      int n = num;
      int currentWeight = maxWeight;
      int currentNum = maxNumber;
      while (n > 0)
      {
        if (change[n, currentWeight, currentNum])
        {
          result.Add(objects[n - 1]);
          currentWeight -= weights(objects[n - 1]);
          --n;
          --currentNum;
        }
        else
        {
          --n;
        }
      }
      return result;
    }

    /// <summary>
    /// 每类挑选一个，避免出现重复
    /// </summary>
    /// <param name="objects"> 要处理的原数据 </param>
    /// <param name="weights"> 权重 </param>
    /// <param name="types"> 挑选类型 </param>
    /// <param name="unKickedNum"> 被选中的数量 </param>
    /// <param name="usedTypes"> 被选中的种类 </param>
    /// <param name="usedCost"> 所用的权重(消耗) </param>
    /// <returns> 被挑选的原数据列表 </returns>
    public static IEnumerable<T> PickOutSurplusByAssignType<T>(IEnumerable<T> objects, Func<T, int> weights,
      Func<T, int> types, out int unKickedNum, out List<int> usedTypes, out int usedCost)
    {
      List<T> result = new List<T>();
      unKickedNum = 0;
      usedCost = 0;
      usedTypes = new List<int>();
      int type;
      foreach (T obj in objects)
      {
        // Type 0 or negative means untyped, and every untyped object is kept. A positive type is
        // kept only for its first object in enumeration order.
        type = Math.Max(0, types(obj));
        if (type == 0 || !usedTypes.Contains(type))
        {
          // unKickedNum always equals result.Count.
          ++unKickedNum;
          result.Add(obj);
          usedCost += weights(obj);
          if (type > 0)
          {
            usedTypes.Add(type);
          }
        }
      }
      return result;
    }
  }
}
