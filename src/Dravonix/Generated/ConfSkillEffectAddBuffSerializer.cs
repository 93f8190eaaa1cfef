/*
 * Serializes ConfSkillEffectAddBuff as a presence flag, buff_id, the cannot_cast_tip string, id,
 * life and the two selection enums. CellState and CellType are stored as their int values, and the
 * cast back does not check that the int names a defined member.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectAddBuffSerializer
	{
		public ConfSkillEffectAddBuffSerializer()
		{
		}
		
		public static ConfSkillEffectAddBuff Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectAddBuff
			{
				buff_id = o.ReadInt32()
				,cannot_cast_tip = StringSerializer.Read(o)
				,id = o.ReadInt32()
				,life = o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectAddBuff d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			o.Write(d.buff_id);
			StringSerializer.Write(o, d.cannot_cast_tip);
			o.Write(d.id);
			o.Write(d.life);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
		}
	}
}
