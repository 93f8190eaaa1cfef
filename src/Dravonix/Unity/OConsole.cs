/*
 * Draws an in-game debug console with Unity's immediate-mode GUI: a header bar with FPS, memory
 * and network status and, when expanded, a tab grid whose selected tab draws buttons that send
 * debug commits, change time scale and frame rate, list loaded bundles and load or replay fight
 * records. OnGUI gates everything on AppConfig.debug.showConsole, then DrawGUI draws the header,
 * locks or unlocks cameras to match the expanded state, and dispatches to one OnGUI_ method per
 * Tab. Buttons drawn by DrawBtn, DrawBtnGrids and DrawBtnWithInput run their actions inside the
 * draw call, so every action executes during OnGUI. Text inputs live in string fields that each
 * tab reassigns from the helper's return value every frame. Visibility changes reach OnSetVisible
 * subscribers through NotifySetVisible, and the selected debug replay is shared through
 * ExposeData.
 */
using UnityEngine;
using System.Linq;
using Debug = UnityEngine.Debug;
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Dravonix.Unity
{
	public class OConsole : Bean<OConsole>
	{
		#region TestCommand
		/// <summary>
		/// A button caption paired with the action DrawBtnGrids or DrawBtnWithInput invokes when
		/// that button is clicked; the action runs inside the same draw call.
		/// </summary>
		struct Cmd
		{
			public readonly string Label;
			public readonly Action OnClick;

			public Cmd(string label, Action onClick)
			{
				Label = label;
				OnClick = onClick;
			}
		}
		#endregion

		#region Tab
		/// <summary>
		/// DrawGUI casts the SelectionGrid index straight to Tab, so the enum order defines which
		/// method each grid cell dispatches to.
		/// </summary>
		public enum Tab
		{
			Scene,
			Logs,
			SaveAndNet,
			Cards,
			Items,
			Dungeon,
			Replay,
			DebugReplay,
			UI,
			Time,
			Resource,
			TaskAndActivity,
			Equipment,
			HideConsole,
		}
		/// <summary>
		/// Captions for the tab grid, indexed by the Tab value's int, so entry i must describe Tab
		/// i; both lists hold 14 entries, and reordering one without the other sends clicks to the
		/// wrong tab.
		/// </summary>
		public static readonly string[] TabNames = new string[]
		{
			"Scene",
			"Logs",
			"SaveAndNet",
			"Cards",
			"Items",
			"Dungeon",
			"Replay",
			"DebugReplay",
			"UI",
			"Time",
			"Resource",
			"Task",
			"Equipment",
			"HideConsole",
		};
		#endregion

		#region exports

		/// <summary>
		/// Holds state that other code reads through GetExposeData; the same instance is returned
		/// every time, so readers see updates made by OnGUI_DebugReplay.
		/// </summary>
		public class ExposeData
		{
			public DataFightDebugReplay selectedDebugReplay;
		}

		#endregion

		/// <summary>
		/// Raised with the current IsVisible() value whenever NotifySetVisible runs, after
		/// ToggleVisible, after data load and from the HideConsole tab.
		/// </summary>
		public event System.Action<bool> OnSetVisible;

		#region Members
		/// <summary>
		/// Whether the tab area is expanded, separate from overall console visibility, which lives
		/// in AppConfig.debug.showConsole.
		/// </summary>
		private bool showContent;
		private Tab curTab;
		/// <summary>
		/// Time.time of the last dynamic font reload; Update compares against it to reload at most
		/// once per FontUpdateDuration.
		/// </summary>
		private float lastFontUpdate;

		#region 内存speed
		/// <summary>
		/// When false, ShowQuickMem stops calling MemoryInfo.Update, so the header memory label
		/// keeps its last values.
		/// </summary>
		private bool updateQuickMem = true;
		private Vector2 scrollCommands = Vector2.zero;

		private readonly Fps fps = new Fps();
		const float FontUpdateDuration = 1;
		#endregion

		#region 时间测试项
		/// <summary>
		/// Time-scale percentage shown in the Time tab; 100 maps to a TimeScale of 1.0.
		/// </summary>
		private int speed = 100;
		/// <summary>
		/// Target frame rate pushed to Application.targetFrameRate while the Time tab is shown;
		/// kept at 1 or above.
		/// </summary>
		private int setFps = 30;
		private string setTotalLoginDayValue = "1";
		private string setTotalSignDayValue = "1";
		private string setForceTaskAcceptId = "1";
		private string setForceTaskFinishId = "1";

		#endregion

		#region 装备锻造

		private string forgeItem = "1";
		#endregion

		private string needEquipCard = "1";
		private string strEquipCount = "1";
		private readonly ExposeData exposeData = new ExposeData();
		#endregion


		#region 账户测试参数
		private string addDataValue = "100";
		private string setLevelValue = "80";

		//card
		private string strCardLevel = "1";
		private string strSkillLevel = "1";
		private string strCardPackSize = "500";
		private string strEvolve = "0";

		//item
		private string strItemcount = "1";
		//serial
		private string strFromItemId = "1";
		private string strToItemId = "1";
		#endregion

		#region base func
		/// <summary>
		/// Starts collapsed and subscribes OnDataLoaded so the console's initial visibility is
		/// taken from the environment config once game data loads.
		/// </summary>
		public override void OnInit()
		{
			showContent = false;
			Bean<GameData>.Instance.OnLoaded += OnDataLoaded;
		}

		/// <summary>
		/// Flips the shared AppConfig flag rather than a field of this class, then informs
		/// subscribers of the new state.
		/// </summary>
		public void ToggleVisible()
		{
			AppConfig.debug.showConsole = !AppConfig.debug.showConsole;
			NotifySetVisible();
		}

		public bool IsVisible()
		{
			return AppConfig.debug.showConsole;
		}

		/// <summary>
		/// Nothing is drawn while hidden. Any exception from DrawGUI, including parse failures
		/// inside button actions, is passed to LogMan.Error so the UISceneMan GUI below still gets
		/// its turn in the same frame.
		/// </summary>
		public void OnGUI()
		{
			if (!IsVisible())
			{
				return;
			}

			// In Unity, GUI scripts with a higher depth value are drawn behind those with a lower
			// one.
			GUI.depth = 200;
			try
			{
				DrawGUI();
			}
			catch(Exception e)
			{
				LogMan.Error(e);
			}
			Bean<UISceneMan>.Instance.OnGUI();

		}

		public ExposeData GetExposeData()
		{
			return exposeData;
		}
		#endregion

		#region common func
		/// <summary>
		/// Runs only while the console is visible; fps.OnFrame counts frames for the header label.
		/// </summary>
		public void Update()
		{
			if (!IsVisible())
			{
				return;
			}

			fps.OnFrame();

			// Reloads dynamic fonts about once per second while expanded. Example: lastFontUpdate
			// 0 and Time.time 1.2 gives 1.2 > 1, so fonts reload and lastFontUpdate becomes 1.2;
			// the next reload waits until Time.time passes 2.2.
			if (showContent && Time.time > FontUpdateDuration + lastFontUpdate)
			{
				Bean<UiMan>.Instance.ReloadDynamicFonts();
				lastFontUpdate = Time.time;
			}
		}

		/// <summary>
		/// The console shows only when both enable_console and show_console are set in the
		/// environment config.
		/// </summary>
		void OnDataLoaded()
		{
			AppConfig.debug.showConsole = Config.env.enable_console && Config.env.show_console;
			NotifySetVisible();
		}

		void NotifySetVisible()
		{
			if (OnSetVisible != null)
			{
				OnSetVisible(IsVisible());
			}
		}

		/// <summary>
		/// Header row first, then the camera lock, then the tab body. The lock or unlock call is
		/// repeated every frame to match showContent rather than only when it changes.
		/// </summary>
		private void DrawGUI()
		{
			SetStyle();
			GUILayout.BeginHorizontal("box");
			// Saved so the code below can detect the frame in which the user collapses the
			// console.
			bool preShow = showContent;
			showContent = GUILayout.Toggle(showContent, "Console", GUILayout.Width(100));
			ShowFps();
			ShowQuickMem();
			ShowConnection();
			GUILayout.EndHorizontal();

			if (showContent)
			{
				Bean<UiMan>.Instance.LockCameras(UiMan.LockReason.Console);
			}
			else
			{
				Bean<UiMan>.Instance.UnlockCameras(UiMan.LockReason.Console);
			}

			// curTab only changes inside the expanded branch, since the grid is not drawn while
			// collapsed.
			var preTab = curTab;

			if (showContent)
			{
				GUILayout.BeginVertical("box", GUILayout.Width(480));
				curTab = (Tab)GUILayout.SelectionGrid((int)curTab, TabNames, 4);
			}

			// Runs when leaving a tab or in the frame the content is collapsed, so the Logs tab
			// gets OnHide both when another tab is picked and when the console is closed while on
			// it.
			if ((preTab != curTab) || (preShow != showContent && !showContent))
            {
				switch (preTab)
				{
					case Tab.Logs:
						OnGUI_Log_Hide();
						break;
				}
            }

			if (showContent)
			{
				scrollCommands = GUILayout.BeginScrollView(scrollCommands);
				switch (curTab)
				{
					case Tab.Scene:
						OnGUI_Scene();
						break;
					case Tab.Logs:
						OnGUI_Logs();
						break;
					case Tab.SaveAndNet:
						OnGUI_SaveAndNet();
						break;
					case Tab.Cards:
						OnGUI_Cards();
						break;
					case Tab.Items:
						OnGUI_Items();
						break;
					case Tab.Dungeon:
						OnGUI_Dungeon();
						break;
					case Tab.Replay:
						OnGUI_Replay();
						break;
					case Tab.DebugReplay:
						OnGUI_DebugReplay();
						break;
					case Tab.UI:
						OnGUI_UI();
						break;
					case Tab.Time:
						OnGUI_Time();
						break;
					case Tab.Resource:
						OnGUI_Resource();
						break;
					case Tab.TaskAndActivity:
						OnGUI_TaskAndActivity();
						break;
					case Tab.Equipment:
						OnGUI_Equipment();
						break;
					// Restores the previous tab so HideConsole is never left selected; the next
					// time the console opens it shows the tab that was active before.
					case Tab.HideConsole:
						curTab = preTab;
						OnGUI_HideConsole();
						break;
				}
				GUILayout.EndScrollView();
				GUILayout.EndVertical();
			}

		}
		#endregion

		#region 时间Tab
		private string selectReplayStep = "0";
		/// <summary>
		/// Speed and Fps rows share one pattern: a preset button sets force inside
		/// DrawBtnWithInput, and a clicked preset wins over the typed number.
		/// </summary>
		private void OnGUI_Time()
		{
			GUILayout.Label("Local Time " + DateTime.Now.ToLongTimeString());
			GUILayout.Label("Server Time " + Bean<TimeMan>.Instance.CurTimeDate().ToLongTimeString());
			GUILayout.Label("Game Time " + Time.time.ToString("F3"));
			int force = -1, forceInt;
			// Example: text "150" with no click gives speed 150 and TimeScale 1.5; clicking Slow
			// sets force to 40, so speed becomes 40 whatever was typed. Negative numbers are
			// ignored, and non-numeric text leaves speed unchanged unless a preset was clicked.
			if (int.TryParse(DrawBtnWithInput(speed.ToString(), "Speed", new Cmd("Fast", () => force = 200), new Cmd("Normal", () => force = 100), new Cmd("Slow", () => force = 40), new Cmd("VerySlow", () => force = 10), new Cmd("Stop", () => force = 0)), out forceInt))
			{
				if (force >= 0)
				{
					speed = force;
				}
				else if (forceInt >= 0)
				{
					speed = forceInt;
				}
			}
			else
			{
				if (force >= 0)
				{
					speed = force;
				}
			}
			// Written every frame the Time tab is drawn through the controller keyed "OConsole",
			// so the value stays applied while the tab is open.
			Bean<TimeScaleMan>.Instance.GetController("OConsole").TimeScale = speed / 100.0f;

			// Reset so a Speed preset clicked this frame is not applied to Fps as well.
			force = -1;
			if (int.TryParse(DrawBtnWithInput(setFps.ToString(), "Fps", new Cmd("Fast", () => force = 60), new Cmd("Normal", () => force = 30), new Cmd("Slow", () => force = 10), new Cmd("VerySlow", () => force = 2)), out forceInt))
			{
				// Fps presets and typed values must be at least 1; 0 or below is ignored.
				if (force >= 1)
				{
					setFps = force;
				}
				else if (forceInt >= 1)
				{
					setFps = forceInt;
				}
			}
			else
			{
				if (force >= 1)
				{
					setFps = force;
				}
			}
			// Only assigned when it differs, so the engine setting is not rewritten every frame.
			if (Application.targetFrameRate != setFps)
			{
				Application.targetFrameRate = setFps;
			}
		}
		#endregion

		#region 资源Tab
		private void OnGUI_Resource()
		{
			BundleLoader loader = Bean<BundleLoader>.Instance;

			// Shows the generation-0 collection count, which grows when "gc" is pressed.
			GUILayout.Label(string.Format("gc count {0}\n", GC.CollectionCount(0)));
			DrawBtnGrids(4,
							new Cmd("gc", () => { GC.Collect(); }),
							new Cmd("kill res", () => { Bean<ResourceReleaseMan>.Instance.UnloadUnusedAssets(); })
						);

			// Each loaded file becomes its name without extension, with "[x]" appended when
			// GetLoadedMainAsset returns null; the list is sorted for a stable display order.
			string[] loadedBundles = loader.LoadedFiles().Select(o => Path.GetFileNameWithoutExtension(o) + (loader.GetLoadedMainAsset(o) == null ? "[x]" : string.Empty)).ToArray();
			Array.Sort(loadedBundles);
			GUILayout.Label(string.Format("bundle files: {0} ([x]means no main asset)\n",loadedBundles.Count()));
			foreach (var bundle in loadedBundles)
			{
				GUILayout.Label(bundle);
			}
		}
		#endregion

		#region 任务Tab
		/// <summary>
		/// Each row pairs a text field with a commit. int.Parse runs only when the button is
		/// clicked, and a non-numeric field then throws into OnGUI's catch.
		/// </summary>
		private void OnGUI_TaskAndActivity()
		{
			DrawBtn("RefreshMarket", () => Bean<DebugCommitMan>.Instance.CommitForceRefreshMarket());
			setTotalSignDayValue = DrawBtnWithInput(setTotalSignDayValue, "totalSign", new Cmd("signedDayNum", () => Bean<DebugCommitMan>.Instance.CommitSetTotalSignDay(int.Parse(setTotalSignDayValue))));
			setTotalLoginDayValue = DrawBtnWithInput(setTotalLoginDayValue, "totalLogin", new Cmd("dayNum", () => Bean<DebugCommitMan>.Instance.CommitSetTotalLoginDay(int.Parse(setTotalLoginDayValue))));
			setForceTaskAcceptId = DrawBtnWithInput(setForceTaskAcceptId, "TaskAccept", new Cmd("setForceTaskAcceptId", () => Bean<DebugCommitMan>.Instance.CommitForceTaskAccept(int.Parse(setForceTaskAcceptId))));
			setForceTaskFinishId = DrawBtnWithInput(setForceTaskFinishId, "TaskFinish", new Cmd("setForceTaskFinishId", () => Bean<DebugCommitMan>.Instance.CommitForceTaskFinish(int.Parse(setForceTaskFinishId))));
			DrawBtn("TaskDayRefresh", () => Bean<DebugCommitMan>.Instance.CommitForceRefreshDayTask());
			DrawBtn("TaskWeekRefresh", () => Bean<DebugCommitMan>.Instance.CommitForceRefreshWeekTask());
			DrawBtn("CheckData", () => Bean<TaskMan>.Instance.OutputTaskData("@Tester OConsole--CheckData"));
		}
		#endregion

		#region 装备Tab
		/// <summary>
		/// Rows are drawn in horizontal boxes with the label, field and button side by side.
		/// </summary>
		private void OnGUI_Equipment()
		{
			GUILayout.BeginHorizontal("box");
			GUILayout.Label("forge item id", GUILayout.Width(60));
			forgeItem = GUILayout.TextField(forgeItem, GUILayout.Width(100));
			DrawBtn("ItemForge", () => Bean<DebugCommitMan>.Instance.CommitItemForgeTask(int.Parse(forgeItem)));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal("box");
			GUILayout.Label("evolve card id", GUILayout.Width(60));
			// The Evolve and Equip All rows both bind needEquipCard, so editing either field
			// changes the id used by both buttons.
			needEquipCard = GUILayout.TextField(needEquipCard, GUILayout.Width(100));
			DrawBtn("Evolve", () => Bean<DebugCommitMan>.Instance.CommitCardEvolveTask(int.Parse(needEquipCard)));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal("box");
			GUILayout.Label("equip all card id", GUILayout.Width(60));
			needEquipCard = GUILayout.TextField(needEquipCard, GUILayout.Width(100));
			DrawBtn("Equip All", () => Bean<DebugCommitMan>.Instance.CommitCardEquipAllTask(int.Parse(needEquipCard)));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal("box");
			// The four buttons share one count and differ only in the item type they add.
			strEquipCount = DrawBtnWithInput(strEquipCount, "Count", 
				new Cmd("All Equipment", () => Bean<DebugCommitMan>.Instance.CommitAddAllItems(ConfItem.ItemType.ITEM_TYPE_EQUIP, int.Parse(strEquipCount))),
				new Cmd("All Material", () => Bean<DebugCommitMan>.Instance.CommitAddAllItems(ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL, int.Parse(strEquipCount))),
				new Cmd("All Special", () => Bean<DebugCommitMan>.Instance.CommitAddAllItems(ConfItem.ItemType.ITEM_TYPE_SPECIAL, int.Parse(strEquipCount))),
				new Cmd("All Gift", () => Bean<DebugCommitMan>.Instance.CommitAddAllItems(ConfItem.ItemType.ITEM_TYPE_GIFT, int.Parse(strEquipCount))));
			GUILayout.EndHorizontal();

		}
		#endregion

		#region UI Test
		private void OnGUI_UI()
		{
			if (GUILayout.Button("CardPack"))
			{
				Bean<SceneMainMenu>.Instance.NavigatorAdvance(new CmdCardPack(), null);
			}
		}
		#endregion

		#region HideConsole Test
		/// <summary>
		/// Hides the whole console, collapses the content and releases the camera lock directly,
		/// since DrawGUI will not run again to release it while hidden.
		/// </summary>
		private void OnGUI_HideConsole()
		{
			AppConfig.debug.showConsole = false;
			showContent = false;
			NotifySetVisible();
			Bean<UiMan>.Instance.UnlockCameras(UiMan.LockReason.Console);
		}
		#endregion

		#region style
		private GUIStyle styleListButton;
		private GUIStyle styleFreeButton;

		/// <summary>
		/// Runs its body only while either style is still null, so it effectively runs once. It
		/// changes the global GUI.skin, which affects every other OnGUI drawn with the default
		/// skin.
		/// </summary>
		private void SetStyle()
		{
			if (styleListButton == null || styleFreeButton == null)
			{
				GUI.skin.toggle.fontSize = 20;
				GUI.skin.toggle.fixedHeight = 80;
				GUI.skin.button.fontSize = 20;
				GUI.skin.button.fixedHeight = 60;
				GUI.skin.button.fixedWidth = 120;
				GUI.skin.verticalScrollbar.fixedWidth = 50;
				GUI.skin.verticalScrollbarThumb.fixedWidth = 50;
				GUI.skin.textField.fontSize = 20;
				GUI.skin.textField.fixedHeight = 60;
				GUI.skin.textField.fixedWidth = 100;
				GUI.skin.label.fontSize = 20;
				styleListButton = new GUIStyle(GUI.skin.button) {
					alignment = TextAnchor.MiddleLeft,
					fixedHeight = 60,
					fixedWidth = 360,
					fontSize = 16
				};
				// fixedWidth 0 leaves the width to GUILayout, so the button sizes to its caption
				// instead of the 120 set on the skin.
				styleFreeButton = new GUIStyle(GUI.skin.button) {
					alignment = TextAnchor.MiddleLeft,
					fixedHeight = 60,
					fixedWidth = 0
				};
			}
		}
		#endregion

		#region 内存Tap栏
		private void ShowFps()
		{
			GUILayout.Label(string.Format("fps{0}", fps.CurFps), GUILayout.Width(60));
		}

		/// <summary>
		/// Skipped on platforms where MemoryInfo is not implemented. Clicking the label toggles
		/// live updates.
		/// </summary>
		private void ShowQuickMem()
		{
			if (MemoryInfo.Implemented == false)
			{
				return;
			}
			if (updateQuickMem)
			{
				MemoryInfo.Update();
			}
			var info = MemoryInfo.GetInfo();
			// pss is divided by 1024 once and availMem twice with integer division, so availMem
			// shows whole units; for example an availMem of 3221225472 shows as 3072.
			string memLabel = string.Format(
				"{0:F2}M/{1}M {2}",
				info.pss / 1024.0f,
				info.availMem / 1024 / 1024,
				info.lowMemory == false ? string.Empty : "low");
			updateQuickMem = GUILayout.Toggle(updateQuickMem, memLabel, GUILayout.Width(200));
		}
		#endregion

		#region 网络Tap栏
		private void ShowConnection()
		{
			var local = Bean<NetworkMan>.Instance.IsLocalMode;
			string label = local ? "Local" : "Net";
			string conn = NetStatus();
			GUILayout.Label(string.Format("{0} {1}", label, conn), GUILayout.Width(100));
		}

		/// <summary>
		/// Maps the three handled network states to short labels; any other state throws, and the
		/// exception is logged by OnGUI's catch.
		/// </summary>
		static string NetStatus()
		{
			switch (Bean<NetworkMan>.Instance.NetState)
			{
				case NetworkState.ConnectAndCheckIndentity:
					return "conn";
				case NetworkState.Online:
					return "on";
				case NetworkState.NotConnected:
					return "off";
			}
			throw new NotImplementedException(string.Format("bad type {0}", Bean<NetworkMan>.Instance.NetState));
		}
		#endregion

		#region 场景Tab
		private void OnGUI_Scene()
		{
			GUILayout.Label(string.Format("external = {0}", AppConfig.path_context.external_folder));
			GUILayout.Label(string.Format("platform = {0}", PlatformInfo.Platform));
			GUILayout.Label(string.Format("app task count = {0}", AppCoroutineHost.Instance.TaskCount));
			GUILayout.Label(string.Format("device = {0}{1}", IdentityMan.ClientIdentity, IdentityMan.IsUsingFakeIdentiy ? "[faked]" : string.Empty));
			GUILayout.Label(string.Format("SDK Account = {0}_{1}",Bean<SDKMan>.Instance.Channel, Bean<SDKMan>.Instance.Uid));
		
			// Role name and timestamps are read only when a role exists.
			if (Bean<GameData>.Instance.HasRole)
			{
				GUILayout.Label(string.Format("{0}\nlogin: {1} {2}\nnow:  {3}"
					, Bean<GameData>.Instance.net.role.name
					, TimeUtil.CTimeToDate(Bean<GameData>.Instance.net.serial.login_timestamp)
					,Bean<UserMan>.Instance.NeedDailyReboot()?"NeedDailyReboot":string.Empty
					, Bean<TimeMan>.Instance.CurTimeDate()
					));
			}

			// Unlike the header label, this refreshes memory info every frame the Scene tab is
			// open, regardless of the updateQuickMem toggle.
			if (MemoryInfo.Implemented)
			{
				MemoryInfo.Update();
				GUILayout.BeginVertical("box");
				MemoryInfo.Info info = MemoryInfo.GetInfo();
				GUILayout.Label(
					string.Format(
						"pss {0:F1}M  privDirty {1:F1}M shareDirty {2:F1}M",
						info.pss / 1024.0f,
						info.privateDirty / 1024.0f,
						info.sharedDirty / 1024.0f));
				// Here availMem, threshold and totalMem are divided by 1024 twice in floating
				// point, so one decimal place is kept.
				GUILayout.Label(
					string.Format(
						"avail {0:F1}M  threshold {1:F1}M total {2:F1}M{3}",
						info.availMem / 1024.0f / 1024.0f,
						info.threshold / 1024.0f / 1024.0f,
						info.totalMem / 1024.0f / 1024.0f,
						info.lowMemory ? "[low]" : string.Empty));
				GUILayout.EndVertical();
			}
		}
		#endregion

		#region log Tap栏
		/// <summary>
		/// Log drawing and hiding are delegated to ConsoleLog; DrawGUI calls OnGUI_Log_Hide when
		/// the Logs tab is left.
		/// </summary>
		void OnGUI_Logs()
		{
			ConsoleLog.OnGUI();
		}
		void OnGUI_Log_Hide()
		{
			ConsoleLog.OnHide();
		}
		#endregion

		#region 保存网络Tap栏
		private void OnGUI_SaveAndNet()
		{
			#region sever id

			// GetSelectedServer is called twice, once per field shown.
			GUILayout.Label(string.Format("server : #{0} {1} {2}",
				AppConfig.server.GetSelectedServer().serverid,
				AppConfig.server.GetSelectedServer().name,
				Application.internetReachability));

			DrawBtnGrids(4, new Cmd("deleterole", () => Bean<GameMan>.Instance.DeleteRole()),
				new Cmd("reload game", () => Bean<GameMan>.Instance.Reboot()),
				new Cmd("disconnet", () => Bean<NetworkMan>.Instance.Disconnect()),
				new Cmd("save config", () =>
				{
					// Writes the static fields of AppConfig and Config to their export folders in
					// the codegen format.
					ConfigSerializer.WriteStaticFields(typeof(AppConfig), AppConfig.path.ExportBootConfigFolder, DravonixDataFormat.DATA_FORMAT_CODEGEN);
					ConfigSerializer.WriteStaticFields(typeof(Config), AppConfig.path.ExportExternalXMLConfigFolder, DravonixDataFormat.DATA_FORMAT_CODEGEN);
				}));
			#endregion
			#region add data
			addDataValue = DrawBtnWithInput(addDataValue, "point", new Cmd("AddMoney", () => Bean<DebugCommitMan>.Instance.CommitAddMoney(int.Parse(addDataValue))), new Cmd("AddCash", () => Bean<DebugCommitMan>.Instance.CommitAddCash(int.Parse(addDataValue))),
			new Cmd("FriendPoint", ()=> Bean<DebugCommitMan>.Instance.CommitAddFriendPoint(int.Parse(addDataValue))),
			new Cmd("AddSp", () => Bean<DebugCommitMan>.Instance.CommitAddSp(int.Parse(addDataValue))),
			new Cmd("AddExp", () => Bean<DebugCommitMan>.Instance.CommitAddExp(int.Parse(addDataValue))),
			new Cmd("AddMedal", () => Bean<DebugCommitMan>.Instance.CommitAddMedal(int.Parse(addDataValue))));
			setLevelValue = DrawBtnWithInput(setLevelValue, "level", new Cmd("SetLevel", () => Bean<DebugCommitMan>.Instance.CommitSetLevel(int.Parse(setLevelValue))));

			#endregion
			#region fake identity

			// The text field is bound straight to settings.fakeIdentity, so typing changes it
			// immediately; Set and Clear then trigger the reboot paths.
			Bean<GameData>.Instance.settings.fakeIdentity = DrawBtnWithInput(Bean<GameData>.Instance.settings.fakeIdentity, "fake id", 
				new Cmd("Set", () => Bean<GameMan>.Instance.UseFakeIdAndReboot()), 
				new Cmd("Clear", () => Bean<GameMan>.Instance.UseRealIdAndReboot())
				); 
			#endregion
			#region auto reboot
			AppConfig.debug.alwaysDailyReboot = GUILayout.Toggle(AppConfig.debug.alwaysDailyReboot, "Alway Daily Reboot");
			#endregion
			#region 读取记录
			// One Load button per configured test save folder. The folder string is formatted
			// against AppConfig.path_context before reading, and the caption uses only its last
			// path segment.
			DrawBtnGrids(4,AppConfig.path.test_save_folders.Select((folder) => {
				return new Cmd(string.Format("Load {0}", System.IO.Path.GetFileName(folder)), () => Bean<GameData>.Instance.Read(StringUtil.Format(folder, AppConfig.path_context), AppConfig.boot.saveFormat));
			}).ToArray());
			#endregion
			#region local mode

			// The toggle is compared with the value read before drawing, so SetLocalMode and the
			// reboot prompt run only in the frame the user changes it.
			bool preIsLocalMode = Bean<NetworkMan>.Instance.IsLocalMode;
			bool isLocalMode = GUILayout.Toggle(Bean<NetworkMan>.Instance.IsLocalMode, "LocalMode");
			if (isLocalMode != preIsLocalMode)
			{
				Bean<NetworkMan>.Instance.SetLocalMode(isLocalMode);
				var hint = isLocalMode ? Locale.L("boot.reboot.localmode") : Locale.L("boot.reboot.netmode");
				Bean<GameMan>.Instance.ShowMessageBoxAndReboot(hint);
			}
			#endregion
		}
		#endregion

		#region 卡片Tap栏
		/// <summary>
		/// Config id chosen for Create Card, and the grid index DrawSelectConfig keeps in step with
		/// it.
		/// </summary>
		int idCardConfSelect = 0;
		int indexCardConfSelect = 0;
		bool cardMutant = false;
		bool cardEquipOn = false;
		/// <summary>
		/// Drawn only when a role exists. The selector, the level, skill and evolve fields, and the
		/// toggle feed every create button below.
		/// </summary>
		private void OnGUI_Cards()
		{
			if (Bean<GameData>.Instance.HasRole)
			{
				idCardConfSelect = DrawSelectConfig<ConfCard>(idCardConfSelect, Config.cards, "card", ref indexCardConfSelect);

				GUILayout.BeginHorizontal("box");
				GUILayout.Label("Lv", GUILayout.Width(60));
				strCardLevel = GUILayout.TextField(strCardLevel, GUILayout.Width(100));
				GUILayout.Label("Skill", GUILayout.Width(60));
				strSkillLevel = GUILayout.TextField(strSkillLevel, GUILayout.Width(100));
				GUILayout.Label("Evolve", GUILayout.Width(60));
				strEvolve = GUILayout.TextField(strEvolve, GUILayout.Width(100));
				cardEquipOn = GUILayout.Toggle(cardEquipOn, "EquipOn");
				GUILayout.EndHorizontal();

				DrawBtnGrids(4,
					new Cmd("Create Card", () => Bean<DebugCommitMan>.Instance.CommitCreateCard(idCardConfSelect, int.Parse(strCardLevel), cardMutant, int.Parse(strSkillLevel), int.Parse(strEvolve), cardEquipOn)),
					new Cmd("Create All", () => Bean<DebugCommitMan>.Instance.CommitCreateAllCards(int.Parse(strCardLevel), cardMutant, int.Parse(strSkillLevel), int.Parse(strEvolve), cardEquipOn)),
					new Cmd("Create ☆1", CreateCardsOfStar(1)),
					new Cmd("Create ☆2", CreateCardsOfStar(2)),
					new Cmd("Create ☆3", CreateCardsOfStar(3)),
					new Cmd("Create ☆4", CreateCardsOfStar(4)),
					new Cmd("Create ☆5", CreateCardsOfStar(5)),
					new Cmd("Clear All", () => Bean<DebugCommitMan>.Instance.CommitClearAllCards())
					);

				strCardPackSize = DrawBtnWithInput(strCardPackSize, "size", new Cmd("Set pack size", () => Bean<DebugCommitMan>.Instance.CommitSetPackSize(int.Parse(strCardPackSize))));
			}
		}

		/// <summary>
		/// Builds the action for one star button. The fields are parsed when the action runs, so it
		/// uses the values present at click time, not at construction.
		/// </summary>
		private System.Action CreateCardsOfStar(int star)
		{
			return () => Bean<DebugCommitMan>.Instance.CommitCreateCardsOfStar(star, int.Parse(strCardLevel), cardMutant, int.Parse(strSkillLevel), int.Parse(strEvolve), cardEquipOn);
		}
		#endregion

		#region 道具Tap栏
		int idItemSelect = 0;
		int indexItemSelect = 0;
		/// <summary>
		/// Serial creation uses the from and to ids plus the shared strItemcount also used by Add
		/// Item.
		/// </summary>
		private void OnGUI_Items()
		{
			idItemSelect = DrawSelectConfig<ConfItem>(idItemSelect, Config.items, "item", ref indexItemSelect);
			strItemcount = DrawBtnWithInput(strItemcount, "Count", new Cmd("Add Item", () => Bean<DebugCommitMan>.Instance.CommitAddItem(idItemSelect, int.Parse(strItemcount))));
			DrawBtn("Clear All", () => Bean<DebugCommitMan>.Instance.CommitClearAllItems());

			GUILayout.BeginHorizontal();
			GUILayout.Label("from", GUILayout.Width(40));
			strFromItemId = GUILayout.TextField(strFromItemId, GUILayout.Width(100));
			GUILayout.Label("to", GUILayout.Width(40));
			strToItemId = GUILayout.TextField(strToItemId, GUILayout.Width(100));
			DrawBtn("连续创建", () => Bean<DebugCommitMan>.Instance.CommitAddSerialItems(int.Parse(strFromItemId), int.Parse(strToItemId), int.Parse(strItemcount)));
			GUILayout.EndHorizontal();

		}
		#endregion

		#region 副本Tap栏
		private string strFinishDungeonId = "111";
		private void OnGUI_Dungeon()
		{
			// Fight buttons look up the GameFight state and do nothing when no fight state is
			// active; Bomb, Kill and the AutoSave pair do nothing when SceneFight has no GUI.
			DrawBtnGrids(3, new Cmd("fail now", () =>
				 {
					 var gamefight = Bean<GameMan>.Instance.GetState<GameFight>();
					 if (gamefight != null)
					 {
						 gamefight.Lose();
					 }
				 }),
				 new Cmd("win ☆☆☆", () =>
				 {
					 var gamefight = Bean<GameMan>.Instance.GetState<GameFight>();
					 if (gamefight != null)
					 {
						 gamefight.DebugWin(new DataFightLog(), DungeonStatus.AllStar);
					 }
				 }),
				 new Cmd("win ☆", () =>
				 {
					 var gamefight = Bean<GameMan>.Instance.GetState<GameFight>();
					 if (gamefight != null)
					 {
						 gamefight.DebugWin(new DataFightLog(), DungeonStatus.Cleared);
					 }
				 }),
				 new Cmd("Dungeons", () =>
				 {
					 Bean<SceneMainMenu>.Instance.NavigatorAdvance(new CmdDungeonSelection(), null);
				 }),
				new Cmd("Finish All☆", () => Bean<DebugCommitMan>.Instance.CommitClearAllDungeons()),
				new Cmd("Finish All☆☆☆", () => Bean<DebugCommitMan>.Instance.CommitFullClearAllDungeons()),
				new Cmd("Bomb", () =>
				{
					var gui = Bean<SceneFight>.Instance.GetGui();
					if (gui != null) { Bean<SceneFight>.Instance.GetGui().TutorialExplodeBombs(); }
				}),
				  new Cmd("Kill", () =>
				  {
					  var gui = Bean<SceneFight>.Instance.GetGui();
					  if (gui != null) { Bean<SceneFight>.Instance.GetGui().TutorialKillMonsters(); };
				  }));
			// Finish sets the dungeon's clear count to 1 and Clear sets it to 0.
			strFinishDungeonId = DrawBtnWithInput(strFinishDungeonId, "id",
				new Cmd("Finish", () => Bean<DebugCommitMan>.Instance.CommitSetDungeonClearCount(int.Parse(strFinishDungeonId), 1)),
				 new Cmd("Clear", () => Bean<DebugCommitMan>.Instance.CommitSetDungeonClearCount(int.Parse(strFinishDungeonId), 0)));

			DrawBtnGrids(3, new Cmd("AutoSave off", () =>
				 {
					 var gui = Bean<SceneFight>.Instance.GetGui();
					 if (gui != null)
					 {
						 gui.AutoSave = false;
					 }
				 }),
				 new Cmd("on", () =>
				 {
					 var gui = Bean<SceneFight>.Instance.GetGui();
					 if (gui != null)
					 {
						 gui.AutoSave = true;
					 }
				 }));

			#region 整个世界副本进度设定
			GUILayout.BeginVertical("box");
			GUILayout.Label("World: set progress");
			// Starts with a "0" button, then one button per world dungeon id, with "[o]" appended
			// to ids that DungeonMan reports as cleared.
			List<Cmd> cmds = new List<Cmd>();
			cmds.Add(new Cmd("0", () => Bean<DebugCommitMan>.Instance.CommitSetDungeonWorldProgress(0)));
			cmds.AddRange(Bean<MapMan>.Instance.GetWorldDungeons().Select(id =>
			{
				return new Cmd(string.Format("{0}{1}", id, Bean<DungeonMan>.Instance.IsCleared(id) ? "[o]" : string.Empty), () => Bean<DebugCommitMan>.Instance.CommitSetDungeonWorldProgress(id));
			}));

			// With three columns, the grid wraps the world dungeons into rows of three.
			DrawBtnGrids(3, cmds.ToArray());
			GUILayout.EndVertical();
			#endregion

		}
		#endregion

		#region 战斗录像Tap栏
		private Vector2 replayListScroll = Vector2.zero;
		private int selectedreplay = 0;
		private string selectedReplayPath;
		private DataFightReplay selectedReplay;

		/// <summary>
		/// Validation result for selectedReplay, shown as text; null displays "can not validate".
		/// </summary>
		FightValidator selectedReplayValidation;

		void OnGUI_Replay()
		{
			GUILayout.BeginVertical("box");

			if (Bean<FightServer>.Instance.IsInFight())
			{
				// Shown only during a fight; a float message confirms when the save call returns
				// true.
				DrawBtn("Save replay", MessageIfDravonixException(() =>
				{
					if (ReplayFileSystem.SaveCurrentFightToPermentReplay())
					{
						Bean<UiDialogMan>.Instance.View.ShowFloatMessage(Locale.L("fight.replay.logcomplete"));
					}
				}));
			}

			if (ReplayFileSystem.HasLastReplay())
			{
				if (GUILayout.Button("lastReplay to permentent", styleFreeButton))
				{
					// MessageIfDravonixException only builds the wrapper, so the trailing () is
					// what runs the move.
					MessageIfDravonixException(ReplayFileSystem.MoveLastReplayToPermenent)();
				}
			}

			replayListScroll = GUILayout.BeginScrollView(replayListScroll, "box");
			string[] replays = ReplayFileSystem.GetReplays();
			if (replays != null)
			{
				// Sorted every frame so selectedreplay keeps pointing at the same file as long as
				// the folder contents do not change.
				Array.Sort(replays);
				for (int i = 0; i < replays.Length; ++i)
				{
					string item = replays[i];
					bool selected = selectedreplay == i;
					string prefix = selected ? ">" : " ";
					if (GUILayout.Button(prefix + Path.GetFileNameWithoutExtension(item), styleListButton))
					{
						selectedreplay = i;
					}
				}
			}
			GUILayout.EndScrollView();

			if (replays != null)
			{
				string path = replays.GetItemEx(selectedreplay);
				// Loading happens only when the selected path changes, not every frame.
				// selectedReplay is cleared first, so a failed deserialize leaves it null and the
				// details box is skipped.
				if (selectedReplayPath != path)
				{
					selectedReplayPath = path;
					selectedReplay = null;

					MessageIfDravonixException(() =>
					{
						selectedReplay = FightReplay.Deserialize(File.ReadAllText(path));
					})();

					// Validation is attempted only outside a fight.
					if(selectedReplay != null && !Bean<FightServer>.Instance.IsInFight())
					{
						selectedReplayValidation = null;

						MessageIfDravonixException(() =>
						{
							selectedReplayValidation = ClientFightValidator.Validate(selectedReplay);
						})();
					}
				}
				GUILayout.BeginVertical("box");

				if (selectedReplay != null && selectedReplay.dungeon != null)
				{
					GUILayout.Label(string.Format("{0} #{1}, {2} action(s){3}\n{4}",
						selectedReplay.dungeon.DungeonName,
						selectedReplay.dungeon.fightId,
						selectedReplay.log.actions.Count,
						selectedReplay.log.result.win ? ", win" : string.Empty,
						selectedReplayValidation != null ? selectedReplayValidation.ValidationResult.ToString() : "can not validate"));

					GUILayout.BeginHorizontal();
					selectReplayStep = DrawBtnWithInput(selectReplayStep, "step");
					// A non-numeric step leaves step at 0, so the buttons below then act from step
					// 0.
					int step = 0; int.TryParse(selectReplayStep, out step);
					GUILayout.EndHorizontal();

					GUILayout.BeginHorizontal();
					DrawBtn("Replay", MessageIfDravonixException(() => GameFight.BeginReplayFrom(selectedReplay, step)));
					// Simulates the replay up to the chosen step and writes that state to
					// selected_state.xml in the debug replay folder.
					DrawBtn("SaveState", MessageIfDravonixException(() => { FightDebugUtils.SaveAsXML(FightReplayAdvancer.Simulate(selectedReplay, step), AppConfig.path.DebugReplayFolder + "/selected_state.xml"); }));
					DrawBtn("PlayAt", MessageIfDravonixException(() => GameFight.BeginLocalFightFromImage(FightReplayAdvancer.Simulate(selectedReplay, step))));
					GUILayout.EndHorizontal();

					GUILayout.BeginHorizontal();
					DrawBtn("Validate", MessageIfDravonixException(() => ClientFightValidator.Validate(selectedReplay)));
					// Sends the replay for remote validation; the callback shows a success or
					// failure message only when the result is a TaskDebugFightValidate.Result.
					DrawBtn("Svr-Validate", MessageIfDravonixException(() => Bean<DungeonMan>.Instance.CommitDebugFightValidate(selectedReplay).OnFinish((r) =>
					{
						var result = r.result as TaskDebugFightValidate.Result;
						if (result != null)
						{
							if(result.validationSuccess)
							{
								Bean<UiDialogMan>.Instance.View.ShowFloatMessage(Locale.L("fight.debug.remote.validation.success"));
							}
							else
							{
								Bean<UiDialogMan>.Instance.View.ShowFloatMessage(Locale.L("fight.debug.remote.validation.failed"));
							}
						}
					})));
					GUILayout.EndHorizontal();
				}

				GUILayout.EndVertical();

			}
			GUILayout.EndVertical();
		}
		#endregion

		#region 战斗调试录像Tap栏
		private Vector2 fightsaveListScroll = Vector2.zero;
		private Vector2 fightstateListScroll = Vector2.zero;
		private int selectedsave = 0;
		private int selectedstate = 0;
		private string selectedDebugReplayPath;
		private DataFightDebugReplay selectedDebugReplay;
		private DataFightDebugReplay.ReplayInfo selectedReplayStates;

		/// <summary>
		/// Reuses replayListScroll from the Replay tab, so both file lists share one scroll
		/// position.
		/// </summary>
		void OnGUI_DebugReplay()
		{
			GUILayout.BeginVertical("box");
			replayListScroll = GUILayout.BeginScrollView(replayListScroll, "box", GUILayout.MinHeight(100), GUILayout.MaxHeight(400));
			string[] replays = FightDebugReplayFolder.ListReplayFiles();
			if (replays != null)
			{
				Array.Sort(replays);
				for (int i = 0; i < replays.Length; ++i)
				{
					string item = replays[i];
					bool selected = selectedsave == i;
					string prefix = selected ? ">" : " ";
					if (GUILayout.Button(prefix + Path.GetFileNameWithoutExtension(item), styleListButton))
					{
						selectedsave = i;
					}
				}
			}
			GUILayout.EndScrollView();

			if (replays != null)
			{
				string path = replays.GetItemEx(selectedsave);
				// Reads and scans the file only when the selected path changes, and publishes the
				// replay through exposeData for GetExposeData readers.
				if (path != null && path != selectedDebugReplayPath)
				{
					selectedDebugReplayPath = path;
					selectedDebugReplay = FightDebugReplayFile.Read(path);
					if (selectedDebugReplay != null)
					{
						selectedReplayStates = selectedDebugReplay.ScanStates();
					}
					exposeData.selectedDebugReplay = selectedDebugReplay;
				}
				// With no file at the selected index, every cached selection and the exposed
				// replay are cleared together.
				if (path == null)
				{
					selectedDebugReplayPath = null;
					selectedDebugReplay = null;
					selectedReplayStates = null;
					exposeData.selectedDebugReplay = null;
				}

				if (selectedDebugReplay != null && selectedReplayStates != null)
				{
					// Falls back to the raw dungeon id when no ConfDungeon entry is found.
					var dungeon = Config.Get<ConfDungeon>(selectedReplayStates.dungeonId, true);
					GUILayout.Label(string.Format("{0}: #{1}, steps {2}/{3}",
						dungeon != null ? dungeon.Name : selectedReplayStates.dungeonId.ToString(),
						selectedReplayStates.fightId,
						selectedReplayStates.steps,
						selectedReplayStates.totalSteps));
					GUILayout.Label(selectedReplayStates.errorSteps > 0 ? "error) step(s):" + selectedReplayStates.errorSteps : "");
					fightstateListScroll = GUILayout.BeginScrollView(fightstateListScroll, "box", GUILayout.MinHeight(200), GUILayout.MaxHeight(400));
					for (int j = 0; j < selectedReplayStates.states.Count; ++j)
					{
						var state = selectedReplayStates.states[j];
						// Invalid states are skipped in the list but keep their index j, so
						// selectedstate still matches the position in states.
						if (!state.isValid)
						{
							continue;
						}
						bool selected = selectedstate == j;
						string prefix = selected ? ">" : " ";
						// Each row shows step, turn and battle, the status in brackets unless
						// NotFinished, and the preceding action on a second line.
						if (GUILayout.Button(prefix + string.Format("#{0}, T{1}, b{2}{3}{4}",
							state.step,
							state.turn,
							state.battle,
							state.status == DataDungeonState.State.NotFinished ? string.Empty : "[" + state.status + "]",
							state.action == null ? string.Empty : "\n\tafter " + state.action), styleListButton))
						{
							selectedstate = j;
						}
					}
					GUILayout.EndScrollView();

					var selectedState = selectedDebugReplay.states.GetItemEx(selectedstate);
					if (selectedState != null)
					{
						GUILayout.BeginHorizontal();
						DrawBtn("Load", MessageIfDravonixException(() => GameFight.BeginLocalFightFromImage(selectedState)));
						DrawBtn("Replay To", MessageIfDravonixException(() => GameFight.BeginReplayFrom(selectedState.SaveReplay(), 0)));
						DrawBtn("Save State", MessageIfDravonixException(() => FightDebugUtils.SaveAsXML(
							selectedState,
							AppConfig.path.DebugReplayFolder + "/selected_state.xml")));
						GUILayout.EndHorizontal();
					}

					// Saves the live local fight to current_state.xml, shown only while a fight is
					// in progress.
					if(Bean<FightServer>.Instance.IsInFight())
					{
						DrawBtn("Save Cur", MessageIfDravonixException(() => FightDebugUtils.SaveAsXML(
							Bean<GameData>.Instance.localfight,
							AppConfig.path.DebugReplayFolder + "/current_state.xml")));
					}
				}
			}
			GUILayout.EndVertical();
		}
		#endregion

		#region Draw Utility
		/// <summary>
		/// Only DravonixException is turned into a message box. Other exceptions pass through to
		/// the try in OnGUI.
		/// </summary>
		System.Action MessageIfDravonixException(System.Action func)
		{
			// The wrapper is built here but runs only when the caller invokes it, either directly
			// or through a button.
			return () =>
			{
				try
				{
					func();
				}
				catch (DravonixException e)
				{
					Bean<GameMan>.Instance.ShowMessageFail(e.result, e.args);
				}
			};
		}

		/// <summary>
		/// The action runs inside this call, in the same OnGUI pass as the click.
		/// </summary>
		private void DrawBtn(string captin, Action onClick)
		{
			if (GUILayout.Button(captin))
			{
				onClick();
			}
		}

		/// <summary>
		/// Lays commands out left to right in rows of col buttons. Example: 8 commands with col 3
		/// give rows of 3, 3 and 2; no commands gives an empty box.
		/// </summary>
		private void DrawBtnGrids(int col, params Cmd[] commands)
		{
			GUILayout.BeginVertical("box");
			for (int i = 0; i < commands.Length; i += col)
			{
				GUILayout.BeginHorizontal();
				for (int j = 0; j < col && i + j < commands.Length; ++j)
				{
					DrawBtn(commands[i + j].Label, commands[i + j].OnClick);
				}
				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();

		}

		/// <summary>
		/// The text field counts as the first cell and the label does not. Example: with 5 commands
		/// the rows are field plus 2 buttons, then 3 buttons; a sixth button starts a third row.
		/// Button actions run inside this call, before the caller stores the returned text.
		/// </summary>
		private string DrawBtnWithInput(string input, string label, params Cmd[] additionalCmds)
		{
			int count = 0;
			GUILayout.BeginVertical("box");
			GUILayout.BeginHorizontal();
			GUILayout.Label(label, GUILayout.Width(60));
			input = GUILayout.TextField(input, GUILayout.Width(100));
			++count;

			foreach (var cmd in additionalCmds)
			{
				if (count % 3 == 0)
				{
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
				}
				DrawBtn(cmd.Label, cmd.OnClick);
				++count;
			}

			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			// Callers must assign the returned text back to their field, or the edit is lost the
			// next frame.
			return input;
		}

		/// <summary>
		/// Scroll position shared by every DrawSelectConfig call; only one selector is drawn per
		/// tab.
		/// </summary>
		Vector2 scrollSelectConfig = Vector2.zero;

		/// <summary>
		/// Returns the chosen id. Typed text is checked first: text that parses to a different id
		/// replaces it, and empty or non-numeric text parses to 0. Only when the text is unchanged
		/// can a grid click change id and selected. Typing an id does not move the grid highlight.
		/// </summary>
		private int DrawSelectConfig<T>(int id, ObjectDictionary<int, T> dict, string title, ref int selected) where T : class
		{
			string[] list;
			int[] ids;
			// The label and id arrays are rebuilt on every call, so their order follows the
			// dictionary's current key enumeration.
			DictToList(dict, out list, out ids);

			string strId = string.Empty;
			GUILayout.BeginHorizontal();
			GUILayout.Label(title + "id :", GUILayout.Width(100));
			strId = GUILayout.TextField(id.ToStringEx());
			// Shows the entry's string form in brackets when the typed id exists.
			if (dict.ContainsKey(id))
			{
				GUILayout.Label("[" + dict[id] + "]");
			}
			GUILayout.EndHorizontal();

			int textId = 0;
			int.TryParse(strId, out textId);

			scrollSelectConfig = GUILayout.BeginScrollView(scrollSelectConfig);
			int newSelected = GUILayout.SelectionGrid(selected, list, 3);
			if (textId != id)
			{
				id = textId;
			}
			else if (newSelected >= 0 && newSelected < ids.Length)
			{
				if (selected != newSelected)
				{
					id = ids[newSelected];
					selected = newSelected;
				}
			}

			GUILayout.EndScrollView();
			return id;
		}

		/// <summary>
		/// Fills list and ids in the same order, so list[i] labels the button whose id is ids[i].
		/// </summary>
		private void DictToList<T>(ObjectDictionary<int, T> dict, out string[] list, out int[] ids) where T : class
		{
			list = new string[dict.Count];
			ids = new int[dict.Count];
			var index = 0;

			foreach (var id in dict.Keys)
			{
				var nameKey = dict[id].GetFieldEx<string>("name");
				// Example: id 12 whose name key has a localized entry becomes "12[Localized]";
				// without one it is just "12".
				list[index] = Locale.Has(nameKey) ? string.Format("{0}[{1}]", id, Locale.L(nameKey)) : string.Format("{0}", id);
				ids[index] = id;
				++index;
			}

		}
		#endregion

	}
}
