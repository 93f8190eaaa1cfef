/*
 * Network tasks for a dungeon run: entering, wiping out, finishing a fight and leaving. Each task
 * sends its messages between BeginCommit and EndCommit under one transaction type. A reply handler
 * turns the server reply into the task's nested Result and passes it to SetFinishAccept, while
 * LocalDebugRun builds a Result without the server. Start and wipe-out send the client's sp and
 * its last update time, and take the server's values back.
 */
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Realm.Data;
using System;

namespace Dravonix
{
	/// <summary>
	/// Sends the battle log and the fight summary, then reports the merged clear status, the ranks
	/// and the server's validation verdict.
	/// </summary>
	public class TaskDungeonFinish : DravonixNetworkTaskBase
	{
		private readonly int dungeonid;
		private readonly bool win;
		private readonly int fightid;
		private readonly bool isDebug;
		private readonly DataFightLog log;
		private readonly DataFightResult fightresult;

		public TaskDungeonFinish(int dungeonid, int fightid, bool win, bool isDebug, DataFightLog log, DataFightResult fightresult)
		{
			this.dungeonid = dungeonid;
			this.fightid = fightid;
			this.win = win;
			this.isDebug = isDebug;
			this.log = log;
			this.fightresult = fightresult;
		}

		#region Result

		public class Result
		{
			public bool win;
			public int extraMoney;
			public Dravonix.DungeonStatus status;
			public bool canGetFirstClearAward;
			public GRank rank;
			public GRank nextRank;
			public bool validationSuccess;
			public FightValidator.ResultFlags validationFlags;
			public string validationMessage;
		}

		#endregion

		public override void LocalDebugRun()
		{
			// Status ORs this fight's flags into those already stored for the dungeon. The
			// first-clear award needs every AllStar bit in this fight's own status, not in the
			// merged one.
			var result = new Result
			{
				win = win,
				status = fightresult.status | Bean<GameData>.Instance.net.dungeons.GetDungeonStatus(dungeonid),
				canGetFirstClearAward = (fightresult.status & Dravonix.DungeonStatus.AllStar) == Dravonix.DungeonStatus.AllStar, 
				rank = new GRank(),
				nextRank = new GRank(),
				validationSuccess = true
			};

			SetFinishAccept(result);
		}

		protected override void RemoteTaskBegin()
		{
			// The wire result is inverted: 0 means victory and 1 means defeat, matching the
			// re.result == 0 test in the reply handler.
			byte gwin = (byte)(win ? 0 : 1);

			var over = new LANRAREL.Realm.DungeonOver() {
				dungeonid = dungeonid, fightid = fightid, result = gwin, debug = (byte)(isDebug ? 1 : 0) };
			// Without a fight result, the summary fields keep their DungeonOver defaults.
			if (fightresult != null)
			{
				over.status = DungeonStatusCode(fightresult.status);
				over.bonus_money = fightresult.money;
				over.score = fightresult.score;
				over.cook = fightresult.cookRemoved;
				over.damage = fightresult.totalDamage;
				over.again = fightresult.reviveCount;
			}

			BeginCommit(TransactionType.DUNGEON_OVER);
			// The battle log goes out before the summary, and both travel in the same DUNGEON_OVER
			// commit.
			Send(new LANRAREL.Realm.BattleSynchronize() { dungeonid = dungeonid, battlelog = new Octets(log.SaveToByteArray()) });
			Send(over);
			EndCommit();
		}

		protected void OnDungeonOver_Re(LANRAREL.Realm.DungeonOver_Re re)
		{
			// Win comes from the reply, not from the constructor flag. A validate_result of 0
			// counts as passed, and result_flag is cast straight to the validator flags.
			bool win = re.result == 0;
			var result = new Result()
			{
				win = win,
				extraMoney = re.extramoney,
				status = fightresult.status | Bean<GameData>.Instance.net.dungeons.GetDungeonStatus(dungeonid),
				canGetFirstClearAward = (fightresult.status & Dravonix.DungeonStatus.AllStar) == Dravonix.DungeonStatus.AllStar,
				rank = re.rank,
				nextRank = re.nextrank,
				validationSuccess = re.validate_result == 0,
				validationFlags = (FightValidator.ResultFlags)re.result_flag,
				validationMessage = re.message
			};
			
			SetFinishAccept(result);
		}

		protected void OnDungeonLeave_Re(LANRAREL.Realm.DungeonLeave_Re re)
		{
		}
		
		private int DungeonStatusCode(Dravonix.DungeonStatus status)
		{
			var curStars = (int)status;
			return curStars;
		}
	}


	public class TaskDungeonLeave : DravonixNetworkTaskBase
	{
		private readonly int dungeonid;

		public TaskDungeonLeave(int dungeonid)
		{
			this.dungeonid = dungeonid;
		}

		#region Result

		public class Result
		{
			public bool success;
			public int dungeonid;
		}

		#endregion

		public override void LocalDebugRun()
		{
			SetFinishAccept(new Result() { success = true, dungeonid =  dungeonid});
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.DUNGEON_LEAVE);
			Send(new LANRAREL.Realm.DungeonLeave() { dungeonid = dungeonid });
			EndCommit();
		}

