/*
 * Serializes one ConfTask.Bonus as a presence flag, then bonus_type as an int, bonusid, card_level
 * and count; a non-null bonus is 1 + 4 × 4 = 17 bytes.
 */
namespace Dravonix.Generated
{
	public class ConfTask_BonusSerializer
	{
		public ConfTask_BonusSerializer()
		{
		}
		
		public static ConfTask.Bonus Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfTask.Bonus
			{
				bonus_type = (BonusType)o.ReadInt32()
				,bonusid = o.ReadInt32()
				,card_level = o.ReadInt32()
				,count = o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfTask.Bonus d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			o.Write((int)d.bonus_type);
			o.Write(d.bonusid);
			o.Write(d.card_level);
			o.Write(d.count);
		}
	}
}
