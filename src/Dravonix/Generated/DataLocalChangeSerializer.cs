/*
 * Reads and writes a DataLocalChange as a presence byte followed by its tutorial history, which
 * DataTutorialHistorySerializer handles.
 */
namespace Dravonix.Generated
{
    public class DataLocalChangeSerializer
    {
        public static DataLocalChange Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataLocalChange{ tutorials = DataTutorialHistorySerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataLocalChange d)
        {
            // A null change is stored as a single zero byte and nothing else.
            o.Write(d != null);
            if (d == null) return;
            DataTutorialHistorySerializer.Write(o, d.tutorials);
        }
    }
}
