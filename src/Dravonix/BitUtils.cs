/*
 * Counts and walks the set bits of a 64-bit mask. Count folds bit counts into ever wider fields in
 * place, and Each gives foreach a struct enumerator that yields one single-bit mask per set bit,
 * lowest first, stripping each bit from its own copy of the mask.
 */
namespace Dravonix
{
    public class BitUtils
    {
        public static BitEnumerator Each(ulong set)
        {
            return new BitEnumerator(set);
        }

        public static int Count(ulong set)
        {
            // Worked example: 0b1011 becomes 0b0110 after the first step (pair counts 1 and 2),
            // then 3 after the nibble step; the multiply adds every byte into the top byte, so the
            // result is 3, and zero gives 0.
            var bits = set;
            bits -= (bits >> 1) & 0x5555555555555555UL;
            bits = (bits & 0x3333333333333333UL) + ((bits >> 2) & 0x3333333333333333UL);
            bits = (bits + (bits >> 4)) & 0x0F0F0F0F0F0F0F0FUL;
            return (int)((bits * 0x0101010101010101UL) >> 56);
        }

        public struct BitEnumerator
        {
            private readonly ulong set;

            public BitEnumerator(ulong set)
            {
                this.set = set;
            }

            public Enumerator GetEnumerator()
            {
                return new Enumerator(set);
            }

            public struct Enumerator
            {
                private ulong set;
                private ulong current;

                public Enumerator(ulong set)
                {
                    this.set = set;
                    current = 0UL;
                }

                public bool MoveNext()
                {
                    current = ExtractFirst();
                    set ^= current;
                    return current != 0UL;
                }

                public ulong Current
                {
                    get
                    {
                        return current;
                    }
                }

                private ulong ExtractFirst()
                {
                    // set & (~set + 1) keeps only the lowest set bit, so 0b1100 gives 0b0100;
                    // MoveNext XORs it out, and an empty set yields 0, which ends the loop.
                    return set & (~set + 1UL);
                }
            }
        }
    }
}
