/*
 * Reads and writes an array of ConfCondition as a presence flag, an Int32 count, then each element
 * through Poli_ConfConditionSerializer in index order, so Read must consume exactly what Write
 * produced.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ArrayPoli_ConfConditionSerializer
    {
        /// <summary>
        /// The empty constructor holds no state; Read and Write are static and need no instance.
        /// </summary>
        public ArrayPoli_ConfConditionSerializer() { } // constructor
        public static ConfCondition[] Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            ConfCondition[] c = null;
            int count = o.ReadInt32();
            // A null array is one false byte, while an empty array is true plus a zero count and
            // reads back as an empty array, not null; a negative count makes this allocation
            // throw.
            c = new ConfCondition[count];
            for (int idx = 0; idx < count; ++idx) {
                c[idx] = Poli_ConfConditionSerializer.Read(o);
            }
            return c;
        }
        public static void Write(BinaryWriter o, ConfCondition[] c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            int count = c.Length;
            o.Write(count);
            for (int idx = 0; idx < count; ++idx){
                 Poli_ConfConditionSerializer.Write(o, c[idx]);
            }
        }
    }
}
