/*
 * Serializes ConfStyleAction as a presence flag, set_state and set_type as enum ints, and
 * trigger_visual_effect_id, so a non-null record is 1 + 3 × 4 = 13 bytes.
 */
namespace Dravonix.Generated
{
	public class ConfStyleActionSerializer
	{
		public ConfStyleActionSerializer()
		{
		}
		
		public static ConfStyleAction Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfStyleAction
			{
				set_state = (CellState)o.ReadInt32()
				,set_type = (CellType)o.ReadInt32()
				,trigger_visual_effect_id = o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfStyleAction d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			o.Write((int)d.set_state);
			o.Write((int)d.set_type);
			o.Write(d.trigger_visual_effect_id);
		}
	}
}
