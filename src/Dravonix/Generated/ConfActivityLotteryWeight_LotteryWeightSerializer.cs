/*
 * Encodes one ConfActivityLotteryWeight.LotteryWeight as a presence byte and three Int32 values:
 * bonus_type cast to int, then bonusid and weight.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfActivityLotteryWeight_LotteryWeightSerializer
    {
        public ConfActivityLotteryWeight_LotteryWeightSerializer() { } // constructor
        public static ConfActivityLotteryWeight.LotteryWeight Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfActivityLotteryWeight.LotteryWeight(){
                bonus_type = (ConfActivityLotteryWeight.LotteryItemBonusType)o.ReadInt32(),
                bonusid = o.ReadInt32(),
                weight = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfActivityLotteryWeight.LotteryWeight c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write((int) c.bonus_type);
            o.Write(c.bonusid);
            o.Write(c.weight);
        }
    }
}
