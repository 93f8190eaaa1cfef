/*
 * Wraps a seeded generator and records, in a DataRandomState shared with GameData's local fight
 * data, the draw count and the current seed, so that Restore can resume the sequence.
 */
using System;

namespace Dravonix
{
    public class FightRandomMan:IRandomGenerator
    {
        private readonly IRandomCore gen = new GLibcRandomGen();
        private DataRandomState state;

        public void Start(int seed)
        {
            gen.SetSeed(seed);
            state = new DataRandomState();
            state.count = 0;
            state.curseed = seed;
            Bean<GameData>.Instance.localfight.randstate = state;
        }
			
        public void Restore(DataRandomState state)
        {
            gen.SetSeed(state.curseed);
            this.state = state;
            Bean<GameData>.Instance.localfight.randstate = state;
        }
			
        public int Random()
        {
            int ret = gen.Rand();
            state.count++;
            state.curseed = gen.GetSeed();
            return ret;
        }
			
        /// <summary>
        /// Reduces a draw modulo the range width and offsets it by min; when max &lt;= min it
        /// returns min without drawing.
        /// </summary>
        public int RandomIntRange(int min, int max)
        {
            if (max <= min) {
                return min;
            }

            int random = Random();
            return random % (max - min) + min;
        }
    }
}
