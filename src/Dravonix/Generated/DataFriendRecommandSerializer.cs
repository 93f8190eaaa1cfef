/*
 * Reads and writes a DataFriendRecommand as a presence byte and two DataFriend lists, friend
 * before recommand; since both use ListDataFriendSerializer, only their order tells them apart in
 * the stream.
 */
namespace Dravonix.Generated
{
    public class DataFriendRecommandSerializer
    {
        public static DataFriendRecommand Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataFriendRecommand{ friend = ListDataFriendSerializer.Read(o), recommand = ListDataFriendSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataFriendRecommand d)
        {
            o.Write(d != null);
            if (d == null) return;
            ListDataFriendSerializer.Write(o, d.friend);
            ListDataFriendSerializer.Write(o, d.recommand);
        }
    }
}
