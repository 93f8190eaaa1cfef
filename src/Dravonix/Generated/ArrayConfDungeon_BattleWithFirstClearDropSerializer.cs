/*
 * Serializes ConfDungeon.BattleWithFirstClearDrop arrays with a leading bool, an Int32 element
 * count and each element via ConfDungeon_BattleWithFirstClearDropSerializer; Write and Read must
 * agree on this order for the stream to stay aligned.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfDungeon_BattleWithFirstClearDropSerializer
    {
        public static ConfDungeon.BattleWithFirstClearDrop[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfDungeon.BattleWithFirstClearDrop[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfDungeon.BattleWithFirstClearDrop[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfDungeon_BattleWithFirstClearDropSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfDungeon.BattleWithFirstClearDrop[] s)
        {
            // For a three-element array the stream holds true, then 3, then the three encoded
            // elements back to back.
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfDungeon_BattleWithFirstClearDropSerializer.Write(o, s[i]);
            }
        }
    }
}
