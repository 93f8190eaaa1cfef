/*
 * Integer clamping and linear interpolation, with the position clamped to its range before it is
 * mapped.
 */
using System;

using Random = System.Random;

namespace Dravonix
{
  public class IntUtil
  {
    public static int Clamp(int val, int min, int max)
    {
      if (val < min)
      {
        return min;
      }
      if (val > max)
      {
        return max;
      }
      return val;
    }

    public static int Lerp(int valmin, int valmax, int posnow, int posmin, int posmax)
    {
      posnow = Clamp(posnow, posmin, posmax);
      if (posmin == posmax)
      {
        return valmin;
      }
      // Multiplying before dividing keeps precision, and integer division truncates. For example,
      // Lerp(0, 100, 5, 0, 10) gives 100*5/10 = 50, and Lerp(0, 10, 1, 0, 3) gives 3.
      return valmin + (valmax - valmin) * (posnow - posmin) / (posmax - posmin);
    }
  }
}
