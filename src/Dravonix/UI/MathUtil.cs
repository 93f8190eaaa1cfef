/*
 * Clamps an int to min..max, testing the lower bound first.
 */
namespace Dravonix.UI
{
	public class MathUtil
	{
		public static int Clamp(int val, int min, int max)
		{
			if (val < min)
				return min;
			if (val > max)
				return max;
			return val;
		}
	}
}
