/*
 * Converts ConfTask to and from binary as a presence flag, icon, id, name, the task_bonuses array,
 * the single task_finish_requirement, task_refresh_type, the task_trigger_requirements array and
 * task_type. The nested parts go through ArrayConfTask_BonusSerializer,
 * ConfTask_Finish_RequirementSerializer and ArrayConfTask_Trigger_RequirementSerializer on the
 * same stream, so each must consume exactly the bytes it wrote.
 */
namespace Dravonix.Generated
{
	public class ConfTaskSerializer
	{
		public ConfTaskSerializer()
		{
		}
		
		public static ConfTask Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfTask
			{
				icon = StringSerializer.Read(o)
				,id = o.ReadInt32()
				,name = StringSerializer.Read(o)
				,task_bonuses = Dravonix.Generated.ArrayConfTask_BonusSerializer.Read(o)
				,task_finish_requirement = Dravonix.Generated.ConfTask_Finish_RequirementSerializer.Read(o)
				,task_refresh_type = (TaskRefreshType)o.ReadInt32()
				,task_trigger_requirements = Dravonix.Generated.ArrayConfTask_Trigger_RequirementSerializer.Read(o)
				,task_type = (TaskType)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfTask d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.icon);
			o.Write(d.id);
			StringSerializer.Write(o, d.name);
			Dravonix.Generated.ArrayConfTask_BonusSerializer.Write(o, d.task_bonuses);
			// A null finish requirement is allowed: its serializer writes only a false flag, and
			// Read restores null.
			Dravonix.Generated.ConfTask_Finish_RequirementSerializer.Write(o, d.task_finish_requirement);
			o.Write((int)d.task_refresh_type);
			Dravonix.Generated.ArrayConfTask_Trigger_RequirementSerializer.Write(o, d.task_trigger_requirements);
			o.Write((int)d.task_type);
		}
	}
}
