/*
 * Reads and writes a DataFightLog.EnvInfo as three consecutive strings with no presence byte, so
 * Read always builds an EnvInfo and Write reads the fields of d directly.
 */
namespace Dravonix.Generated
{
    public class DataFightLog_EnvInfoSerializer
    {
        public static DataFightLog.EnvInfo Read(System.IO.BinaryReader o)
        {
            return new DataFightLog.EnvInfo{ clientReversion = StringSerializer.Read(o), configReversion = StringSerializer.Read(o), configXmlMd5 = StringSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightLog.EnvInfo d)
        {
            StringSerializer.Write(o, d.clientReversion);
            StringSerializer.Write(o, d.configReversion);
            StringSerializer.Write(o, d.configXmlMd5);
        }
    }
}
