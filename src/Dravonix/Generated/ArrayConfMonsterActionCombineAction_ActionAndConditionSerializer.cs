/*
 * Reads and writes arrays of ConfMonsterActionCombineAction.ActionAndCondition: a bool for present
 * or null, an Int32 count, then each entry encoded by
 * ConfMonsterActionCombineAction_ActionAndConditionSerializer in index order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfMonsterActionCombineAction_ActionAndConditionSerializer
    {
        public static ConfMonsterActionCombineAction.ActionAndCondition[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfMonsterActionCombineAction.ActionAndCondition[] rt = null;
            var l = o.ReadInt32();
            // The result is allocated at full size up front, so for a count of 4 the loop fills
            // slots 0 through 3 and then returns.
            rt = new ConfMonsterActionCombineAction.ActionAndCondition[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfMonsterActionCombineAction_ActionAndConditionSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfMonsterActionCombineAction.ActionAndCondition[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfMonsterActionCombineAction_ActionAndConditionSerializer.Write(o, s[i]);
            }
        }
    }
}
