/*
 * Converts a ConfVisualEffectOnMonster to and from a binary stream: a presence flag, timing
 * fields, effect_name, a filter enum, id and a type enum, in one shared order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfVisualEffectOnMonsterSerializer
    {
        public static ConfVisualEffectOnMonster Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfVisualEffectOnMonster
            {
                alive_time = o.ReadSingle(),
                can_skip = o.ReadBoolean(),
                duration = o.ReadSingle(),
                effect_name = StringSerializer.Read(o),
                filter = (ConfVisualEffectOnMonster.VisualEffectMonsterFilter) o.ReadInt32(),
                id = o.ReadInt32(),
                type = (ConfVisualEffectOnMonster.VisualEffectOnMonsterType) o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfVisualEffectOnMonster d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.alive_time);
            o.Write(d.can_skip);
            o.Write(d.duration);
            StringSerializer.Write(o, d.effect_name);
            // filter sits between effect_name and id, which makes this layout four bytes longer
            // than the board, card and position variants. It can't be read with their serializers.
            o.Write((int) d.filter);
            o.Write(d.id);
            o.Write((int) d.type);
        }
    }
}
