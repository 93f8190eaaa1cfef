/*
 * Serializes a ConfAddCash as a presence byte, six Int32 fields and one string, with icon the only
 * field handed to StringSerializer.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfAddCashSerializer
    {
        public ConfAddCashSerializer() { } // constructor
        public static ConfAddCash Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfAddCash(){
                cash = o.ReadInt32(),
                discount = o.ReadInt32(),
                first_return = o.ReadInt32(),
                icon = StringSerializer.Read(o),
                id = o.ReadInt32(),
                normal_return = o.ReadInt32(),
                sale = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfAddCash c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            // Write follows Read's alphabetical field order; the six integers take 24 bytes, plus
            // the flag byte and whatever StringSerializer emits for icon.
            o.Write(c.cash);
            o.Write(c.discount);
            o.Write(c.first_return);
            StringSerializer.Write(o, c.icon);
            o.Write(c.id);
            o.Write(c.normal_return);
            o.Write(c.sale);
        }
    }
}
