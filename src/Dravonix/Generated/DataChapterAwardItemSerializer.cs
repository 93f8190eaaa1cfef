/*
 * Converts a DataChapterAwardItem to and from a flag-prefixed record of ten 4-byte fields, the
 * last being the award type enum.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataChapterAwardItemSerializer
    {
        public DataChapterAwardItemSerializer()
        {
        }
        public static DataChapterAwardItem Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            // A present item is 41 bytes: flag 1 plus nine Int32 fields and the ChapterAwardType
            // stored as an Int32, read in exactly the order Write produced them.
            return new DataChapterAwardItem()
            {
                card_id = o.ReadInt32(),
                card_level = o.ReadInt32(),
                cash = o.ReadInt32(),
                dungeon_id = o.ReadInt32(),
                friendpoint = o.ReadInt32(),
                id = o.ReadInt32(),
                itemCount = o.ReadInt32(),
                itemId = o.ReadInt32(),
                money = o.ReadInt32(),
                type = (DataChapterAwardItem.ChapterAwardType)o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataChapterAwardItem d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            o.Write(d.card_id);
            o.Write(d.card_level);
            o.Write(d.cash);
            o.Write(d.dungeon_id);
            o.Write(d.friendpoint);
            o.Write(d.id);
            o.Write(d.itemCount);
            o.Write(d.itemId);
            o.Write(d.money);
            o.Write((int)d.type);
        }
    }
}
