/*
 * Reads and writes a DataFightLog after a presence byte, delegating each part in a fixed order:
 * the DeserializeError string, the action list, the checksum list, the initial and last
 * environment info, and the result.
 */
namespace Dravonix.Generated
{
    public class DataFightLogSerializer
    {
        public static DataFightLog Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // initEnv and lastEnv share one serializer, so swapping their order in only Read or
            // only Write would silently exchange the two values.
            return new DataFightLog{ DeserializeError = StringSerializer.Read(o), actions = ListPoli_DataFightLogItemSerializer.Read(o), checksums = ListDataFightStateCheckSumSerializer.Read(o), initEnv = DataFightLog_EnvInfoSerializer.Read(o), lastEnv = DataFightLog_EnvInfoSerializer.Read(o), result = DataFightResultSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightLog d)
        {
            o.Write(d != null);
            if (d == null) return;
            StringSerializer.Write(o, d.DeserializeError);
            ListPoli_DataFightLogItemSerializer.Write(o, d.actions);
            ListDataFightStateCheckSumSerializer.Write(o, d.checksums);
            DataFightLog_EnvInfoSerializer.Write(o, d.initEnv);
            DataFightLog_EnvInfoSerializer.Write(o, d.lastEnv);
            DataFightResultSerializer.Write(o, d.result);
        }
    }
}
