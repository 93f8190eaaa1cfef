/*
 * Answers questions about the battles of the dungeon in the current local fight, read from
 * GameData, and builds the team for a dungeon. The battle lookups return null, 0 or false while
 * FightServer reports no fight in progress.
 */
namespace Dravonix
{
public class FightMan : Bean<FightMan>
{
	GameData data;

	public FightMan()
	{
	}

	public override void OnInit()
	{
		data = Bean<GameData>.Instance;
	}

	public DataDungeon.BattleAndDrop GetBattleAndDrop(DataBattle battle)
	{
		if (!Bean<FightServer>.Instance.IsInFight ())
			return null;
		return this.data.localfight.dungeon.battleAndDrops [battle.index];
	}

	public int GetBattleId(DataBattle battle)
	{
		if (!Bean<FightServer>.Instance.IsInFight ())
			return 0;
		return this.data.localfight.dungeon.battleAndDrops [battle.index].battleId;
	}

	public bool IsBossBattle(DataBattle battle)
	{
		if (!Bean<FightServer>.Instance.IsInFight ())
			return false;
		// The last entry of battleAndDrops counts as the boss: with three entries, only index 2
		// returns true.
		return battle.index == this.data.localfight.dungeon.battleAndDrops.Count - 1;
	}

	public DataFightTeam CreateFightTeam(DataDungeon dungeon)
	{
		DataRoleTeam team = Bean<TeamMan>.Instance.GetTeam (dungeon.ConfDungeon.team_id);
		Global.Assert (team != null);
		DataFightTeam fightTeam = DataFightTeam.CreateFromRoleTeam (team, dungeon.partner);
		fightTeam.ReplaceMember (dungeon.GetTeamMemberReplace ());
		return fightTeam;
	}
}

}
