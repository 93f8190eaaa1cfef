/*
 * Serializes one ConfServer entry as a presence flag, the address_list array, is_new, name,
 * serverid and the test flag. Apart from the array and the name string, the fixed-size fields are
 * 1 + 4 + 1 = 6 bytes.
 */
namespace Dravonix.Generated
{
	public class ConfServerSerializer
	{
		public ConfServerSerializer()
		{
		}
		
		public static ConfServer Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfServer
			{
				address_list = Dravonix.Generated.ArrayConfRandomServerSerializer.Read(o)
				,is_new = o.ReadBoolean()
				,name = StringSerializer.Read(o)
				,serverid = o.ReadInt32()
				,test = o.ReadBoolean()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfServer d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			Dravonix.Generated.ArrayConfRandomServerSerializer.Write(o, d.address_list);
			o.Write(d.is_new);
			StringSerializer.Write(o, d.name);
			o.Write(d.serverid);
			o.Write(d.test);
		}
	}
}
