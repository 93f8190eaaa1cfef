/*
 * Reads and writes one ConfRoleConst.ConfEverydayNotification as a presence flag followed by its
 * content and time strings, in that order on both sides; a null entry is stored as the flag alone.
 */
namespace Dravonix.Generated
{
	public class ConfRoleConst_ConfEverydayNotificationSerializer
	{
		public ConfRoleConst_ConfEverydayNotificationSerializer()
		{
		}
		
		public static ConfRoleConst.ConfEverydayNotification Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfRoleConst.ConfEverydayNotification
			{
				content = StringSerializer.Read(o)
				,time = StringSerializer.Read(o)
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfRoleConst.ConfEverydayNotification d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.content);
			StringSerializer.Write(o, d.time);
		}
	}
}
