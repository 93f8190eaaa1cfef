/*
 * Reads and writes a nullable string as a boolean presence flag followed, when true, by
 * BinaryWriter's length-prefixed string; null writes only false.
 */
using Dravonix;



namespace Dravonix.Generated
{
	public class StringSerializer
	{
		public StringSerializer()
		{
		}
		public static string Read(System.IO.BinaryReader o)
		{
			if (!o.ReadBoolean()) {
				return null;
			}
			string value = null;
			value = o.ReadString();
			return value;
		}
		public static void Write(System.IO.BinaryWriter o, string d)
		{
			o.Write(!(d == null));
			if (d == null) {
				return;
			}
			o.Write(d);
		}
	}
}
