/*
 * Reads and writes a DataLoginAddFriendPoint as a presence byte and three 4-byte ints,
 * friend_helped, from_friend_count and from_help in that order, so a non-null value takes 13
 * bytes.
 */
namespace Dravonix.Generated
{
    public class DataLoginAddFriendPointSerializer
    {
        public static DataLoginAddFriendPoint Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataLoginAddFriendPoint{ friend_helped = o.ReadInt32(), from_friend_count = o.ReadInt32(), from_help = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataLoginAddFriendPoint d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.friend_helped);
            o.Write(d.from_friend_count);
            o.Write(d.from_help);
        }
    }
}
