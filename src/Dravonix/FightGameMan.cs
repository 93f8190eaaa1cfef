/*
 * Base for the fight managers: SetEnv hands each one references to its peers, along with the
 * server, random source and coordinator, so managers call one another through these properties.
 * They stay null until SetEnv runs.
 */
namespace Dravonix {
	public class FightGameMan {
		protected FightRandomMan Random { get; private set; }
		protected FightCoordinator Coordinator { get; private set; }
		protected FightServer Server { get; private set; }
		protected FightBoardMan BoardMan { get; private set; }
		protected FightDungeonMan DungeonMan { get; private set; }
		protected FightPlayerMan PlayerMan { get; private set; }
		protected FightMonsterMan MonsterMan { get; private set; }
		protected FightBuffMan BuffMan { get; private set; }
		protected FightDebuffMan DebuffMan { get; private set; }
		protected FightStarMan StarMan { get; private set; }

		public void SetEnv(FightServer server, FightRandomMan random, FightCoordinator coordinator, 
			FightBoardMan boardMan, FightDungeonMan dungeonMan, FightPlayerMan playerMan, FightMonsterMan monsterMan,
			FightBuffMan buffMan, FightDebuffMan debuffMan, FightStarMan starMan) {
			Random = random;
			Server = server;
			Coordinator = coordinator;
			BoardMan = boardMan;
			DungeonMan = dungeonMan;
			PlayerMan = playerMan;
			MonsterMan = monsterMan;
			BuffMan = buffMan;
			DebuffMan = debuffMan;
			StarMan = starMan;
		}

		/// <summary>
		/// The default does nothing; the buff and debuff managers override it to clear their
		/// pending trigger queues.
		/// </summary>
		public virtual void Reset() {}
	}
}
