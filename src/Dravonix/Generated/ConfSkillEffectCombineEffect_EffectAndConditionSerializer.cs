/*
 * Reads and writes one EffectAndCondition as a presence flag, the nested condition through
 * ConfConditionAllSerializer, and then the four-byte effect_id. A null entry is a single false
 * byte, which Read turns back into null without calling the condition serializer.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectCombineEffect_EffectAndConditionSerializer
	{
		public ConfSkillEffectCombineEffect_EffectAndConditionSerializer()
		{
		}
		
		public static ConfSkillEffectCombineEffect.EffectAndCondition Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectCombineEffect.EffectAndCondition
			{
				condition = Dravonix.Generated.ConfConditionAllSerializer.Read(o)
				,effect_id = o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectCombineEffect.EffectAndCondition d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			Dravonix.Generated.ConfConditionAllSerializer.Write(o, d.condition);
			o.Write(d.effect_id);
		}
	}
}
