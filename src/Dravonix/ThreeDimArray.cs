/*
 * A three-dimensional grid stored in one flat array, indexed in row-major order.
 */
using System;

namespace Dravonix
{
  public class ThreeDimArray<T>
  {
    private readonly int sizeI;
    private readonly int sizeJ;
    private readonly int sizeK;
    private readonly T[] arr;

    public ThreeDimArray(int i, int j, int k)
    {
      this.sizeI = i;
      this.sizeJ = j;
      this.sizeK = k;
      this.arr = new T[i * j * k];
    }

    public T this[int i, int j, int k]
    {
      get
      {
        if (i < 0 || i >= sizeI)
        {
          throw new IndexOutOfRangeException();
        }
        if (j < 0 || j >= sizeJ)
        {
          throw new IndexOutOfRangeException();
        }
        if (k < 0 || k >= sizeK)
        {
          throw new IndexOutOfRangeException();
        }
        // Example: with sizes 2, 3 and 4, [1,2,3] maps to 1*12 + 2*4 + 3 = 23.
        return arr[i * sizeJ * sizeK + j * sizeK + k];
      }
      // The setter skips the range checks; only the flat array's own bounds check applies to the
      // combined index.
      set { arr[i * sizeJ * sizeK + j * sizeK + k] = value; }
    }
  }
}
