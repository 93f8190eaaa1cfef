/*
 * Serializes ConfMonsterActionCombineAction: behind a leading presence flag, the actions array
 * comes first through its own array serializer, then id, play_attack, tip and visual_effect_id.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionCombineActionSerializer {
        public ConfMonsterActionCombineActionSerializer() {
        }
        public static ConfMonsterActionCombineAction Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // How the actions elements are encoded is left to
            // ArrayConfMonsterActionCombineAction_ActionAndConditionSerializer; the reads after it
            // start wherever that call leaves the stream, so its Read and Write must agree.
            return new ConfMonsterActionCombineAction(){actions = ArrayConfMonsterActionCombineAction_ActionAndConditionSerializer.Read(o), id = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionCombineAction d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            ArrayConfMonsterActionCombineAction_ActionAndConditionSerializer.Write(o, d.actions);
            o.Write(d.id);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
