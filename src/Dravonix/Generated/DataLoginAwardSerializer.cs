/*
 * Reads and writes a DataLoginAward as a presence byte and ten 4-byte ints, the last being the
 * award type enum, so a non-null award takes 41 bytes.
 */
namespace Dravonix.Generated
{
    public class DataLoginAwardSerializer
    {
        public static DataLoginAward Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // The enum cast accepts any stored int, even one matching no LoginAwardType member.
            return new DataLoginAward{ cardId = o.ReadInt32(), cardLevel = o.ReadInt32(), cash = o.ReadInt32(), day = o.ReadInt32(), friendpoint = o.ReadInt32(), id = o.ReadInt32(), itemCount = o.ReadInt32(), itemId = o.ReadInt32(), money = o.ReadInt32(), type = (DataLoginAward.LoginAwardType)o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataLoginAward d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.cardId);
            o.Write(d.cardLevel);
            o.Write(d.cash);
            o.Write(d.day);
            o.Write(d.friendpoint);
            o.Write(d.id);
            o.Write(d.itemCount);
            o.Write(d.itemId);
            o.Write(d.money);
            o.Write((int)d.type);
        }
    }
}
