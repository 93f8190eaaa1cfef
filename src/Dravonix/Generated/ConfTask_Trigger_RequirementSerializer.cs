/*
 * Serializes ConfTask.Trigger_Requirement as a presence flag, max_date, max_time, max_value,
 * min_date, min_time, min_value, param, the param_set array and trigger_type, in the same order on
 * both sides.
 */
namespace Dravonix.Generated
{
	public class ConfTask_Trigger_RequirementSerializer
	{
		public ConfTask_Trigger_RequirementSerializer()
		{
		}
		
		public static ConfTask.Trigger_Requirement Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfTask.Trigger_Requirement
			{
				max_date = new System.DateTime(o.ReadInt64())
				,max_time = StringSerializer.Read(o)
				,max_value = o.ReadInt32()
				,min_date = new System.DateTime(o.ReadInt64())
				,min_time = StringSerializer.Read(o)
				,min_value = o.ReadInt32()
				,param = o.ReadInt32()
				,param_set = Dravonix.Generated.ArrayInt32Serializer.Read(o)
				,trigger_type = (TaskTriggerType)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfTask.Trigger_Requirement d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			// Dates are stored as DateTime.Ticks in eight bytes and rebuilt with the ticks
			// constructor. The DateTime Kind is not stored, so values read back have Kind
			// Unspecified.
			o.Write(d.max_date.Ticks);
			StringSerializer.Write(o, d.max_time);
			o.Write(d.max_value);
			o.Write(d.min_date.Ticks);
			StringSerializer.Write(o, d.min_time);
			o.Write(d.min_value);
			o.Write(d.param);
			Dravonix.Generated.ArrayInt32Serializer.Write(o, d.param_set);
			o.Write((int)d.trigger_type);
		}
	}
}
