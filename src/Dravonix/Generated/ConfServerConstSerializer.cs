/*
 * Reads and writes ConfServerConst as a presence flag, the log_server_url string, the server_list
 * array through its array serializer, and then server_status_url. Because the array sits between
 * the two strings, server_status_url reads correctly only if that serializer consumes exactly what
 * it wrote.
 */
namespace Dravonix.Generated
{
	public class ConfServerConstSerializer
	{
		public ConfServerConstSerializer()
		{
		}
		
		public static ConfServerConst Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfServerConst
			{
				log_server_url = StringSerializer.Read(o)
				,server_list = Dravonix.Generated.ArrayConfServerSerializer.Read(o)
				,server_status_url = StringSerializer.Read(o)
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfServerConst d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.log_server_url);
			Dravonix.Generated.ArrayConfServerSerializer.Write(o, d.server_list);
			StringSerializer.Write(o, d.server_status_url);
		}
	}
}
