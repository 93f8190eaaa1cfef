/*
 * Writes and reads a ConfAwardChapter reward row as a presence byte followed by nine Int32 fields
 * in alphabetical order of name, so a non-null record is always 37 bytes (1 + 9 × 4).
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfAwardChapterSerializer
    {
        public ConfAwardChapterSerializer() { } // constructor
        public static ConfAwardChapter Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            // With every field a fixed-width Int32, a record spans 37 bytes after a true flag and
            // only 1 byte when the flag is false.
            return new ConfAwardChapter(){
                card_id = o.ReadInt32(),
                card_level = o.ReadInt32(),
                cash = o.ReadInt32(),
                dungeon_id = o.ReadInt32(),
                friendpoint = o.ReadInt32(),
                id = o.ReadInt32(),
                item_count = o.ReadInt32(),
                item_id = o.ReadInt32(),
                money = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfAwardChapter c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            // The write order must match Read's initializer; swapping, say, cash and card_level
            // would silently exchange their values on load rather than fail.
            o.Write(c.card_id);
            o.Write(c.card_level);
            o.Write(c.cash);
            o.Write(c.dungeon_id);
            o.Write(c.friendpoint);
            o.Write(c.id);
            o.Write(c.item_count);
            o.Write(c.item_id);
            o.Write(c.money);
        }
    }
}
