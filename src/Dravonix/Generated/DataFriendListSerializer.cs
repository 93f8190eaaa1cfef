/*
 * Reads and writes a DataFriendList as a presence byte and two dictionaries keyed by 64-bit ids,
 * friendRequests first and then friends, both through the same dictionary serializer, so position
 * alone tells them apart.
 */
namespace Dravonix.Generated
{
    public class DataFriendListSerializer
    {
        public static DataFriendList Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataFriendList{ friendRequests = SerializableDictionary_Int64_DataFriendSerializer.Read(o), friends = SerializableDictionary_Int64_DataFriendSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataFriendList d)
        {
            o.Write(d != null);
            if (d == null) return;
            SerializableDictionary_Int64_DataFriendSerializer.Write(o, d.friendRequests);
            SerializableDictionary_Int64_DataFriendSerializer.Write(o, d.friends);
        }
    }
}
