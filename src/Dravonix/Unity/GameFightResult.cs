/*
 * Handles the end of a fight: the first parameter gives win or loss, and a debug finish also
 * overrides the star status sent to the server. With no role yet, or after the
 * WhereEverythingBegins dungeon, it only exits the fight and moves to role creation. Otherwise it
 * saves a replay, commits the result while trackers record level, card pack and star changes,
 * validates the replay on the client, shows the result UI for wins, and returns to a map view
 * chosen from the stored fields. A rejected commit shows a reboot message and skips both the UI
 * and the map switch.
 */
using UnityEngine;
using System.Collections;

namespace Dravonix.Unity
{
	public class GameFightResult : GameState
	{
		public class CmdNormalFinish
		{
			public readonly bool win;
			public CmdNormalFinish(bool win) { this.win = win; }
		}

		public class CmdDebugFinish
		{
			public readonly bool win;
			public readonly DungeonStatus stars;
			public CmdDebugFinish(bool win, DungeonStatus stars) {
				this.win = win;
				this.stars = stars;
			}
		}

		protected override void OnEnterState(object[] parameters)
		{
			// Any other parameter type leaves win, isDebug and debugSetStars as they are.
			if(parameters[0] is CmdNormalFinish) {
				CmdNormalFinish result = parameters[0] as CmdNormalFinish;
				win = result.win;
			} else if(parameters[0] is CmdDebugFinish) {
				CmdDebugFinish result = parameters[0] as CmdDebugFinish;
				win = result.win;
				isDebug = true;
				debugSetStars = result.stars;
			}
			Bean<UISceneMan>.Instance.SwitchMainScene(Bean<SceneFightResult>.Instance, Tasks());
		}
		
		/// <summary>
		/// The replay is saved before the commit and validated after the fight server exits. When
		/// the commit fails, the method stops after the recorder check, and the reboot message has
		/// already been shown. The result UI is skipped for losses and for the
		/// WhereEverythingBegins dungeon.
		/// </summary>
		private IEnumerator Tasks()
		{
			if(IsBeforeCreateRole()) {
				Bean<FightServer>.Instance.Exit();
				Bean<GameMan>.Instance.SwitchTo(GameStateType.CreateRole);
				yield break;
			}
			DataFightReplay replay = Bean<GameData>.Instance.localfight.SaveReplay();
			Bean<SceneMiniUI>.Instance.OnMainSceneReadyToShow();
			yield return CommitFinishDungeonAndGetResult();
			Bean<FightServer>.Instance.Exit();
			FightValidator validator = ClientFightValidator.Validate(replay);
			Singleton<FightDebugReplayRecorder>.Instance.AddClientError(validator.ValidationResult, validator.ErrorReason);
			yield return Singleton<FightDebugReplayRecorder>.Instance.CompleteAndCheckLastReplay(Bean<GameData>.Instance.net.role.id);
			if(!commitSuccess) yield break;
			if( win && !dungeon.ConfDungeon.WhereEverythingBegins )
			{
				yield return ShowResultUI();
			}
			SwitchToMainMenu();
			Bean<SceneFightResult>.Instance.DestroyScene();
		}

		/// <summary>
		/// For a win that unlocks a region, the current region command is cleared and the map shows
		/// the unlock from region to nextDungeon.Region. A first clear within the same region
		/// highlights nextDungeon's id, while a repeat clear passes 0. A loss shows the activity
		/// list or the plain region map.
		/// </summary>
		private void SwitchToMainMenu()
		{
			object param;
			if (region == null)
			{
				param = new GUIWorldMap.Cmd();
			}
			else if(win)
			{
				if(isUnlockNewRegion) {
					UIMapCommand.SetCurrentRegionCmd(null);
					param = new GUIMapCmdUnlockRegion(region, nextDungeon.Region, dungeonId);
				} else if(region.IsActivity) {
					param = new GUIMapCmdShowActivityDungeonList(region, dungeonId);
				} else {
					int nextDungeonId = isClearNewDungeon && nextDungeon != null? nextDungeon.dungeonid : 0;
					param = new GUIRegionMap.Cmd(region, nextDungeonId, dungeonId, starChange);
				}
			}
			else
			{
				if(region.IsActivity) {
					param = new GUIMapCmdShowActivityDungeonList(region, dungeonId);
				} else {
					param = new GUIRegionMap.Cmd(region, 0, 0, null);
				}
			}
			Bean<GameMan>.Instance.SwitchTo(GameStateType.MainMenu, param);
		}

