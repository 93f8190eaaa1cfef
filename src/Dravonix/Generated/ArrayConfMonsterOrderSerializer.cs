/*
 * Round-trips ConfMonsterOrder arrays through a binary stream with a presence flag, an Int32 count
 * and ConfMonsterOrderSerializer for every element.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfMonsterOrderSerializer
    {
        public static ConfMonsterOrder[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfMonsterOrder[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfMonsterOrder[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfMonsterOrderSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfMonsterOrder[] s)
        {
            // The flag comes first in every case so Read can test it before deciding whether a
            // count follows.
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfMonsterOrderSerializer.Write(o, s[i]);
            }
        }
    }
}
