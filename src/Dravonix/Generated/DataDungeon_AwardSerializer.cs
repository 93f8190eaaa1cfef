/*
 * Converts a DataDungeon.Award to and from a flag-prefixed record of Int32 award amounts and ids
 * plus one Int64 card serial.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataDungeon_AwardSerializer
    {
        public DataDungeon_AwardSerializer()
        {
        }
        public static DataDungeon.Award Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            // A present award is 45 bytes: flag 1, five Int32 fields (20),
            // fullClearCardAwardSerial at 8, then four more Int32 fields (16).
            return new DataDungeon.Award()
            {
                card_exp = o.ReadInt32(),
                exp = o.ReadInt32(),
                friendpoint = o.ReadInt32(),
                fullClearCardAwardId = o.ReadInt32(),
                fullClearCardAwardLevel = o.ReadInt32(),
                fullClearCardAwardSerial = o.ReadInt64(),
                fullClearCashAward = o.ReadInt32(),
                fullClearItemAwardCount = o.ReadInt32(),
                fullClearItemAwardId = o.ReadInt32(),
                money = o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataDungeon.Award d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            o.Write(d.card_exp);
            o.Write(d.exp);
            o.Write(d.friendpoint);
            o.Write(d.fullClearCardAwardId);
            o.Write(d.fullClearCardAwardLevel);
            // fullClearCardAwardSerial is the only 8-byte field here; writing or reading it as
            // Int32 would shift the remaining four fields by 4 bytes.
            o.Write(d.fullClearCardAwardSerial);
            o.Write(d.fullClearCashAward);
            o.Write(d.fullClearItemAwardCount);
            o.Write(d.fullClearItemAwardId);
            o.Write(d.money);
        }
    }
}
