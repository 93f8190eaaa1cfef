/*
 * Serializes a ConfAwardDay as a presence byte and nine Int32 fields in alphabetical order, giving
 * 37 bytes per non-null record and 1 byte for null.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfAwardDaySerializer
    {
        public ConfAwardDaySerializer() { } // constructor
        public static ConfAwardDay Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfAwardDay(){
                card_id = o.ReadInt32(),
                card_level = o.ReadInt32(),
                cash = o.ReadInt32(),
                day = o.ReadInt32(),
                friendpoint = o.ReadInt32(),
                id = o.ReadInt32(),
                item_count = o.ReadInt32(),
                item_id = o.ReadInt32(),
                money = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfAwardDay c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.card_id);
            o.Write(c.card_level);
            o.Write(c.cash);
            // Any Int32, including zero or negative day values, is written as-is; no range check
            // happens in either direction.
            o.Write(c.day);
            o.Write(c.friendpoint);
            o.Write(c.id);
            o.Write(c.item_count);
            o.Write(c.item_id);
            o.Write(c.money);
        }
    }
}