		private void OnDungeonLeave_Re(LANRAREL.Realm.DungeonLeave_Re re)
		{
			// A reply id of 0 is allowed and means failure; any other id must be the one that was
			// requested.
			Global.Assert(re.dungeonid == 0 || dungeonid == re.dungeonid);
			bool success = re.dungeonid != 0;
			SetFinishAccept(new Result() { success = success, dungeonid = re.dungeonid});
		}

		
	}

	public class TaskDungeonStart : DravonixNetworkTaskBase 
	{
		private readonly DungeonCreateParam createParam;
		private readonly GameData data = Bean<GameData>.Instance;
		private readonly DungeonMan dungeon = Bean<DungeonMan>.Instance;


		public class Result
		{
			public DataDungeon dungeon;
			public DataRoleTeam team;
			public DataFriend friend;
			public int sp_now;
			public long last_sp_update;
		}

		public TaskDungeonStart(DungeonCreateParam createParam)
		{
			Global.Assert(createParam != null);
			this.createParam = createParam;
		}


		public override void LocalDebugRun()
		{
			Global.Assert(data.HasRole);
			Global.Assert(dungeon.CanStart(createParam.Dungeon));
			// The next card serial is passed by ref, so the generator can update the stored
			// counter while building the dungeon.
			var ret = dungeon.GenerateDungeonLocalDebug(createParam, ref data.net.card.nextserial);
			Global.Assert(ret != null);
			ConfDungeon conf = createParam.dungeon.Dungeon;

			// Local sp is the stored sp minus the final cost for this dungeon's config, e.g. 50 -
			// 8 = 42. If sp was full, the update time restarts at the current time; otherwise the
			// stored time is kept.
			SetFinishAccept(new Result() { dungeon = ret, team = createParam.team, friend = createParam.partner, 
				sp_now = data.net.role.sp - dungeon.CalculateFinalSpCost(conf), 
				last_sp_update = data.net.role.IsSpFull ? Bean<TimeMan>.Instance.CurTime() : data.net.role.last_sp_update});
		}

		protected override void RemoteTaskBegin()
		{
			Global.Assert(data.HasRole);
			// With no partner, an empty GRoleInfo is sent in its place.
			GRoleInfo partnerInfo = (createParam.partner == null) ? new GRoleInfo() : NetDataUtil.ToGRoleInfo(createParam.partner);

			BeginCommit(TransactionType.DUNGEON_ENTER);
			Send(new LANRAREL.Realm.DungeonEnter()
			{
				team = NetDataUtil.ToGTeam(createParam.team),
				partner = partnerInfo,
				regionid = createParam.dungeon.regionid,
				dungeonid = createParam.dungeon.dungeonid,
				spirit = data.net.role.sp,
				last_update_spirit_time = data.net.role.last_sp_update
			});
			EndCommit();
		}

		private void OnDungeonEnter_Re(LANRAREL.Realm.DungeonEnter_Re re)
		{
			var dungeon = NetDataUtil.ToGeneratedDungeon(re.dungeon, re.fightid, (createParam.partner!=null) ? createParam.partner.main_card:null);

			// With sp full, a server update time more than 5 away from local time is only logged:
			// a gap of 5 passes quietly and a gap of 6 warns. The server's sp values are used
			// either way.
			if(data.net.role.IsSpFull && Math.Abs(re.last_update_spirit_time - Bean<TimeMan>.Instance.CurTime()) > 5)
			{
				LogMan.Warning("re.last_update_spirit_time - TimeMan.Instance.CurTime() = {0}", re.last_update_spirit_time - Bean<TimeMan>.Instance.CurTime());
			}

			SetFinishAccept(new Result()
			{
				team = NetDataUtil.ToTeamData(re.team),
				friend = createParam.partner,
				dungeon = dungeon,
				sp_now = re.spirit,
				last_sp_update = re.last_update_spirit_time,
			});
		}
	}

	/// <summary>
	/// Sends a wipe request for a dungeon in a region along with the current sp, and returns the
	/// generated dungeon and the server's sp state.
	/// </summary>
	public class TaskDungeonWipeOut : DravonixNetworkTaskBase 
	{
		public class Result
		{
			public DataDungeon dungeon;
			public int sp_now;
			public long last_sp_update;
		}

		private int dungeonId;
		private int regionId;

		protected TaskDungeonWipeOut()
		{ }

		public TaskDungeonWipeOut(int dungeonid, int regionid)
		{
			dungeonId = dungeonid;
			regionId = regionid;
		}

		public override void LocalDebugRun()
		{
			// Local runs return an empty Result with a null dungeon and zero sp.
			SetFinishAccept(new Result());
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.DUNGEON_WIPE);

			var req = new LANRAREL.Realm.DungeonWipe();
			req.dungeonid = dungeonId;
			req.regionid = regionId;
			req.spirit = Bean<GameData>.Instance.net.role.sp;
			req.last_update_spirit_time = Bean<GameData>.Instance.net.role.last_sp_update;

			Send(req);

			EndCommit();
		}

		protected void OnDungeonWipe_Re(LANRAREL.Realm.DungeonWipe_Re re)
		{
			// Fight id 0 and no partner card are passed, unlike the start path.
			var dungeon = NetDataUtil.ToGeneratedDungeon(re.dungeon, 0, null);

			if(Bean<GameData>.Instance.net.role.IsSpFull && Math.Abs(re.last_update_spirit_time - Bean<TimeMan>.Instance.CurTime()) > 5)
			{
				LogMan.Warning("re.last_update_spirit_time - TimeMan.Instance.CurTime() = {0}", re.last_update_spirit_time - Bean<TimeMan>.Instance.CurTime());
			}

			SetFinishAccept(new Result() { dungeon = dungeon, sp_now = re.spirit, last_sp_update = re.last_update_spirit_time });
		}

	}
}
