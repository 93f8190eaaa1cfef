/*
 * Reads and writes ConfTask.Trigger_Requirement arrays as a bool presence marker, an Int32 count
 * and each requirement encoded by ConfTask_Trigger_RequirementSerializer in index order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfTask_Trigger_RequirementSerializer
    {
        public static ConfTask.Trigger_Requirement[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfTask.Trigger_Requirement[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfTask.Trigger_Requirement[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfTask_Trigger_RequirementSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfTask.Trigger_Requirement[] s)
        {
            // The flag precedes everything, so a null array and an empty one encode differently:
            // one byte versus a true flag plus a zero count.
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfTask_Trigger_RequirementSerializer.Write(o, s[i]);
            }
        }
    }
}
