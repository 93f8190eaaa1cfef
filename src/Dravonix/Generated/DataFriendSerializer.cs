/*
 * Reads and writes a DataFriend after a presence byte, storing last_login_time as DateTime ticks
 * and the type as a byte widened to an int.
 */
namespace Dravonix.Generated
{
    public class DataFriendSerializer
    {
        public static DataFriend Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // Ticks rebuild a DateTime of Unspecified kind; ticks outside the DateTime range throw
            // ArgumentOutOfRangeException.
            return new DataFriend{ friendpoint = o.ReadInt32(), id = o.ReadInt64(), last_login_time = new System.DateTime(o.ReadInt64()), level = o.ReadInt32(), main_card = DataCardSerializer.Read(o), rolename = StringSerializer.Read(o), type = (DataFriend.Type)(byte)o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFriend d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.friendpoint);
            o.Write(d.id);
            o.Write(d.last_login_time.Ticks);
            o.Write(d.level);
            DataCardSerializer.Write(o, d.main_card);
            StringSerializer.Write(o, d.rolename);
            // Casting to byte first keeps only the low 8 bits of the type.
            o.Write((int)(byte)d.type);
        }
    }
}
