/*
 * Round-trips a ConfAwardSign as a presence byte followed by twelve fields in alphabetical order:
 * eleven Int32 values and the show_real_icon flag.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfAwardSignSerializer
    {
        public ConfAwardSignSerializer() { } // constructor
        public static ConfAwardSign Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfAwardSign(){
                card_id = o.ReadInt32(),
                card_level = o.ReadInt32(),
                cash = o.ReadInt32(),
                day = o.ReadInt32(),
                friendpoint = o.ReadInt32(),
                id = o.ReadInt32(),
                item_count = o.ReadInt32(),
                item_id = o.ReadInt32(),
                money = o.ReadInt32(),
                month = o.ReadInt32(),
                show_real_icon = o.ReadBoolean(),
                year = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfAwardSign c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.card_id);
            o.Write(c.card_level);
            o.Write(c.cash);
            o.Write(c.day);
            o.Write(c.friendpoint);
            o.Write(c.id);
            o.Write(c.item_count);
            o.Write(c.item_id);
            o.Write(c.money);
            o.Write(c.month);
            // Write(bool) emits 0 or 1 and ReadBoolean treats any non-zero byte as true, so this
            // flag reads back as written.
            o.Write(c.show_real_icon);
            o.Write(c.year);
        }
    }
}
