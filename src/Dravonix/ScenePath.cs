/*
 * Maps a scene id or name to its external scene file: the id's config entry supplies the name, and
 * the app path config resolves that name to a file.
 */
namespace Dravonix
{
	public class ScenePath
	{
		public static string GetExternalSceneFileById(SceneId sceneid)
		{
			var confScene = Config.Get<ConfScene>( (int)sceneid, true );
			Global.Assert (confScene != null);
			return GetExternalSceneFileByName(confScene.name);
		}
		
		public static string GetExternalSceneFileByName(string scenename)
		{
			Global.Assert (AppConfig.path != null);
			return AppConfig.path.GetExternalSceneFile(scenename);
		}
	}
}
