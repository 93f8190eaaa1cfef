/*
 * Runs a fight in one of three modes chosen by the first state parameter: a fresh dungeon, a
 * restored local fight, or a replay starting at a given step. The static helpers either enter the
 * Fight state or, for a replay, restart the state that is already active, and restarts force the
 * scene switch. The dungeon field holds the current fight's dungeon and is read when cancelling,
 * restarting or leaving for the map. Cancelling exits the fight server first and sends a
 * leave-dungeon commit only for a normal fight outside the WhereEverythingBegins dungeon.
 */
using UnityEngine;
using System.Collections;

namespace Dravonix.Unity
{
	public class GameFight : GameState
	{
		/// <summary>
		/// A null replay does nothing. The step may range from 0 up to the action count inclusive,
		/// so 0 to 12 for 12 actions, and anything outside that throws. If GetState returns a Fight
		/// state, the replay restarts inside it; otherwise the state is entered with the replay and
		/// step as parameters.
		/// </summary>
		public static void BeginReplayFrom(DataFightReplay replay, int step)
		{
			if (replay != null)
			{
				replay.AssetValid();
				if(step < 0 || step > replay.log.actions.Count)
				{
					throw new DravonixException(Result.ReplayFail_BeginStepOutOfRange);
				}
				GameFight gameFight = Bean<GameMan>.Instance.GetState<GameFight>();
				if(gameFight != null) {
					gameFight.RestartReplay(replay, step);
				} else {
					Bean<GameMan>.Instance.SwitchTo (GameStateType.Fight, replay, step);
				}
			}
		}

		/// <summary>
		/// Sets the type to LocaleSimulation before anything else, then enters the Fight state only
		/// when GetState&lt;GameFight&gt; returns null.
		/// </summary>
		public static void BeginLocalFightFromImage(DataLocalFight localfight)
		{
			if (localfight != null)
			{
				localfight.type = DataLocalFight.Type.LocaleSimulation;
				GameFight gameFight = Bean<GameMan>.Instance.GetState<GameFight>();
				if(gameFight != null) {
					return;
				} else {
					Bean<GameMan>.Instance.SwitchTo (GameStateType.Fight, localfight);
				}
			}
		}

		/// <summary>
		/// Waits for the cancel to finish, whatever its result, before picking the map view. The
		/// world map is used when the dungeon or its region is unknown, the activity dungeon list
		/// for an activity region, and the region map otherwise.
		/// </summary>
		public void DropAndExitToMainMenu()
		{
			CancelCurrentFight().OnFinish((o) => {
				MapRegion region = null;
				if(dungeon != null) {
					region = Bean<MapMan>.Instance.GetRegionByDungeon(dungeon.dungeonId);
				}
				object param;
				if(region == null) {
					param = new GUIWorldMap.Cmd();
				} else if(region.IsActivity) {
					param = new GUIMapCmdShowActivityDungeonList(region, dungeon.dungeonId);
				} else {
					param = new GUIRegionMap.Cmd(region, 0, 0, null);
				}
				Bean<GameMan>.Instance.SwitchTo(GameStateType.MainMenu, param);
			});
		}

		public void RestartReplay(DataFightReplay replay, int step)
		{
			CancelCurrentFight().OnFinish((o) => {
				ReplayDungeon(replay, true, step);
			});
		}

		/// <summary>
		/// Acts only when the fight server reports a normal fight that can restart. StartDungeon
		/// then builds a new team for the same dungeon.
		/// </summary>
		public void RestartDungeon()
		{
			global::Global.Assert (dungeon != null);
			if(Bean<FightServer>.Instance.IsInNormalFight() && Bean<FightServer>.Instance.CanRestart()) {
				Bean<FightServer>.Instance.Exit();
				StartDungeon(dungeon, true);
			}
		}

		/// <summary>
		/// Returns an already finished null result when no commit is needed, so callers can chain
		/// OnFinish on either branch. The WhereEverythingBegins dungeon never sends a leave commit.
		/// </summary>
		public WaitResult<CommitResult> CancelCurrentFight()
		{
			if(Bean<FightServer>.Instance.IsInNormalFight() && dungeon != null && !dungeon.ConfDungeon.WhereEverythingBegins) {
				Bean<FightServer>.Instance.Exit();
				return Bean<DungeonMan>.Instance.CommitLeaveDungeon(dungeon.dungeonId);
			} else {
				Bean<FightServer>.Instance.Exit();
				return WaitResult<CommitResult>.CreateFinished(null);
			}
		}
		
		/// <summary>
		/// Win, Lose and DebugWin do nothing unless the fight server reports a normal fight.
		/// </summary>
		public void Win()
		{
			if (Bean<FightServer>.Instance.IsInNormalFight())
			{
				Bean<GameMan>.Instance.SwitchTo(GameStateType.FightResult, new GameFightResult.CmdNormalFinish (true));
			}
		}

