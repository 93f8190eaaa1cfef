/*
 * Records a fight as a sequence of actions on a DataFightLog. Start or Restore sets up the log and
 * also publishes it on GameData's local fight. Each Log call then appends one action, a checksum
 * or the state to that same log. Start or Restore must run first, because the log field is null
 * until one of them does.
 */
namespace Dravonix
{

public class FightLogger
{
	DataFightLog log;

	public FightLogger()
	{
	}

	public void Start()
	{
		this.log = new DataFightLog ();
		this.log.OnStartFight ();
		Bean<GameData>.Instance.localfight.log = this.log;
	}

	public void Restore(DataFightLog log)
	{
		// Continues an existing log instead of creating a new one, so later actions are appended
		// after the ones it already holds.
		this.log = log;
		this.log.OnFightRestore ();
		Bean<GameData>.Instance.localfight.log = this.log;
	}

	public void LogMoveCell(DataCellPos pos1, DataCellPos pos2)
	{
		this.log.AddItem (new DataFightLogActionMoveCell () {
			row1 = (ushort)pos1.Row,
			row2 = (ushort)pos2.Row,
			col1 = (ushort)pos1.Col,
			col2 = (ushort)pos2.Col
		});
	}

	public void LogCastSkill(int cardIndex, DataCellPos skillPos)
	{
		this.log.AddItem (new DataFightLogActionCastSkill () {
			cardIndex = cardIndex,
			skillPos = skillPos
		});
	}

	public void LogSelectTarget(int targetPos)
	{
		this.log.AddItem (new DataFightLogActionSelectTarget () {
			targetPos = targetPos
		});
	}

	public void LogRevive()
	{
		this.log.AddItem (new DataFightLogActionRevive ());
	}

	public void LogExplodeBombs()
	{
		this.log.AddItem (new DataFightLogActionExplodeBombs ());
	}

	public void LogKillMonsters()
	{
		this.log.AddItem (new DataFightLogActionKillMonsters ());
	}

	public void LogCheckSum(DataFightStateCheckSum checksum)
	{
		this.log.AddChecksum (checksum);
	}

	public void LogState(DataLocalFight localFight)
	{
		this.log.SetState (localFight);
	}
}

}
