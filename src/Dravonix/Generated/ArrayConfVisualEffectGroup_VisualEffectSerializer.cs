/*
 * Round-trips ConfVisualEffectGroup.VisualEffect arrays with a leading null flag, an Int32 element
 * count and each effect through ConfVisualEffectGroup_VisualEffectSerializer, in index order on
 * both sides.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfVisualEffectGroup_VisualEffectSerializer
    {
        public static ConfVisualEffectGroup.VisualEffect[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfVisualEffectGroup.VisualEffect[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfVisualEffectGroup.VisualEffect[l];

            for (var i = 0; i < l; i++) {
                // Each call advances the shared reader past one encoded effect, so the next
                // iteration starts on the following element.
                rt[i] = ConfVisualEffectGroup_VisualEffectSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfVisualEffectGroup.VisualEffect[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfVisualEffectGroup_VisualEffectSerializer.Write(o, s[i]);
            }
        }
    }
}