		public void Lose()
		{
			if (Bean<FightServer>.Instance.IsInNormalFight())
			{
				Bean<GameMan>.Instance.SwitchTo(GameStateType.FightResult, new GameFightResult.CmdNormalFinish (false));
			}
		}

		public void DebugWin(DataFightLog log, DungeonStatus stars)
		{
			if (Bean<FightServer>.Instance.IsInNormalFight())
			{
				Bean<GameMan>.Instance.SwitchTo(GameStateType.FightResult, new GameFightResult.CmdDebugFinish (true, stars));
			}
		}

		/// <summary>
		/// parameters[0] must exist. For a replay, the optional second parameter must be an int
		/// step and defaults to 0. Any other first parameter logs a warning and returns to the main
		/// menu.
		/// </summary>
		protected override void OnEnterState(object[] parameters)
		{
			Bean<FightServer>.Instance.InitDebugListener(Singleton<FightDebugReplayRecorder>.Instance);
			if (parameters[0] is DataDungeon)
			{
				StartDungeon(parameters[0] as DataDungeon, false);
			}
			else if (parameters[0] is DataLocalFight)
			{
				RestoreDungeon(parameters[0] as DataLocalFight);
			}
			else if (parameters[0] is DataFightReplay)
			{
				int step = 0;
				if(parameters.Length >= 2) step = (int)parameters[1];
				ReplayDungeon(parameters[0] as DataFightReplay, false, step);
			}
			else
			{
				LogMan.Warning("invalid fight param");
				Bean<GameMan>.Instance.SwitchTo(GameStateType.MainMenu);
			}
		}

		private void RestoreDungeon(DataLocalFight fight)
		{
			// A local fight that has already succeeded goes straight to the result state instead
			// of reloading the scene.
			if(fight.IsSuccess()) {
				Bean<GameMan>.Instance.SwitchTo(GameStateType.FightResult, new GameFightResult.CmdNormalFinish (true));
			} else {
				dungeon = fight.dungeon;
				Bean<UISceneMan>.Instance.SwitchMainScene(Bean<SceneFight>.Instance, RestoreDungeonTasks(fight));
			}
		}

		private void StartDungeon(DataDungeon incomDungeon, bool restart)
		{
			dungeon = incomDungeon;
			DataFightTeam team = Bean<FightMan>.Instance.CreateFightTeam(dungeon);
			IEnumerator tasks = StartDungeonTasks(dungeon, team, restart);
			if(restart) {
				Bean<UISceneMan>.Instance.ForceSwitchMainScene(Bean<SceneFight>.Instance, tasks);
			} else {
				Bean<UISceneMan>.Instance.SwitchMainScene(Bean<SceneFight>.Instance, tasks);
			}
		}

		private void ReplayDungeon(DataFightReplay replay, bool restart, int step)
		{
			dungeon = replay.dungeon;
			IEnumerator tasks = ReplayDungeonTasks(replay, restart, step);
			if(restart) {
				Bean<UISceneMan>.Instance.ForceSwitchMainScene(Bean<SceneFight>.Instance, tasks);
			} else {
				Bean<UISceneMan>.Instance.SwitchMainScene(Bean<SceneFight>.Instance, tasks);
			}
		}
		
		private IEnumerator StartDungeonTasks(DataDungeon dungeon, DataFightTeam team, bool restart)
		{
			Bean<SceneFight>.Instance.InitDungeon(dungeon, team, restart, DataLocalFight.Type.Normal);
			yield break;
		}

		private IEnumerator RestoreDungeonTasks(DataLocalFight save)
		{
			Bean<SceneFight>.Instance.RestoreDungeon(save);
			yield break;
		}

		/// <summary>
		/// Step 0 starts the dungeon fresh in replay mode. A later step first simulates the replay
		/// up to that step, which requires that no fight is running, and restores from the
		/// snapshot. If the simulation returns null, nothing is loaded.
		/// </summary>
		private IEnumerator ReplayDungeonTasks(DataFightReplay replay, bool restart, int step)
		{
			if(step == 0) {
				Bean<SceneFight>.Instance.InitDungeon(replay.dungeon, replay.team, restart, DataLocalFight.Type.Replay);
				Bean<SceneFight>.Instance.SetReplayMode(replay.log, 0);
			} else {
				global::Global.Assert (!Bean<FightServer>.Instance.IsInFight());
				DataLocalFight restore = FightReplayAdvancer.Simulate(replay, step);
				if(restore != null) {
					restore.type = DataLocalFight.Type.Replay;
					Bean<SceneFight>.Instance.RestoreDungeon(restore);
					Bean<SceneFight>.Instance.SetReplayMode(replay.log, step);
				}
			}
			yield break;
		}
		
		/// <summary>
		/// Set by each start path that loads a fight scene and read by CancelCurrentFight,
		/// RestartDungeon and DropAndExitToMainMenu.
		/// </summary>
		private DataDungeon dungeon;
	}
}
