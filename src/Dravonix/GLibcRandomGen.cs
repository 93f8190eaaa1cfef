using System;

namespace Dravonix
{
        /// <summary>
        /// GLIBC random generator implementation. (Non-reentrant version.)
        /// See man random, and the commented code in glibc random.c.
        /// This class can be used in place of the default .net System.Random,
        /// to obtain better portability. We need portability among:
        /// Windows, Linux, iOS, Android...
        /// We need the same pseudo-random generator algorithm in any platform,
        /// hence the algorithm shouldn't depend on platform-specific
        /// implementation.
        /// </summary>
        public class GLibcRandomGen : IRandomCore
        {
                private uint seed = 1;

                /// <summary>
                /// The sign bit is masked off, so the stored seed always fits 31 bits and GetSeed
                /// never returns a negative.
                /// </summary>
                public void SetSeed(int newseed)
                {
                        seed = (uint) (newseed & int.MaxValue);
                }

                public int GetSeed()
                {
                        return (int) seed;
                }

                public int Rand()
                {
                        // The uint product wraps modulo 2^32, and the mask then keeps the low 31
                        // bits. Every platform gets the same sequence of values from 0 to
                        // int.MaxValue.
                        seed = ((seed * 1103515245) + 12345) & 0x7fffffff;
                        return (int) seed;
                }
        }
}
