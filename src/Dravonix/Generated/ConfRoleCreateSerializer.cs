/*
 * Serializes ConfRoleCreate as a presence flag, two four-byte integers for init_cash and
 * init_money, and then the init_team_choice array through its own serializer.
 */
namespace Dravonix.Generated
{
	public class ConfRoleCreateSerializer
	{
		public ConfRoleCreateSerializer()
		{
		}
		
		public static ConfRoleCreate Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfRoleCreate
			{
				init_cash = o.ReadInt32()
				,init_money = o.ReadInt32()
				,init_team_choice = Dravonix.Generated.ArrayConfNewRoleTeamSerializer.Read(o)
			};
		}
		
		/// <summary>
		/// The field order must mirror Read, because the stream carries no field names.
		/// </summary>
		public static void Write(System.IO.BinaryWriter o, ConfRoleCreate d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			o.Write(d.init_cash);
			o.Write(d.init_money);
			Dravonix.Generated.ArrayConfNewRoleTeamSerializer.Write(o, d.init_team_choice);
		}
	}
}
