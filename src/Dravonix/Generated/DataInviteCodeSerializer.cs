/*
 * Reads and writes a DataInviteCode as a presence byte followed by the invite code string, which
 * StringSerializer encodes.
 */
namespace Dravonix.Generated
{
    public class DataInviteCodeSerializer
    {
        public static DataInviteCode Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataInviteCode{ inviteCodeStr = StringSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataInviteCode d)
        {
            o.Write(d != null);
            if (d == null) return;
            StringSerializer.Write(o, d.inviteCodeStr);
        }
    }
}
