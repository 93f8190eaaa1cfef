/*
 * Sends a recorded fight replay to the server for validation and reports whether it passed, the
 * returned flags and a message. The serialized battle log is sent first and the dungeon-over
 * summary built from the replay second, both inside one SIMULATE_DUNGEON_OVER commit. The local
 * path does no checking.
 */
namespace Dravonix
{
	public class TaskDebugFightValidate : DravonixNetworkTaskBase
	{
		// Input
		private readonly DataFightReplay replay;
		
		//Result.validationSuccess
		//Result.validationFlags
		//Result.validationMessage
		public class Result
		{
			public bool validationSuccess;
			/// <summary>
			/// Cast directly from the reply's integer flag field.
			/// </summary>
			public FightValidator.ResultFlags validationFlags;
			public string validationMessage;
		}
	
		public TaskDebugFightValidate(DataFightReplay replay) : base()
		{
			this.replay = replay;
		}
	
		public override void LocalDebugRun()
		{
			// always true and no flag
			SetFinishAccept(new Result() { validationSuccess = true });
		}
	
		protected override void RemoteTaskBegin()
		{
			LANRAREL.Realm.SimulateDungeonOver p = new LANRAREL.Realm.SimulateDungeonOver()
			{
				dungeon = NetDataUtil.ToGDungeon(replay.dungeon),
				fightid = replay.dungeon.fightId,
				result = (byte)(replay.log.result.win ? 0 : 1),
				teammembers = NetDataUtil.ToGCard(replay.team.members),
				partner = NetDataUtil.ToGCard(replay.dungeon.partner),
				status = (int)replay.log.result.status,
				bonus_money = replay.log.result.money,
				cook = replay.log.result.cookRemoved,
				damage = replay.log.result.totalDamage,
				again = replay.log.result.reviveCount,
				score = replay.log.result.score,
			};
		
			BeginCommit(TransactionType.SIMULATE_DUNGEON_OVER);
			// The battle log goes out before the summary packet built above.
			Send(new LANRAREL.Realm.BattleSynchronize() 
			{
				dungeonid = replay.dungeon.dungeonId,
				battlelog = new LANRAREL.Common.Octets(replay.log.SaveToByteArray())
			});
			Send(p);
			EndCommit();
		}
	
		protected void OnSimulateDungeonOver_Re(LANRAREL.Realm.SimulateDungeonOver_Re re)
		{
			SetFinishAccept(new Result()
			{
				validationSuccess = re.validate_result == 0,
				validationFlags = (FightValidator.ResultFlags)re.result_flag,
				validationMessage = re.message,
			});
		}
	
		protected void OnDungeonLeave_Re(LANRAREL.Realm.DungeonLeave_Re re)
        {
		}
	}
}
