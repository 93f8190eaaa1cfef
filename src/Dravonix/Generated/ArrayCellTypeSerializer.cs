/*
 * Serializes a nullable CellType array to and from a binary stream as a presence flag, then a
 * 32-bit element count, then each element as its 32-bit integer value. Read must consume fields in
 * exactly the order Write produces them, and a false flag round-trips as null.
 */
using System;
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayCellTypeSerializer
    {
        public static CellType[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;

            CellType[] value = null;
            Int32 _len = o.ReadInt32();
            value = new CellType[_len];
            for (int i = 0; i < _len; i++)
            {
                value[i] = (CellType)o.ReadInt32();
            }
            return value;
        }

        public static void Write(BinaryWriter o, CellType[] value)
        {
            o.Write(value != null);

            if (value == null) return;

            Int32 _len = value.Length;
            o.Write(_len);

            for (int i = 0; i < _len; i++)
            {
                o.Write((Int32)value[i]);
            }
        }
    }
}
