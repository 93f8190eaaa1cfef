/*
 * Runs the game's startup as one coroutine when the boot-up state is entered, in three stages. The
 * first stage prepares scenes, boot configuration, global assets, the SDK and client or resource
 * updates, and a failure there ends the app. The second loads the external locale and config and
 * picks a server. The third runs under a loading lock: it reads the local save, opens the network
 * connection, syncs with the server when needed and switches to the next game state. Failures in
 * the last two stages trigger a reboot, and sub-coroutines pass reboot requests back through bool
 * callbacks.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
	public class GameBootUp : GameState
	{
		/// <summary>
		/// Boot-time AppConfig is always read as XML, unlike the external Config, whose format
		/// comes from AppConfig.boot.configFormat.
		/// </summary>
		private const DravonixDataFormat AppConfigFormat = DravonixDataFormat.DATA_FORMAT_XML;
		private readonly AppMan app = Bean<AppMan>.Instance;
		private readonly GameMan game = Bean<GameMan>.Instance;
		private readonly GameData data = Bean<GameData>.Instance;
		private readonly UserMan user = Bean<UserMan>.Instance;
		private readonly UISceneMan scene = Bean<UISceneMan>.Instance;

		/// <summary>
		/// The parameters are ignored; the whole boot sequence is handed to the scene manager to
		/// run.
		/// </summary>
		protected override void OnEnterState(object[] parameters)
		{
			scene.ReleaseAndRun (BootUpTasks ());
		}

		/// <summary>
		/// The stage order matters: the second stage reads paths and flags that Boot has loaded
		/// into AppConfig, and StartUp connects to the server chosen in the second stage.
		/// </summary>
		private IEnumerator BootUpTasks()
		{
			using (var profiler = new OProfiler("BootUpTasks")) {
				yield return CrashOnException (Boot());
				yield return RebootOnException (LoadExternalFilesAndSelectServer());
				// The lock covers only StartUp and is released when the using block ends, whether
				// StartUp finishes or fails.
				using (new UILoadingLock(new IUIStaticMessageItem(IUIStaticMessageItem.Reason.GameState), true)) {
					yield return RebootOnException (StartUp());
				}
			}
		}

		/// <summary>
		/// Once the wrapped coroutine ends, the finally block asks Co.TakeSubCoroutineException for
		/// an exception. If one comes back, "Boot failed: " plus the exception goes to
		/// Os.CrashAndQuit and the exception is rethrown to stop the caller.
		/// </summary>
		private IEnumerator CrashOnException(IEnumerator tasks)
		{
			try {
				yield return tasks;
			} finally {
				System.Exception e = Co.TakeSubCoroutineException ();
				if (e != null) {
					Os.CrashAndQuit("Boot failed: " + e);
					throw e;
				}
			}
		}

		/// <summary>
		/// Uses the same pattern as CrashOnException, but an exception that comes back is passed to
		/// game.ShowExceptionAndReboot before it is rethrown.
		/// </summary>
		private IEnumerator RebootOnException(IEnumerator tasks)
		{
			try {
				yield return tasks;
			} finally {
				System.Exception e = Co.TakeSubCoroutineException ();
				if (e != null) {
					game.ShowExceptionAndReboot(e);
					throw e;
				}
			}
		}

		/// <summary>
		/// AppConfig.boot.instant_log is checked only after LoadBootFiles has read AppConfig from
		/// the boot config folder.
		/// </summary>
		private IEnumerator Boot()
		{
			AnalyzeLogMan.SendLog ( AnalyzeLogMan.START_GAME );
			yield return Bean<SceneEnter>.Instance.LoadScene ();
			yield return Bean<SceneEnter>.Instance.ShowSplashImage ();
			yield return SceneFade.Instance.FadeOut ();
			InitContext ();
			yield return ResourceUtils.ExtractResourceFiles();
			LoadBootFiles ();
			if(AppConfig.boot.instant_log) {
				Singleton<GameLogMan>.Instance.Init();
			}
			CrashReportLog.SaveCrashReports();
			LoadGlobalAssets ();
			yield return LoadBootUI ();
			yield return Bean<SDKMan>.Instance.InitSDK();
			// Set through the callback when the resource updater reports changed files.
			bool needreboot = false;
			// Client update runs before resource update because CheckClientUpdate may set
			// ResourceMan.redirectToTestServer, which SelectDefaultServer reads later.
			yield return CheckClientUpdate(); 
			yield return CheckResourceUpdate ((o) => needreboot = o);
			if(needreboot) {
				game.Reboot ();
			}
			yield return Bean<SDKMan>.Instance.LoginAndEnter();
		}

		private IEnumerator LoadExternalFilesAndSelectServer()
		{
			// Config has to be loaded here, before server selection, because both branches below
			// read Config.serverconst.server_list.
			LoadExternalFiles ();
			ValidateConfigIfEnabled ();
			// With the serverlist flag set, the choice goes through the server list scene;
			// otherwise AppConfig.server.choice is set directly to an index.
			if (AppConfig.boot.serverlist) {
				yield return ChooseServerList ();
			} else {
				AppConfig.server.choice = SelectDefaultServer();
			}
			Bean<SceneEnter>.Instance.Finish ();
		}

		/// <summary>
		/// The ReadResult from the local read is passed on to the server sync, and
		/// SetupNetConnection runs before any sync commit is sent.
		/// </summary>
		private IEnumerator StartUp()
		{
			SetupSDKAccount ();
			ReadResult readResult = ReadLocalData();
			InitAudioSystem();
			SetupNetConnection();
			// Sync runs unless a role exists and the local fight can be restored; with no role it
			// always runs.
			if (!data.HasRole || !data.localfight.CanRestore())
			{
				yield return UpdateNetData(readResult);
			}
			Bean<SDKMan>.Instance.SubmitUserInfo();
			// Set by HandleRoleStatusAndSwitchToGame when the server does not accept leaving a
			// server-side fight.
			bool needreboot = false;
			yield return HandleRoleStatusAndSwitchToGame((o) => needreboot = o);
			if(needreboot) {
				game.Reboot ();
			}
		}
		
		/// <summary>
		/// Passes the SDK's last server id to the scene, then stores the chosen server's serverid
		/// back in the SDK. If the choice index is not below the list length, 0 is stored instead;
		/// for example, choice 5 with 3 servers stores 0.
		/// </summary>
		private IEnumerator ChooseServerList()
		{
			int lastid = Bean<SDKMan>.Instance.LastServerId;
			yield return Bean<SceneEnter>.Instance.ChooseServerList(lastid);
			var list = Config.serverconst.server_list;
			Bean<SDKMan>.Instance.LastServerId = AppConfig.server.choice < list.Length?Config.serverconst.server_list[AppConfig.server.choice].serverid:0;
		}
		
		/// <summary>
		/// Returns the index of the first server whose test flag matches
		/// ResourceMan.redirectToTestServer. For example, with redirect off and a list of [test,
		/// live, live], it returns 1. It returns 0 when nothing matches or the list is empty.
		/// </summary>
		private int SelectDefaultServer()
		{
			for(int i = 0; i < Config.serverconst.server_list.Length; ++ i) {
				ConfServer server = Config.serverconst.server_list[i];
				if(server.test && Bean<ResourceMan>.Instance.redirectToTestServer
				|| !server.test && !Bean<ResourceMan>.Instance.redirectToTestServer) {
					return i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Tries the full save first; only when that throws does it read the fight info on its own
		/// and then build a fresh save. Read failures are logged as warnings, not thrown, so
		/// hasData false with a non-null fightInfo means the save could not be read but the fight
		/// info could.
		/// </summary>
		private ReadResult ReadLocalData()
		{
			using (new OProfiler("load data"))
			{
				var result = new ReadResult();
				try {
					user.ReadData();
					result.hasData = true;
				} catch (System.Exception e) {
					LogMan.Warning("Game save not found or broken: {0}", e); 
				}
				if (!result.hasData) {
					try {
						result.fightInfo = user.ReadFightInfo();
					} catch (System.Exception e) {
						LogMan.Warning("fightinfo broken: {0}", e);
					}
				}
				if (!result.hasData)
				{
					user.BuildAndLoadNewSave();
				}
				return result;
			}
		}
		
		/// <summary>
		/// Repeats the whole sync and login with one shared handler until the last commit is
		/// accepted, with no retry limit. For example, if the user declines the dialog for retcode
		/// 10018, the login stays unaccepted, so the loop runs again and shows the dialog again.
		/// </summary>
		private IEnumerator UpdateNetData(ReadResult readResult)
		{
			var h = new CommitHandler();
			do {
				yield return LoginAndSyncServerData(h, readResult);
			}
			while (!h.LastIsAccpeted);
		}

		/// <summary>
		/// With no role, goes to the start film; with a restorable local fight, resumes it in the
		/// Fight state; otherwise goes to the main menu. If the server still has the role in a
		/// fight, a leave-dungeon commit is sent first. If that commit is not accepted, the caller
		/// is told to reboot and no state switch happens.
		/// </summary>
		private IEnumerator HandleRoleStatusAndSwitchToGame(System.Action<bool> SetReboot)
		{
			yield return SceneFade.Instance.FadeIn();
			if (!user.HasRole())
			{
				game.SwitchTo(GameStateType.StartFilm);
			}
			else if(data.localfight.CanRestore())
			{
				game.SwitchTo(GameStateType.Fight, data.localfight);
			}
			else
			{
				if (data.net.IsServerInFight)
				{
					var commit = Bean<DungeonMan>.Instance.CommitLeaveDungeon(data.net.server_in_fight_dungeon_id);
					yield return commit.Wait();
					if (!commit.Result.IsAccpeted)
					{
						SetReboot(true);
						yield break;
					}
				}
				game.SwitchTo(GameStateType.MainMenu, new GameMainMenu.CmdFromLogin());
			}
		}

		private void InitContext()
		{
			app.InitAppConfigContext();
		}
		
		private void LoadBootFiles()
		{
			// The locale table is cleared only here; LoadExternalFiles later adds the external
			// locale on top without clearing.
			LocaleReader.Clear();
			LocaleReader.AddLocaleFromFolder(AppConfig.path.BootLocaleFolder);
			// The final argument is false here, while the external Config load passes true.
			ConfigSerializer.ReadStaticFields(typeof(AppConfig), new string[] { AppConfig.path.BootConfigFolder }, AppConfigFormat, false);
		}
		
		private IEnumerator LoadBootUI()
		{
			yield return scene.LoadIfNeed(Bean<SceneMiniUI>.Instance);
		}

		private void LoadExternalFiles()
		{
			using (new OProfiler("LoadExternalFiles"))
			{
				using (new OProfiler("load locale"))
				{
					LocaleReader.AddLocaleFromFolder(AppConfig.path.ExternalLocaleFolder);
				}
				using (new OProfiler("load config"))
				{
					// Config.BoradCastLoaded is called only after the static fields have been
					// filled and the version has been logged.
					ConfigSerializer.ReadStaticFields(typeof(Config), new string[] { AppConfig.path.ExternalBinaryConfigFolder }, AppConfig.boot.configFormat, true);
					LogMan.Log("config loaded, Rev = {0}, xml md5 = {1}", Config.version.rev, Config.version.gameLogic );
					Config.BoradCastLoaded();
				}
			}
		}
		
		/// <summary>
		/// Skipped when auto update is off, the platform needs no update, or the SDK has no client
		/// version. Otherwise each pass builds a new AppUpdater. A server-closed result shows a
		/// message and then calls Os.UserQuit. The first redirect switches ResourceMan to the test
		/// server, then either returns when the SDK reports a client update available or starts
		/// another pass. Success exits the loop, a user cancel calls Os.UserQuit, and any other
		/// failure shows a message and loops again.
		/// </summary>
		private IEnumerator CheckClientUpdate()
		{
			if(!AppConfig.boot.auto_update_res || !PlatformInfo.NeedUpdate || string.IsNullOrEmpty(Bean<SDKMan>.Instance.ClientVersion)) {
				LogMan.Log("Skip client update: auto_update_res = {0}, platform.NeedUpdate = {1}, ClientVersion = {2}",
					AppConfig.boot.auto_update_res, PlatformInfo.NeedUpdate, Bean<SDKMan>.Instance.ClientVersion);
				yield break;
			}
			var item = new UIUpdateMessageItem();
			using(new UIEnterLock (item)) {
				while(true) {
					AppUpdater updater = new AppUpdater(Bean<ResourceMan>.Instance.ResourceUrl);
					item.SetUpdater(updater);
					// An updater that has already failed at construction skips the download, and
					// its Result is handled below.
					if(!updater.IsFailed) {
						yield return updater.UpdateFromServer();
					}
					if(updater.Result == Result.UpdateFail_ServerClosed) {
						yield return Bean<GameMan>.Instance.ShowMessageFail(updater.Result).Wait();
						Os.UserQuit();
					} else if(updater.Redirect && !Bean<ResourceMan>.Instance.redirectToTestServer) {
						Bean<ResourceMan>.Instance.redirectToTestServer = true;
						if(Bean<SDKMan>.Instance.IsClientUpdateAvailable) {
							yield break;
						}
						continue;
					}
					if(!updater.IsFailed) {
						break;
					} else if(updater.Result == Result.UpdateFail_UserCanceled) {
						Os.UserQuit();
					} else {
						yield return Bean<GameMan>.Instance.ShowMessageFail(updater.Result).Wait();
					}
				}
			}
		}
		
		/// <summary>
		/// Runs the same retry loop as the client update but without the SDK version check. Any
		/// failure shows a message and retries with a new ResourceUpdater. Success calls
		/// SetNeedReboot(true) only when files changed and otherwise leaves the flag untouched.
		/// </summary>
		private IEnumerator CheckResourceUpdate(System.Action<bool> SetNeedReboot)
		{
			if(!AppConfig.boot.auto_update_res || !PlatformInfo.NeedUpdate) {
				LogMan.Log("Skip resource update: auto_update_res = {0}, PlatformInfo.NeedUpdate = {1}",
					AppConfig.boot.auto_update_res, PlatformInfo.NeedUpdate);
				yield break;
			}
			var item = new UIUpdateMessageItem();
			using(new UIEnterLock (item)) {
				while(true) {
					ResourceUpdater updater = new ResourceUpdater(AppConfig.path_context.external_folder, Bean<ResourceMan>.Instance.ResourceUrl);
					item.SetUpdater(updater);
					if(!updater.IsFailed) {
						yield return updater.UpdateFromServer();
					}
					if(!updater.IsFailed) {
						if(updater.HasFileChange) {
							SetNeedReboot(true);
						}
						break;
					} else {
						yield return Bean<GameMan>.Instance.ShowMessageFail(updater.Result).Wait();
					}
				}
			}
		}

		/// <summary>
		/// Sends commits in order through the shared handler: first a time sync, then a login with
		/// the saved fight's dungeon and fight ids, then a forced login if the login was refused
		/// and a kick applies. The ids are 0 when there is no fight info. Each early exit leaves
		/// the handler's last result for UpdateNetData to check.
		/// </summary>
		private IEnumerator LoginAndSyncServerData(CommitHandler handler, ReadResult readResult)
		{
			global::Global.Assert(handler != null && readResult != null);
			int dungeonid = readResult.fightInfo != null? readResult.fightInfo.dungeonid: 0;
			int fightid = readResult.fightInfo != null? readResult.fightInfo.fightid: 0;
			yield return handler.Commit(Bean<TimeMan>.Instance.CommitSyncTime());
			if(!handler.LastIsAccpeted) yield break;
			yield return handler.Commit(Bean<UserMan>.Instance.CommitLoginAndSyncRole(dungeonid, fightid));
			if(!handler.LastIsAccpeted) {
				bool kick = false;
				// Retcode 10018 asks the user in a yes/no dialog, while 10038 sets kick without
				// asking. Any other refusal ends here unaccepted.
				if(handler.LastRetcode == 10018) {
					var waitKick = Bean<UiDialogMan>.Instance.ShowDialogYesNo(Locale.L("bootup.dialog.login.kickuser.indungeon"), null, null);
					yield return waitKick.Wait();
					kick = waitKick.Result;
				} else if(handler.LastRetcode == 10038) {
					kick = true;
				}
				if(kick) {
					yield return handler.Commit(Bean<UserMan>.Instance.CommitForceLoginAndSyncRole());
					if(!handler.LastIsAccpeted) yield break;
				}
			}
		}
		
		private void ValidateConfigIfEnabled()
		{
			if (AppConfig.validation.validate_resource) {
				new ResourceValidation().ValidateConfigs();
			}
		}

		/// <summary>
		/// Keeps only the type and retcode of the most recent commit, and each Commit overwrites
		/// them.
		/// </summary>
		private class CommitHandler
		{
			public bool LastIsAccpeted {
				get { return lastResult == CommitResult.Type.Accpet; }
			}

			public int LastRetcode {
				get { return lastRetcode; }
			}

			public IEnumerator Commit(WaitResult<CommitResult> task)
			{
				if (task == null)
				{
					// A null task or result throws instead of being recorded.
					throw new System.NullReferenceException("CommitHandler.Commit() task is null");
				}
				yield return task.Wait();
				if (task.Result == null)
				{
					throw new System.NullReferenceException("CommitHandler.Commit() task.Result is null");
				}
				lastResult = task.Result.type;
                lastRetcode = task.Result.retcode;
			}

			private CommitResult.Type lastResult;
            private int lastRetcode;
		}

		/// <summary>
		/// Reads the selected server from AppConfig and the account fields from the SDK, so it must
		/// run after server selection and SDK login; UserMan.OnConnectServer is passed along as
		/// well.
		/// </summary>
		private static void SetupNetConnection()
		{
			Bean<NetworkMan>.Instance.SetupConnection(new ConnectInfo(
				AppConfig.server.GetSelectedServer(),
				IdentityMan.ClientIdentity, Bean<SDKMan>.Instance.Channel, Bean<SDKMan>.Instance.OS,
				Bean<SDKMan>.Instance.Uid, Bean<SDKMan>.Instance.Token, Bean<SDKMan>.Instance.UserName, Config.serverconst.server_status_url,
				Bean<UserMan>.Instance.OnConnectServer));
		}
		
		private void SetupSDKAccount()
		{
			user.SetAccontId(Bean<SDKMan>.Instance.Uid);
		}

		/// <summary>
		/// Marks every global asset path with reason BootGlobal, then calls LoadAndUnload once for
		/// the whole batch.
		/// </summary>
		private void LoadGlobalAssets()
		{
			var staticAssets = AppConfig.path.GetGlobalAssetFiles();
			foreach(var path in staticAssets) {
				Bean<ResourceMan>.Instance.MarkAllocGlobal(path, ResourceMan.Reason.BootGlobal);
			}
			Bean<ResourceMan>.Instance.LoadAndUnload();
		}
		
		private void InitAudioSystem()
		{
			AudioTrackPlayer.Instance.Init();
		}
		
		/// <summary>
		/// hasData is true only when the full save loaded; fightInfo is read only when it did not,
		/// so it stays null whenever hasData is true.
		/// </summary>
		private class ReadResult
		{
			public bool hasData;
			public DataLocalFightInfo fightInfo;
		}
	}
}
