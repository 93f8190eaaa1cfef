/*
 * Reads and writes ConfRoleConst.ConfEverydayNotification arrays as a bool presence marker, an
 * Int32 element count and each notification encoded by
 * ConfRoleConst_ConfEverydayNotificationSerializer in index order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfRoleConst_ConfEverydayNotificationSerializer
    {
        public static ConfRoleConst.ConfEverydayNotification[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfRoleConst.ConfEverydayNotification[] rt = null;
            // The count is read only after the flag is true, matching Write, which emits a count
            // only for non-null arrays.
            var l = o.ReadInt32();
            rt = new ConfRoleConst.ConfEverydayNotification[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfRoleConst_ConfEverydayNotificationSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfRoleConst.ConfEverydayNotification[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfRoleConst_ConfEverydayNotificationSerializer.Write(o, s[i]);
            }
        }
    }
}
