/*
 * Stores a ConfRoleTip as a presence flag, the locale string and the pre_dungeonid integer; Read
 * and Write use the same order, and a null tip is only the flag.
 */
namespace Dravonix.Generated
{
	public class ConfRoleTipSerializer
	{
		public ConfRoleTipSerializer()
		{
		}
		
		public static ConfRoleTip Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfRoleTip
			{
				locale = StringSerializer.Read(o)
				,pre_dungeonid = o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfRoleTip d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.locale);
			o.Write(d.pre_dungeonid);
		}
	}
}
