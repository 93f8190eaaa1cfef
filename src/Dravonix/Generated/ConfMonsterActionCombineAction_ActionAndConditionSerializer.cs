/*
 * Stores one action-and-condition pair as a presence flag, the action_id integer, then the
 * condition through ConfConditionAllSerializer.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionCombineAction_ActionAndConditionSerializer {
        public ConfMonsterActionCombineAction_ActionAndConditionSerializer() {
        }
        public static ConfMonsterActionCombineAction.ActionAndCondition Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // action_id is read before condition to match Write; a false flag yields null without
            // reading either field.
            return new ConfMonsterActionCombineAction.ActionAndCondition(){action_id = o.ReadInt32(), condition = ConfConditionAllSerializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionCombineAction.ActionAndCondition d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.action_id);
            ConfConditionAllSerializer.Write(o, d.condition);
        }
    }
}
