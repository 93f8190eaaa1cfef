/*
 * Defines the step objects that each describe one thing a fight did: board changes such as swaps,
 * removals, drops and resets, fight flow such as dungeon start, restore, win and loss, and monster
 * and player effects. Every step implements IStep. Its Accept passes the step itself to the
 * IStepVisitor overload chosen by its type, so a visitor handles each step through a typed Visit
 * call. BaseStepVisitor gives every overload an empty body. Several constructors store Clone()
 * results of the data they receive, while others keep what was passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix
{



#region actions

public class StepChangeCells : IStep
{
	public readonly DataCellSet cells;
	public StepChangeCells(List<DataCell> cellList)
	{
		this.cells = new DataCellSet (cellList);
	}
	/// <summary>
	/// Lets foreach walk the cells through the pattern-based GetEnumerator, without the step
	/// implementing IEnumerable.
	/// </summary>
	public DataCellSet.Enumerator GetEnumerator()
	{
		return cells.GetEnumerator ();
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

public class StepComboEnded : IStep
{
	public readonly int combo;
	public StepComboEnded(int combo)
	{
		this.combo = combo;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

/// <summary>
/// Describes one drop pass: pairs of positions that a cell falls from and to, plus cells created at
/// given positions. Create builds it, and visitors read Drops, generateCells or GetAllDropToCells.
/// </summary>
public class StepDropAndGenerateCells : IStep
{
	/// <summary>
	/// Each source is kept with its own target, in the order Add receives them.
	/// </summary>
	private List<Item> drops = new List<Item>();
	/// <summary>
	/// Every drop target position, kept beside drops so GetAllDropToCells can union it without
	/// walking the list.
	/// </summary>
	private DataCellPosSet dropToCells;

	/// <summary>
	/// Create leaves this null when it received no generated positions.
	/// </summary>
	public DataCellSet generateCells;

	public StepDropAndGenerateCells()
	{
	}

	public void Add(DataCellPos from, DataCellPos to)
	{
		this.drops.Add(new Item(from, to));
		// The set's Add returns the updated set, so the result is assigned back. A second drop to
		// the same target still appends its own Item to drops.
		this.dropToCells = this.dropToCells.Add(to.Row, to.Col);
	}

	public DataCellPosSet GetAllDropToCells()
	{
		// Combines drop targets with the positions of generated cells. For example, a drop to
		// (2,3) and a generated cell at (0,3) give a set holding both positions.
		return this.dropToCells.Union(DataCellPosSet.Union(this.generateCells));
	}

	/// <summary>
	/// One drop: the position a cell leaves and the position it lands on.
	/// </summary>
	public struct Item
	{
		public readonly DataCellPos from;
		public readonly DataCellPos to;
		public Item(DataCellPos from, DataCellPos to)
		{
			this.from = from;
			this.to = to;
		}
	}

	/// <summary>
	/// Yields the pairs in the order Add received them.
	/// </summary>
	public struct DropEnumerator
	{
		/// <summary>
		/// Left non-readonly because List&lt;T&gt;.Enumerator is a mutable struct. MoveNext on a
		/// readonly field would advance a copy, and the enumeration would never move.
		/// </summary>
		List<Item>.Enumerator drops;
		public DropEnumerator(List<Item>.Enumerator drops)
		{
			this.drops = drops;
		}

		public bool MoveNext()
		{
			// List<T>.Enumerator throws InvalidOperationException here if Add was called after the
			// enumeration began.
			return drops.MoveNext ();
		}

		public Item Current
		{ 
			get
			{ 
				return drops.Current;
			}
		}
	}

	/// <summary>
	/// Returned by Drops so that foreach finds GetEnumerator by pattern. It does not implement
	/// IEnumerable, so LINQ cannot be used on it directly.
	/// </summary>
	public struct DropEnumerable 
	{
		readonly StepDropAndGenerateCells self;

		public DropEnumerable(StepDropAndGenerateCells self)
		{
			this.self = self;
		}

		public DropEnumerator GetEnumerator()
		{
			return new DropEnumerator(self.drops.GetEnumerator());
		}
	}

	public DropEnumerable Drops
	{
		get { return new DropEnumerable (this); }
	}

	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }

	/// <summary>
	/// Returns null when there are neither drop groups nor generated positions. With drops, one
	/// Item is added per group in list order, and generateCells is set only if there are generated
	/// positions. Without drops but with, say, two generated positions, the step has an empty drop
	/// list and a generateCells built from generatedBoard and those two positions.
	/// </summary>
	static public StepDropAndGenerateCells Create(List<CellDropGroup> dropGroups, DataCellPosSet generateCells, DataBoard generatedBoard)
	{
		if (dropGroups != null && dropGroups.Any ()) {
			StepDropAndGenerateCells s = new StepDropAndGenerateCells ();
			foreach (CellDropGroup g in dropGroups)
				s.Add (g.posFrom, g.posTo);
			if (generateCells.Count > 0) {
				s.generateCells = new DataCellSet(generatedBoard, generateCells);
			}
			return s;
		}
		else if (generateCells.Count > 0) {
			return new StepDropAndGenerateCells () {generateCells=new DataCellSet(generatedBoard, generateCells)};
		}
		return null;
	}
}

/// <summary>
/// Collects the positions removed in one pass, along with the combo count. cookRemoved is public
/// and starts at 0.
/// </summary>
public class StepRemoveCells : IStep
{
	/// <summary>
	/// Grown by AddCell and AddCells, each of which stores back here the set returned by Add or
	/// Union.
	/// </summary>
	DataCellPosSet removedCells;
	public int Combo { get; set; }
	public int cookRemoved = 0;

	public StepRemoveCells()
	{
	}

	public DataCellPosSet RemovedCells
	{ get { return this.removedCells; } }

	public void AddCell(DataCellPos pos)
	{
		removedCells = removedCells.Add (pos.Row, pos.Col);
	}

	public void AddCells(DataCellPosSet set)
	{
		removedCells = removedCells.Union (set);
	}

	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }

	public DataCellPosSet.Enumerator GetEnumerator()
	{
		return removedCells.GetEnumerator ();
	}
}

public class StepRemoveSpecialCells : IStep
{
	/// <summary>
	/// One special removal: the cell that triggered it, the removal style, and the positions it
	/// cleared.
	/// </summary>
	public struct RemoveStyleGroup
	{
		public readonly DataCell trigger;
		public readonly CellRemoveStyle style;
		public readonly DataCellPosSet cells;
		public RemoveStyleGroup(DataCell trigger, CellRemoveStyle style, DataCellPosSet cells)
		{
			this.trigger = trigger;
			this.style = style;
			this.cells = cells;
		}
	}
	public int cookRemoved = 0;
	/// <summary>
	/// Stays null until the first Add, so GetEnumerator must not be called on a step that never
	/// received a group.
	/// </summary>
	List<RemoveStyleGroup> list;

	public StepRemoveSpecialCells()
	{
	}

	public List<RemoveStyleGroup>.Enumerator GetEnumerator()
	{
		return list.GetEnumerator ();
	}

	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }

	public void Add(DataCell trigger, CellRemoveStyle style, DataCellPosSet set)
	{
		if (list == null)
			list = new List<RemoveStyleGroup> ();
		list.Add (new RemoveStyleGroup(trigger, style, set));
	}
}

/// <summary>
/// Keeps the list of style removals and counts three of its join types. For CROSS, JOIN4, JOIN4 the
/// counts are styleCross 1, styleJoin4 2 and styleJoin5 0. Entries of any other type stay in list
/// but add to no count.
/// </summary>
public class StepRemoveStyle : IStep
{
	public readonly int styleJoin4;
	public readonly int styleJoin5;
	public readonly int styleCross;
	public readonly List<BoardStyleRemove> list;

	public StepRemoveStyle(List<BoardStyleRemove> list)
	{
		this.list = list;
		// The readonly counters can be incremented here because C# allows writes to readonly
		// fields inside the constructor.
		foreach (BoardStyleRemove s in list) {
			switch (s.type) {
			case StyleJoinType.STYLE_CROSS:
				styleCross++;
				break;
			case StyleJoinType.STYLE_JOIN5:
				styleJoin5++;
				break;
			case StyleJoinType.STYLE_JOIN4:
				styleJoin4++;
				break;
			}
		}
	}

	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }

}

/// <summary>
/// cells covers every position of the given board through DataCellPosSet.All, while remove and
/// disableDrop are kept as passed.
/// </summary>
public class StepResetBoard : IStep
{
	public readonly DataCellSet cells;
	public readonly bool disableDrop;
	public readonly DataCellPosSet remove;
	public StepResetBoard(DataBoard board, bool disableDrop, DataCellPosSet remove)
	{
		this.disableDrop = disableDrop;
		this.remove = remove;
		this.cells = new DataCellSet (board, DataCellPosSet.All);
	}
	public DataCellSet.Enumerator GetEnumerator()
	{
		return cells.GetEnumerator ();
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

/// <summary>
/// A removal caused by a skill, holding the style used and the affected positions. cookRemoved is
/// public and starts at 0.
/// </summary>
public class StepSkillRemoveCells : IStep
{
	public readonly CellRemoveStyle style;
	public readonly DataCellPosSet cells;
	public int cookRemoved = 0;
	public StepSkillRemoveCells(CellRemoveStyle style, DataCellPosSet cells)
	{
		this.style = style;
		this.cells = cells;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

/// <summary>
/// Base of the two swap steps. Create decides which one to build, and Enumerator reads either kind
/// the same way.
/// </summary>
public abstract class StepSwapCells : IStep
{
	protected StepSwapCells()
	{
	}

	/// <summary>
	/// Picks the concrete step by count: null for a null or empty list, StepSwapSingleCellPair for
	/// one pair, and StepSwapCellPairs otherwise. With three pairs, the result holds all three in
	/// list order.
	/// </summary>
	static public StepSwapCells Create(List<DataCellPosPair> poses)
	{
		if (poses == null || poses.Count == 0)
			return null;
		if (poses.Count == 1) {
			DataCellPosPair pos = poses[0];
			return new StepSwapSingleCellPair (
				pos.Row1, pos.Col1,
				pos.Row2, pos.Col2);
		}
		else {
			StepSwapCellPairs s = new StepSwapCellPairs ();
			foreach (DataCellPosPair pos in poses)
				s.AddCellPair (
					pos.Row1, pos.Col1,
					pos.Row2, pos.Col2);
			return s;
		}
	}
	public Enumerator GetEnumerator()
	{
		return new Enumerator (this);
	}

	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }

	/// <summary>
	/// Serves both subclasses without a shared list by testing the runtime type on every call.
	/// </summary>
	public struct Enumerator
	{
		StepSwapCells list;
		int index;
		public Enumerator(StepSwapCells list)
		{
			this.list = list;
			// Starts before the first item, so MoveNext must be called before Current.
			this.index = -1;
		}

		public bool MoveNext()
		{
			// The index is advanced first. A single pair yields true only when the index reaches
			// 0. A pair list yields true while the index is below its count, so two pairs give
			// indexes 0 and 1 and then false. Any other subclass yields nothing.
			++index;
			if (list is StepSwapSingleCellPair)
				return index == 0;
			else if (list is StepSwapCellPairs)
				return index >= 0 && index < (list as StepSwapCellPairs).posList.Count;
			return false;
		}

		public DataCellPosPair Current
		{
			get
			{ 
				// Any subclass other than the two known ones makes Current throw
				// InvalidOperationException.
				if (list is StepSwapSingleCellPair)
					return (list as StepSwapSingleCellPair).pos;
				else if (list is StepSwapCellPairs)
					return (list as StepSwapCellPairs).posList[index];
				else
					throw new InvalidOperationException(list + " is not StepSwapSingleCellPair or StepSwapCellPairs");
			}
		}
	}
}

public class StepSwapSingleCellPair : StepSwapCells
{
	public readonly DataCellPosPair pos;
	public StepSwapSingleCellPair(int row0, int col0, int row1, int col1)
	{
		pos = new DataCellPosPair (row0, col0, row1, col1);
	}
}

public class StepSwapCellPairs : StepSwapCells
{
	public readonly List<DataCellPosPair> posList = new List<DataCellPosPair> ();
	public StepSwapCellPairs()
	{
	}

	public void AddCellPair(int row0, int col0, int row1, int col1)
	{
		posList.Add (new DataCellPosPair (row0, col0, row1, col1));
	}
}

#endregion

#region fight

public class StepFloatTextInfo : IStep
{
	public readonly string info;
	public StepFloatTextInfo(string info)
	{
		this.info = info;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepWaitUnlock : IStep
{
	/// <summary>
	/// Unlike most step fields, flag is public and can be changed after construction.
	/// </summary>
	public FightAniLockReason flag;
	public StepWaitUnlock(FightAniLockReason flag)
	{
		this.flag = flag;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepBattleEnd : IStep
{
	public StepBattleEnd()
	{
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

/// <summary>
/// Keeps Clone() results of battle and player rather than the objects passed in; dungeonId is
/// stored as given.
/// </summary>
public class StepBattleStart : IStep
{
	public readonly int dungeonId;
	public readonly DataBattle battle;
	public readonly DataFightPlayer player;
	public StepBattleStart(DataBattle battle, DataFightPlayer player, int dungeonId)
	{
		this.dungeonId = dungeonId;
		this.battle = battle.Clone ();
		this.player = player.Clone();
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

public class StepDungeonLose : IStep
{
	public StepDungeonLose()
	{
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepDungeonRevive : IStep
{
	public StepDungeonRevive()
	{
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepDungeonWin : IStep
{
	public StepDungeonWin()
	{
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepPlayVisualEffect : IStep
{
	public readonly VisualEffect effect;
	public StepPlayVisualEffect(VisualEffect effect)
	{
		this.effect = effect;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

/// <summary>
/// player, board, state and statistics are stored as Clone() results, while dungeon is stored as
/// passed.
/// </summary>
public class StepRestoreDungeon : IStep
{
	public readonly DataFightPlayer player;
	public readonly DataBoard board;
	public readonly DataDungeon dungeon;
	public readonly DataDungeonState state;
	public readonly DataFightStatistics statistics;
	public readonly bool showBloodDanger;
	public StepRestoreDungeon(DataDungeon dungeon, DataFightPlayer player, DataBoard board, DataDungeonState state, DataFightStatistics statistics, bool showBloodDanger)
	{
		this.dungeon = dungeon;
		this.player = player.Clone ();
		this.board = board.Clone ();
		this.state = state.Clone ();
		this.statistics = statistics.Clone ();
		this.showBloodDanger = showBloodDanger;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

/// <summary>
/// Like StepRestoreDungeon for player, board and state, but without statistics. restart is its only
/// writable field.
/// </summary>
public class StepStartDungeon : IStep
{
	public readonly DataFightPlayer player;
	public readonly DataBoard board;
	public readonly DataDungeon dungeon;
	public readonly DataDungeonState state;
	public bool restart;
	public StepStartDungeon(DataDungeon dungeon, DataFightPlayer player, DataBoard board, DataDungeonState state, bool restart)
	{
		this.dungeon = dungeon;
		this.player = player.Clone ();
		this.board = board.Clone ();
		this.state = state.Clone ();
		this.restart = restart;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepStartRound : IStep
{
	public StepStartRound()
	{
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

#endregion

#region monster

/// <summary>
/// debuff is stored as its Clone(), and monsterIndex selects the monster it applies to.
/// </summary>
public class StepAddDebuff : IStep
{
	public readonly int monsterIndex;
	public readonly DataDebuff debuff;
	public StepAddDebuff(int monsterIndex, DataDebuff debuff)
	{
		this.monsterIndex = monsterIndex;
		this.debuff = debuff.Clone ();
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

public class StepAddMonsterActionCount : IStep
{
	public readonly int monsterIndex;
	public readonly bool addCount;
	public readonly bool clearCd;
	public StepAddMonsterActionCount(int monsterIndex, bool addCount, bool clearCd)
	{
		this.monsterIndex = monsterIndex;
		this.addCount = addCount;
		this.clearCd = clearCd;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

public class StepBeforeMonsterAction : IStep
{
	public readonly int monsterIndex;
	public readonly int dungeonId;
	public readonly int actionId;
	public StepBeforeMonsterAction(int monsterIndex, int dungeonId, int actionId)
	{
		this.monsterIndex = monsterIndex;
		this.dungeonId = dungeonId;
		this.actionId = actionId;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepHealMonster : IStep
{
	public readonly int monsterIndex;
	public readonly long heal;
	public StepHealMonster(int monsterIndex, long heal)
	{
		this.monsterIndex = monsterIndex;
		this.heal = heal;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepHurtMonster : IStep
{
	public readonly int monsterIndex;
	public readonly long damage;
	public readonly CellType damageType;
	public readonly bool isSlightly;
	public StepHurtMonster(int monsterIndex, long damage, CellType damageType, bool isSlightly)
	{
		this.monsterIndex = monsterIndex;
		this.damage = damage;
		this.damageType = damageType;
		this.isSlightly = isSlightly;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepMonsterAction : IStep
{
	public readonly int monsterIndex;
	public readonly int actionId;
	public StepMonsterAction(int monsterIndex, int actionId)
	{
		this.monsterIndex = monsterIndex;
		this.actionId = actionId;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepMonsterAttackAnimation : IStep
{
	public readonly int monsterIndex;
	public StepMonsterAttackAnimation(int monsterIndex)
	{
		this.monsterIndex = monsterIndex;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

/// <summary>
/// The monster object is stored as passed, unlike the Clone() results kept by the battle and
/// dungeon steps.
/// </summary>
public class StepMonsterChangeModel : IStep
{
	public readonly DataMonster mon;
	public readonly string model;
	public StepMonsterChangeModel(DataMonster mon, string model)
	{
		this.mon = mon;
		this.model = model;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepMonsterOver : IStep
{
	public readonly int monsterIndex;
	public readonly bool isDungeonLastHit;
	public readonly DataDungeon.Drop drop;
	public readonly bool showMonsterDead;
	public StepMonsterOver(int monsterIndex, bool isDungeonLastHit, DataDungeon.Drop drop, bool showMonsterDead)
	{
		this.monsterIndex = monsterIndex;
		this.isDungeonLastHit = isDungeonLastHit;
		this.drop = drop;
		this.showMonsterDead = showMonsterDead;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepMonsterShout : IStep
{
	public readonly int monsterIndex;
	public readonly string text;
	public StepMonsterShout(int monsterIndex, string text)
	{
		this.monsterIndex = monsterIndex;
		this.text = text;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

public class StepRemoveDebuff : IStep
{
	public readonly int monsterIndex;
	public readonly int debuffId;
	public StepRemoveDebuff(int monsterIndex, int debuffId)
	{
		this.monsterIndex = monsterIndex;
		this.debuffId = debuffId;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

public class StepSelectMonster : IStep
{
	public readonly int monsterIndex;
	public StepSelectMonster(int monsterIndex)
	{
		this.monsterIndex = monsterIndex;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
};

#endregion

#region player

/// <summary>
/// buff is stored as its Clone().
/// </summary>
public class StepAddBuff : IStep
{
	public readonly DataBuff buff;
	public StepAddBuff(DataBuff buff)
	{
		this.buff = buff.Clone ();
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepAfterCardAttack : IStep
{
	public StepAfterCardAttack()
	{
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepBeforeCardAttack : IStep
{
	/// <summary>
	/// cardAttacks is kept as the caller's array, without Clone().
	/// </summary>
	public readonly DataSimpleArray<long> cardAttacks;
	public StepBeforeCardAttack(DataSimpleArray<long> cardAttacks)
	{
		this.cardAttacks = cardAttacks;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

/// <summary>
/// The constructor takes cardIndex, monsterIndex, then damage, which is not the order the fields
/// are declared in.
/// </summary>
public class StepCardAttack : IStep
{
	public readonly int cardIndex;
	public readonly long damage;
	public readonly int monsterIndex;
	public StepCardAttack(int cardIndex, int monsterIndex, long damage)
	{
		this.monsterIndex = monsterIndex;
		this.damage = damage;
		this.cardIndex = cardIndex;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepCardSkillCoolDown : IStep
{
	public StepCardSkillCoolDown()
	{
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

public class StepCastSkill : IStep
{
	public readonly int cardIndex;
	public readonly ConfCardSkill skill;
	public readonly DataCellPos pos;
	public StepCastSkill(int cardIndex, ConfCardSkill skill, DataCellPos pos)
	{
		this.cardIndex = cardIndex;
		this.skill = skill;
		this.pos = pos;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepGotMoney : IStep
{
	public readonly DataCellPos pos;
	public readonly int money;

	public StepGotMoney(DataCellPos pos, int money)
	{
		this.pos = pos;
		this.money = money;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

public class StepHealPlayer : IStep
{
	public readonly DataCellPos pos;
	public readonly long heal;
	public readonly bool hideBloodDanger;
	public StepHealPlayer(DataCellPos pos, long heal, bool hideBloodDanger)
	{
		this.pos = pos;
		this.heal = heal;
		this.hideBloodDanger = hideBloodDanger;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepHurtPlayer : IStep
{
	public readonly DataCellPosSet cells;
	public readonly long hurt;
	public readonly bool showBloodDanger;
	public StepHurtPlayer(DataCellPosSet cells, long hurt, bool showBloodDanger)
	{
		this.cells = cells;
		this.hurt = hurt;
		this.showBloodDanger = showBloodDanger;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

public class StepPlayerChangeProperty : IStep
{
	public readonly long hpMax;
	public readonly int cellStoreMax;
	public readonly bool disableDrop;
	public StepPlayerChangeProperty(long hpMax, int cellStoreMax, bool disableDrop)
	{
		this.hpMax = hpMax;
		this.cellStoreMax = cellStoreMax;
		this.disableDrop = disableDrop;
	}
	public void Accept(IStepVisitor visitor) { visitor.Visit (this); }
}

public class StepRemoveBuff : IStep
{
	public readonly int buffId;
	public StepRemoveBuff(int buffId)
	{
		this.buffId = buffId;
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }
}

/// <summary>
/// Accumulates attacks over repeated calls: cellCount is summed, cell attacks are appended, and
/// card attacks are summed per card index. Two AddCardAttacks calls giving card 1 first 100 and
/// then 50 leave card 1 at 150.
/// </summary>
public class StepStoreAttack : IStep
{
	int cellCount;
	List<FightPlayerMan.StoreAttack> cellAttacks = new List<FightPlayerMan.StoreAttack>();
	DataSimpleArray<long> cardAttacks = new DataSimpleArray<long>();

	public StepStoreAttack()
	{
	}

	public int CellCount {
		get { return cellCount; }
	}

	public void AddCellAttacks(int addCellCount, List<FightPlayerMan.StoreAttack> addAttacks)
	{
		this.cellCount = CellCount + addCellCount;
		// AddRange throws ArgumentNullException for a null list.
		this.cellAttacks.AddRange (addAttacks);
	}

	public void AddCardAttacks(DataSimpleArray<long> addAttacks)
	{
		foreach (var p in addAttacks) {
			cardAttacks [p.Key] += p.Value;
		}
	}
	public void Accept(IStepVisitor visitor) {visitor.Visit (this); }

	/// <summary>
	/// Returns the internal list itself. An enumeration therefore sees later AddCellAttacks calls,
	/// and throws if one happens while it is running.
	/// </summary>
	public IEnumerable<FightPlayerMan.StoreAttack> GetCellAttacks()
	{
		return this.cellAttacks;
	}

	public IEnumerable<KeyValuePair<int,long>> GetCardAttacks()
	{
		return this.cardAttacks;
	}

}

#endregion

/// <summary>
/// Gives every Visit overload an empty body, so a visitor overrides only the steps it handles and
/// ignores the rest. Because StepSwapCells implements Accept, one override of Visit(StepSwapCells)
/// covers both swap subclasses.
/// </summary>
public abstract class BaseStepVisitor : IStepVisitor
{
	protected BaseStepVisitor()
	{

	}

	public virtual void Visit(StepAddBuff addBuff) { }
	public virtual void Visit(StepAddDebuff addDebuff) { }
	public virtual void Visit(StepAddMonsterActionCount addActionCount) { }
	public virtual void Visit(StepAfterCardAttack afterAttack) { }
	public virtual void Visit(StepBeforeCardAttack beforeCardAttack) { }
	public virtual void Visit(StepBeforeMonsterAction beforeMonsterAction) { }
	public virtual void Visit(StepCardAttack cardAttack) { }
	public virtual void Visit(StepCardSkillCoolDown cooldown) { }
	public virtual void Visit(StepCastSkill stepCastSkill) { }
	public virtual void Visit(StepChangeCells changeCells) { }
	public virtual void Visit(StepComboEnded comboEnded) { }
	public virtual void Visit(StepDropAndGenerateCells dropCells) { }
	public virtual void Visit(StepDungeonLose dungeonLose) { }
	public virtual void Visit(StepDungeonRevive revive) { }
	public virtual void Visit(StepDungeonWin win) { }
	public virtual void Visit(StepFloatTextInfo info) { }
	public virtual void Visit(StepGotMoney stepGotMoney) { }
	public virtual void Visit(StepHealMonster healMonster) { }
	public virtual void Visit(StepHealPlayer healPlayer) { }
	public virtual void Visit(StepHurtMonster hurtMonster) { }
	public virtual void Visit(StepHurtPlayer hurtPlayer) { }
	public virtual void Visit(StepMonsterAction monsterAction) { }
	public virtual void Visit(StepMonsterAttackAnimation ani) { }
	public virtual void Visit(StepMonsterChangeModel monsterChangeModel) { }
	public virtual void Visit(StepMonsterOver monsterOver) { }
	public virtual void Visit(StepMonsterShout shout) { }
	public virtual void Visit(StepBattleStart battleStart) { }
	public virtual void Visit(StepBattleEnd battleEnd) { }
	public virtual void Visit(StepPlayerChangeProperty changeProperty) { }
	public virtual void Visit(StepPlayVisualEffect stepPlayVisualEffect) { }
	public virtual void Visit(StepRemoveBuff removeBuff) { }
	public virtual void Visit(StepRemoveCells removeCells) { }
	public virtual void Visit(StepRemoveDebuff removeDebuff) { }
	public virtual void Visit(StepRemoveSpecialCells removeCells) { }
	public virtual void Visit(StepRemoveStyle style) { }
	public virtual void Visit(StepResetBoard resetBoard) { }
	public virtual void Visit(StepRestoreDungeon changeCells) { }
	public virtual void Visit(StepSelectMonster selectMonster) { }
	public virtual void Visit(StepSkillRemoveCells removeCells) { }
	public virtual void Visit(StepStartDungeon startDungeon) { }
	public virtual void Visit(StepStartRound stepStartRound) { }
	public virtual void Visit(StepStoreAttack storeAttack) { }
	public virtual void Visit(StepSwapCells swapCells) { }
	public virtual void Visit(StepWaitUnlock waitUnlock) { }
}


}
