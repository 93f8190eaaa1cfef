/*
 * Serializes ConfScene: id is a SceneId enum stored as its four-byte int value and cast back on
 * read, followed by the name string.
 */
namespace Dravonix.Generated
{
	public class ConfSceneSerializer
	{
		public ConfSceneSerializer()
		{
		}
		
		public static ConfScene Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfScene
			{
				id = (SceneId)o.ReadInt32()
				,name = StringSerializer.Read(o)
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfScene d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			o.Write((int)d.id);
			StringSerializer.Write(o, d.name);
		}
	}
}
