/*
 * Reads and writes a DataMail after a presence byte: both timestamps as DateTime ticks, the card
 * and item through their serializers, the mail type as an int, the sender id and name, and the
 * text.
 */
namespace Dravonix.Generated
{
    public class DataMailSerializer
    {
        public static DataMail Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // burn_time and send_time come back with Unspecified kind, because only Ticks is
            // stored.
            return new DataMail{ burn_time = new System.DateTime(o.ReadInt64()), card = DataCardSerializer.Read(o), cash = o.ReadInt32(), friendpoint = o.ReadInt32(), id = o.ReadInt32(), isRead = o.ReadBoolean(), item = DataItemSerializer.Read(o), mailtype = (DataMail.Type)o.ReadInt32(), medal = o.ReadInt32(), money = o.ReadInt32(), send_time = new System.DateTime(o.ReadInt64()), src_roleid = o.ReadInt64(), src_rolename = StringSerializer.Read(o), text = StringSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataMail d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.burn_time.Ticks);
            DataCardSerializer.Write(o, d.card);
            o.Write(d.cash);
            o.Write(d.friendpoint);
            o.Write(d.id);
            o.Write(d.isRead);
            // A null item costs one zero byte here, as DataItemSerializer then writes only its
            // presence flag.
            DataItemSerializer.Write(o, d.item);
            o.Write((int)d.mailtype);
            o.Write(d.medal);
            o.Write(d.money);
            o.Write(d.send_time.Ticks);
            o.Write(d.src_roleid);
            StringSerializer.Write(o, d.src_rolename);
            StringSerializer.Write(o, d.text);
        }
    }
}
