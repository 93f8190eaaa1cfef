/*
 * Reads and writes ConfSkillEffectAddDebuff as a presence flag, then the cannot_cast_tip string,
 * debuff_id, id and life, then select_cell_state and select_cell_type as four-byte ints, and
 * finally a one-byte to_all_monster flag. A null effect is stored as the flag alone.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectAddDebuffSerializer
	{
		public ConfSkillEffectAddDebuffSerializer()
		{
		}
		
		public static ConfSkillEffectAddDebuff Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectAddDebuff
			{
				cannot_cast_tip = StringSerializer.Read(o)
				,debuff_id = o.ReadInt32()
				,id = o.ReadInt32()
				,life = o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
				,to_all_monster = o.ReadBoolean()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectAddDebuff d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.cannot_cast_tip);
			o.Write(d.debuff_id);
			o.Write(d.id);
			o.Write(d.life);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
			o.Write(d.to_all_monster);
		}
	}
}
