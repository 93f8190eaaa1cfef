/*
 * Reads and writes a ConfActivityLotteryWeight record, streaming its thirteen fields in
 * alphabetical order of name. Scalars are written directly, strings go through StringSerializer,
 * lottery_weights through ListConfActivityLotteryWeight_LotteryWeightSerializer and show_cards
 * through ArrayInt32Serializer. Read's object initializer assigns in textual order, which is what
 * makes its reads line up with the writes.
 */
using System.IO;
using System;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfActivityLotteryWeightSerializer
    {
        public ConfActivityLotteryWeightSerializer() { } // constructor
        public static ConfActivityLotteryWeight Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfActivityLotteryWeight(){
                beginDate = new System.DateTime(o.ReadInt64()),
                beginTime = StringSerializer.Read(o),
                dayOfWeek = o.ReadInt32(),
                endDate = new System.DateTime(o.ReadInt64()),
                endTime = StringSerializer.Read(o),
                icon = StringSerializer.Read(o),
                id = o.ReadInt32(),
                info = StringSerializer.Read(o),
                lotteryType = o.ReadInt32(),
                lottery_weights = ListConfActivityLotteryWeight_LotteryWeightSerializer.Read(o),
                name = StringSerializer.Read(o),
                show_cards = ArrayInt32Serializer.Read(o),
                show_cards_desc = StringSerializer.Read(o),
            };
        }
        public static void Write(BinaryWriter o, ConfActivityLotteryWeight c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            // Each DateTime is stored as its 8-byte Ticks value only.
            o.Write(c.beginDate.Ticks);
            StringSerializer.Write(o, c.beginTime);
            o.Write(c.dayOfWeek);
            o.Write(c.endDate.Ticks);
            StringSerializer.Write(o, c.endTime);
            StringSerializer.Write(o, c.icon);
            o.Write(c.id);
            StringSerializer.Write(o, c.info);
            o.Write(c.lotteryType);
            ListConfActivityLotteryWeight_LotteryWeightSerializer.Write(o, c.lottery_weights);
            StringSerializer.Write(o, c.name);
            ArrayInt32Serializer.Write(o, c.show_cards);
            StringSerializer.Write(o, c.show_cards_desc);
        }
    }
}
