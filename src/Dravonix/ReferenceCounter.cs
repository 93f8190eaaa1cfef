/*
 * Counts per integer id. A missing id reads as 0, and Count() returns the sum over all ids.
 */
using System.Collections.Generic;

namespace Dravonix
{
  public class ReferenceCounter
  {
    private readonly Dictionary<int, int> count = new Dictionary<int, int>();

    public void AddCount(int id)
    {
      if (count.ContainsKey(id))
      {
        count[id]++;
      }
      else
      {
        count[id] = 1;
      }
    }

    public void DecCount(int id)
    {
      Global.Assert(count.ContainsKey(id));
      // Nothing stops a count going below zero, and ids whose count reaches zero stay in the
      // dictionary and still add to the total.
      count[id]--;
    }

    public int Count(int id)
    {
      if (!count.ContainsKey(id))
      {
        return 0;
      }
      return count[id];
    }

    public int Count()
    {
      int result = 0;
      foreach (var elem in count)
      {
        result += elem.Value;
      }
      return result;
    }
  }
}
