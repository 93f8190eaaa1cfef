/*
 * Serializes ConfRoleLevel as a one-byte presence flag plus five four-byte integers, so a non-null
 * record takes 1 + 5 × 4 = 21 bytes and a null one takes a single byte.
 */
namespace Dravonix.Generated
{
	public class ConfRoleLevelSerializer
	{
		public ConfRoleLevelSerializer()
		{
		}
		
		public static ConfRoleLevel Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfRoleLevel
			{
				exp_max = o.ReadInt32()
				,friend_max_base = o.ReadInt32()
				,level = o.ReadInt32()
				,sp_increase = o.ReadInt32()
				,sp_max = o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfRoleLevel d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			o.Write(d.exp_max);
			o.Write(d.friend_max_base);
			o.Write(d.level);
			o.Write(d.sp_increase);
			o.Write(d.sp_max);
		}
	}
}
