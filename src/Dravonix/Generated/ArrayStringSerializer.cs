/*
 * Round-trips a string array as a bool presence flag, an Int32 length and the elements in index
 * order, each encoded by StringSerializer.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ArrayStringSerializer
    {
        public ArrayStringSerializer() { } // constructor
        public static string[] Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            string[] c = null;
            int count = o.ReadInt32();
            // Example: an array of "a" and "b" is written as true, count 2, then two
            // StringSerializer records; a null array writes only false and reads back as null.
            c = new string[count];
            for (int idx = 0; idx < count; ++idx) {
                c[idx] = StringSerializer.Read(o);
            }
            return c;
        }
        public static void Write(BinaryWriter o, string[] c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            int count = c.Length;
            o.Write(count);
            for (int idx = 0; idx < count; ++idx){
                 StringSerializer.Write(o, c[idx]);
            }
        }
    }
}
