/*
 * Shows the role-creation scene with login music and loops until the server accepts a role built
 * from the name, team index and code the scene returns; a rejected commit reopens the scene. After
 * acceptance it force-logs in to sync the role, submits user info to the SDK and switches to the
 * main menu.
 */
using System.Collections;

namespace Dravonix.Unity
{
	public class GameCreateRole : GameState
	{
		protected override void OnEnterState(object[] parameters)
		{
			Bean<UISceneMan>.Instance.SwitchMainScene(Bean<SceneCreateRole>.Instance, CreateRole());
		}

		private IEnumerator CreateRole()
		{
			string roleName = null;
			int teamindex = 0;
			string code = string.Empty;
			MusicPlayer.Instance.PlayMusic(Config.music.login, true);
			while (true)
			{
				yield return Bean<SceneCreateRole>.Instance.CreateRole((o) => roleName = o, (o) => teamindex = o, (o) => code = o);
				var wait = Bean<UserMan>.Instance.CommitCreateRole(roleName, teamindex, code);
				yield return wait.Wait();
				if (wait.Result.type == CommitResult.Type.Accpet)
				{
					break;
				}
			}
			yield return Bean<UserMan>.Instance.CommitForceLoginAndSyncRole().Wait();
			Bean<SDKMan>.Instance.SubmitUserInfo ();
			Bean<GameMan>.Instance.SwitchTo(GameStateType.MainMenu, new GUIMapCmdAfterCreateRole());
		}
	}
}
