using System.Linq;
using System.Collections.Generic;

namespace Dravonix
{
    public class FightRandomUtils
    {
        /// <summary>
        /// Returns an index chosen with chance in proportion to its weight. The draw is below the
        /// total weight, and the loop stops at the entry whose weight takes it below zero. With no
        /// weight at all, index 0 is returned.
        /// </summary>
        public static int RandomSelect(IRandomGenerator random, List<int> weight)
        {
            var total = random.RandomIntRange(0, weight.Sum());
            var index = 0;
            for (var i = 0; i < weight.Count && total >= 0; i++)
            {
                total -= weight[i];
                index = i;
            }
            return total < 0 ? index : 0;
        }
        
        public static void Shuffle<T>(IRandomGenerator random, List<T> list)
        {
            // Fisher-Yates shuffle in place; j may equal i, so each element can stay where it is.
            for (var i = list.Count - 1; i > 0; --i)
            {
                var j = random.RandomIntRange(0, i + 1);
                if (i != j)
                {
                    var tmp = list[i];
                    list[i] = list[j];
                    list[j] = tmp;
                }
            }
        }
    }
}
