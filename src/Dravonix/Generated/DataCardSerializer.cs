/*
 * Converts a DataCard to and from a flag-prefixed record of eight Int32 fields followed by the
 * Int64 serial.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataCardSerializer
    {
        public DataCardSerializer()
        {
        }
        public static DataCard Read(BinaryReader o)
        {
            // False means the card was null when written. Other serializers embed this record, so
            // a null card inside them costs one byte.
            if (!o.ReadBoolean())
                return null;
            return new DataCard()
            {
                card_equipe_slot1 = o.ReadInt32(),
                card_equipe_slot2 = o.ReadInt32(),
                card_equipe_slot3 = o.ReadInt32(),
                card_equipe_slot4 = o.ReadInt32(),
                card_evolve = o.ReadInt32(),
                exp_in_current_lv = o.ReadInt32(),
                id = o.ReadInt32(),
                lv = o.ReadInt32(),
                serial = o.ReadInt64()
            }; ;
        }
        public static void Write(BinaryWriter o, DataCard d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // A present card is 41 bytes: flag 1, the four equip slots, evolve, exp_in_current_lv,
            // id and lv at 4 bytes each (32), then serial at 8.
            o.Write(d.card_equipe_slot1);
            o.Write(d.card_equipe_slot2);
            o.Write(d.card_equipe_slot3);
            o.Write(d.card_equipe_slot4);
            o.Write(d.card_evolve);
            o.Write(d.exp_in_current_lv);
            o.Write(d.id);
            o.Write(d.lv);
            o.Write(d.serial);
        }
    }
}
