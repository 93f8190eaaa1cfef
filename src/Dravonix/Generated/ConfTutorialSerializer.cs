/*
 * Converts a ConfTutorial to and from a binary stream as a presence flag, four integers, two
 * booleans and two enums stored as ints, in a fixed order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfTutorialSerializer
    {
        public static ConfTutorial Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfTutorial
            {
                additional_id = o.ReadInt32(),
                auto_save_after_finish = o.ReadBoolean(),
                id = o.ReadInt32(),
                show_once = o.ReadBoolean(),
                trigger_subject_id = o.ReadInt32(),
                trigger_type = (TutorialTrigger) o.ReadInt32(),
                tutorial = (TutorialType) o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfTutorial d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.additional_id);
            // Each bool is one byte and each int or enum is four, so a present record is always 1
            // + 4 + 1 + 4 + 1 + 4 + 4 + 4 = 23 bytes.
            o.Write(d.auto_save_after_finish);
            o.Write(d.id);
            o.Write(d.show_once);
            o.Write(d.trigger_subject_id);
            // Both enums are cast to int. Read casts them back without validation, so out-of-range
            // values survive a round trip.
            o.Write((int) d.trigger_type);
            o.Write((int) d.tutorial);
        }
    }
}
