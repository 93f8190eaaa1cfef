/*
 * Converts a ConfTopListBonus to and from a binary stream as a presence flag, nine 32-bit integers
 * and one nested level range, in one shared order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfTopListBonusSerializer
    {
        /// <summary>
        /// The object initializer assigns its members in written order, so this list is the byte
        /// order. Moving a line here without the same move in Write shifts every later field.
        /// </summary>
        public static ConfTopListBonus Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfTopListBonus
            {
                card_id = o.ReadInt32(),
                card_level = o.ReadInt32(),
                cash = o.ReadInt32(),
                friendpoint = o.ReadInt32(),
                id = o.ReadInt32(),
                item_count = o.ReadInt32(),
                item_id = o.ReadInt32(),
                level_range = ConfLevelRangeSerializer.Read(o),
                medal = o.ReadInt32(),
                money = o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfTopListBonus d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.card_id);
            o.Write(d.card_level);
            o.Write(d.cash);
            o.Write(d.friendpoint);
            o.Write(d.id);
            o.Write(d.item_count);
            o.Write(d.item_id);
            // level_range sits between item_id and medal and writes its own nested flag, so it
            // must be read at that same point or medal and money come from the wrong bytes.
            ConfLevelRangeSerializer.Write(o, d.level_range);
            o.Write(d.medal);
            o.Write(d.money);
        }
    }
}