		/// <summary>
		/// Returns true when there is no role yet, or when the local fight's dungeon id equals
		/// dungeon_where_everything_begins.
		/// </summary>
		private bool IsBeforeCreateRole()
		{
			if(!Bean<UserMan>.Instance.HasRole()) return true;
			DataLocalFight localfight = Bean<GameData>.Instance.localfight;
			return localfight.dungeon != null && localfight.dungeon.dungeonId == Config.dungeonconst.dungeon_where_everything_begins;
		}

		/// <summary>
		/// Fills every field that ShowResultUI and SwitchToMainMenu read. isClearNewDungeon is read
		/// before the commit, so it reflects the state from before this fight. The trackers are
		/// created before the commit and stopped after it, so they capture only the changes made
		/// during the commit.
		/// </summary>
		private IEnumerator CommitFinishDungeonAndGetResult()
		{
			DataLocalFight localfight = Bean<GameData>.Instance.localfight;
			dungeon = localfight.dungeon;
			dungeonId = localfight.dungeon.dungeonId;
			friend = localfight.friend;
			region = Bean<MapMan>.Instance.GetRegionByDungeon(dungeonId);
			isClearNewDungeon = !Bean<DungeonMan>.Instance.IsCleared(dungeonId);
			nextDungeon = Bean<MapMan>.Instance.GetNextDungeon(dungeonId);
			fightresult = localfight.log.result.Clone();
			dungeonStatus = localfight.CalcStars();
			if(isDebug) {
				fightresult.status = debugSetStars;
			}
			// For example, a first clear in region 2 whose next dungeon has regionid 3 unlocks a
			// new region; a repeat clear never does.
			isUnlockNewRegion = isClearNewDungeon && nextDungeon != null && region != null && region.regionid != nextDungeon.regionid;
			levelChange = new LevelUpTracker();
			packChange = new CardPackTracker();
			starChange = new DungeonStarsTracker(dungeonId);
			long roleId = Bean<GameData>.Instance.net.role.id;
			TaskDungeonFinish.Result result = null;
			WaitResult<CommitResult> r = Bean<DungeonMan>.Instance.CommitFinishDungeon(dungeonId, localfight.dungeon.fightId, win, isDebug, localfight.log, fightresult, (re) => result = re);
			yield return r.Wait();
			levelChange.StopTrack();
			packChange.StopTrack();
			starChange.StopTrack();

			if (result != null)
			{
				rankMine = new DataRankingItem(result.rank);
				// An old_rank of 0 is replaced by the locally known rank for the same ranking
				// type.
				if (rankMine.old_rank == 0)
				{
					rankMine.old_rank = Bean<GameData>.Instance.net.ranking.GetMyRank(rankMine.type);
				}
				rankOther = new DataRankingItem(result.nextRank);
				
				extraMoney = result.extraMoney;
				if (!result.validationSuccess)
				{
					Singleton<FightDebugReplayRecorder>.Instance.AddServerError(result.validationFlags, result.validationMessage);
					yield return Singleton<FightDebugReplayRecorder>.Instance.CompleteAndCheckLastReplay(roleId);
				}
			}
			// Server validation errors from the callback are recorded before this check, so they
			// are kept even when the commit is rejected.
			if (r.Result.type != CommitResult.Type.Accpet)
			{
				Bean<GameMan>.Instance.ShowMessageBoxAndReboot(Locale.L("fightresult.connectfail"));
				//提交结果失败
				//那么非常抱歉啊，客户端那边肯定重启啦。
				yield break;
			}
			// Reached only on acceptance; Tasks stops before the UI and the map switch while this
			// is false.
			commitSuccess = true;
		}

		private IEnumerator ShowResultUI()
		{
			yield return Bean<SceneFightResult>.Instance.ShowFightResult(dungeon, friend, fightresult, extraMoney, levelChange, packChange, starChange, dungeonStatus, rankMine, rankOther);
		}

		private bool win;
		private bool isDebug;
		private DungeonStatus debugSetStars;
		private bool commitSuccess;
		private DataFightResult fightresult;
		private DataDungeon dungeon;
		private DataFriend friend;
		private int dungeonId;
		private MapRegion region;
		private bool isClearNewDungeon;
		private bool isUnlockNewRegion;
		private MapDungeon nextDungeon;
		private int extraMoney;
		private LevelUpTracker levelChange;
		private CardPackTracker packChange;
		private DungeonStarsTracker starChange;
		private DungeonStatus dungeonStatus;
		private DataRankingItem rankMine;
		private DataRankingItem rankOther;
	}
}
