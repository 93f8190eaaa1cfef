/*
 * Serializes ConfSkillEffectCombineEffect as a presence flag, cannot_cast_tip, the effects array
 * through ArrayConfSkillEffectCombineEffect_EffectAndConditionSerializer, and then id and the two
 * selection enums as ints. The element type, EffectAndCondition, has its own serializer,
 * ConfSkillEffectCombineEffect_EffectAndConditionSerializer.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectCombineEffectSerializer
	{
		public ConfSkillEffectCombineEffectSerializer()
		{
		}
		
		public static ConfSkillEffectCombineEffect Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectCombineEffect
			{
				cannot_cast_tip = StringSerializer.Read(o)
				,effects = Dravonix.Generated.ArrayConfSkillEffectCombineEffect_EffectAndConditionSerializer.Read(o)
				,id = o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectCombineEffect d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.cannot_cast_tip);
			// The variable-length array comes before id, so id and the enums are read only after
			// the array serializer has consumed all of its elements.
			Dravonix.Generated.ArrayConfSkillEffectCombineEffect_EffectAndConditionSerializer.Write(o, d.effects);
			o.Write(d.id);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
		}
	}
}
