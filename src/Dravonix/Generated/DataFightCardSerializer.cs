/*
 * Reads and writes a DataFightCard as a presence byte and twelve fixed-width numbers in one shared
 * order, giving 53 bytes per non-null card: eleven 4-byte ints plus the 8-byte serial.
 */
namespace Dravonix.Generated
{
    public class DataFightCardSerializer
    {
        public static DataFightCard Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // Fields are read left to right in the initializer; serial, the only 8-byte value,
            // sits between lv and skillcd, and that position must match Write or skillcd and all
            // later bytes misalign.
            return new DataFightCard{ card_equipe_slot1 = o.ReadInt32(), card_equipe_slot2 = o.ReadInt32(), card_equipe_slot3 = o.ReadInt32(), card_equipe_slot4 = o.ReadInt32(), card_evolve = o.ReadInt32(), castCount = o.ReadInt32(), exp_in_current_lv = o.ReadInt32(), id = o.ReadInt32(), index = o.ReadInt32(), lv = o.ReadInt32(), serial = o.ReadInt64(), skillcd = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightCard d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.card_equipe_slot1);
            o.Write(d.card_equipe_slot2);
            o.Write(d.card_equipe_slot3);
            o.Write(d.card_equipe_slot4);
            o.Write(d.card_evolve);
            o.Write(d.castCount);
            o.Write(d.exp_in_current_lv);
            o.Write(d.id);
            o.Write(d.index);
            o.Write(d.lv);
            o.Write(d.serial);
            o.Write(d.skillcd);
        }
    }
}
