/*
 * Converts an array of ConfBattleGroup.WeightedBattle to and from a binary stream as a presence
 * flag, an Int32 count and then each element via ConfBattleGroup_WeightedBattleSerializer; Read
 * expects exactly the layout Write produces.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfBattleGroup_WeightedBattleSerializer
    {
        public static ConfBattleGroup.WeightedBattle[] Read(BinaryReader o)
        {
            // A false flag means null was written and no count follows, so returning at once keeps
            // the stream positioned for the next value.
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfBattleGroup.WeightedBattle[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfBattleGroup.WeightedBattle[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfBattleGroup_WeightedBattleSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfBattleGroup.WeightedBattle[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfBattleGroup_WeightedBattleSerializer.Write(o, s[i]);
            }
        }
    }
}
