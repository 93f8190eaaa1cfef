/*
 * Serializes ConfTask.Finish_Requirement as a presence flag, finish_type as an int, key and value,
 * so a non-null record is 1 + 3 × 4 = 13 bytes and a null one is 1 byte.
 */
namespace Dravonix.Generated
{
	public class ConfTask_Finish_RequirementSerializer
	{
		public ConfTask_Finish_RequirementSerializer()
		{
		}
		
		public static ConfTask.Finish_Requirement Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfTask.Finish_Requirement
			{
				finish_type = (TaskFinishType)o.ReadInt32()
				,key = o.ReadInt32()
				,value = o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfTask.Finish_Requirement d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			o.Write((int)d.finish_type);
			o.Write(d.key);
			o.Write(d.value);
		}
	}
}
