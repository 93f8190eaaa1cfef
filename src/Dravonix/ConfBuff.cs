/*
 * Buff definitions and the effects they point to, looked up by id through Config.Get. A ConfBuff
 * names its effect by buff_effect_id. One-shot effects turn a fight card into an IEffectCastResult
 * through Cast, while persistent ones write into a PlayerPropertyChangeMap instead. Each cast
 * result is built with empty cell and index sets. Prepare then fills its cells, source cells,
 * cards and monsters from the board and dungeon state, and only afterwards does TakeEffect hand
 * those values to the FightCoordinator. TakeEffect relies on fields that only Prepare sets, so
 * Prepare must run first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("buff")]
    public class ConfBuff
    {
        [ID] public int id;
        [Locale]public string name;
        [Locale]public string desc;
        [Icon(ignoreNonset = true)] public string icon;
        public BuffTriggerType buff_trigger_type;
        [RefID(dict = typeof(ConfBuffEffect))]public int buff_effect_id;
        [RefID(dict = typeof(ConfVisualEffect), ignoreZero = true)]public int trigger_visual_effect_id;
        [RefID(dict = typeof(ConfVisualEffect), ignoreZero = true)]public int exists_visual_effect_id;
        public BuffClearFlag clear_flag;
        public int cooldown = 1;

        /// <summary>
        /// Effect looks the id up on every access and has no zero check, because its RefID has no
        /// ignoreZero. The two visual effects return null for id 0 without a lookup, matching their
        /// ignoreZero references.
        /// </summary>
        public ConfBuffEffect Effect { get { return Config.Get<ConfBuffEffect>(buff_effect_id, true); } }
        public ConfVisualEffect TriggerVisualEffect { get { return trigger_visual_effect_id == 0 ? null : Config.Get<ConfVisualEffect>(trigger_visual_effect_id, true); } }
        public ConfVisualEffect ExistsVisualEffect { get { return exists_visual_effect_id == 0 ? null : Config.Get<ConfVisualEffect>(exists_visual_effect_id, true); } }

        /// <summary>
        /// Treats clear_flag as a bit set. The result is true when it shares at least one bit with
        /// flag, so a buff with several flags is cleared by any one of them, and a flag of zero
        /// never clears it.
        /// </summary>
        public bool CanClearByFlag(BuffClearFlag flag)
        {
            return (this.clear_flag & flag) != 0;
        }
    }

    [Serializable]
    public abstract class ConfBuffEffect
    {
        [ID] public int id;
    }

	[Serializable, XmlType("buff_effect_combine_effect")]
	public class ConfBuffEffectCombineEffect : ConfBuffEffect
	{
		/// <summary>
		/// Each entry pairs a ConfConditionAll with the id of another ConfBuffEffect.
		/// </summary>
		[Serializable, XmlType("effect")]
        public class EffectAndCondition
        {
            public ConfConditionAll condition;
            [RefID(dict = typeof(ConfBuffEffect))]public int effect_id;
        }
        
        public EffectAndCondition[] effects;
	}
    
    /// <summary>
    /// The subclasses split into one-shot effects, which produce a cast result for a card, and
    /// persistent ones, which contribute to player properties.
    /// </summary>
    [Serializable]
    public abstract class ConfBuffEffectOneShot : ConfBuffEffect
    {
        public abstract IEffectCastResult Cast(DataFightCard card);
    }

    [Serializable]
    public abstract class ConfBuffEffectPersistent : ConfBuffEffect
    {
        public abstract void ChangePlayerProperty(PlayerPropertyChangeMap propertyChange);
    }

    [Serializable, XmlType("buffeffectattack")]
    public class ConfBuffEffectAttack : ConfBuffEffectOneShot
    {
        public DataAttackMonsterParameter attack_parameter;

        public override IEffectCastResult Cast(DataFightCard card)
        {
            return new Result(this, card);
        }

        /// <summary>
        /// Keeps the config and the casting card. The attacks list starts with a capacity of 6 and
        /// is filled in Prepare.
        /// </summary>
        private class Result : BaseEffectCastResult
        {
            private readonly ConfBuffEffectAttack conf;
            private readonly DataFightCard card;
            private readonly List<long> attacks = new List<long>(6);

            public Result(ConfBuffEffectAttack conf, DataFightCard card) : base(new DataCellPosSet(), new DataCellPosSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet()) {
                this.conf = conf;
                this.card = card;
            }

			/// <summary>
			/// When to_all_monster is set, every alive monster is targeted; otherwise only the
			/// current target is.
			/// </summary>
			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
                this.SourceCards = new DataIndexSet(card.index);
                if (this.conf.attack_parameter.to_all_monster) {
                    this.Monsters = dungeon.battle.GetAliveMonsters();
                } else {
                    DataMonster target = dungeon.battle.GetTargetMonster();
                    // With no current target, Monsters keeps the value it had before Prepare, and
                    // the damage below is computed against that set.
                    if (target != null) {
                        this.Monsters = new DataIndexSet(target.index);
                    }
                }

                this.SourceCells = new DataCellPosSet(trigger.Pos);
                // Source cells are the trigger cell, plus every board cell matching
                // board_cell_type when damage depends on cell count.
                if (this.conf.attack_parameter.IsDamageByCellCount()) {
                    this.SourceCells = this.SourceCells.Union(board.Filter(this.conf.attack_parameter.board_cell_type));
                }

                // Writes into the attacks list that TakeEffect later passes to AttackMonsters
                // together with the same Monsters set.
                SkillUtil.CalcAttackToMonsterList(this.attacks, board, dungeon.battle, this.conf.attack_parameter, this.card.Atk, this.Monsters);
            }

            /// <summary>
            /// The color comes from the attack parameter applied to the card's type. ignore_defense
            /// is read straight from config here, unlike the player attack below, where it is
            /// computed.
            /// </summary>
            public override void TakeEffect(FightCoordinator coord) {
                coord.AttackMonsters(this.conf.attack_parameter.GetAtkColor(this.card.Type), this.Monsters, this.attacks, this.conf.attack_parameter.ignore_defense);
            }
        }
    }

    [Serializable, XmlType("buffeffectattackplayer")]
    public class ConfBuffEffectAttackPlayer : ConfBuffEffectOneShot
    {
        public DataAttackParameter attack_parameter;

        public override IEffectCastResult Cast(DataFightCard card)
        {
            return new Result(this.attack_parameter, card);
        }

        public class Result : BaseEffectCastResult
        {
            private readonly DataAttackParameter attack_parameter;
            private readonly DataFightCard card;
            private long attack;
            private bool ignoreDefense;

            public Result(DataAttackParameter attackParameter, DataFightCard card) : base(new DataCellPosSet(), new DataCellPosSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet()) {
                this.card = card;
                this.attack_parameter = attackParameter;
            }

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
                this.SourceCells = new DataCellPosSet(trigger.Pos);
                if (this.attack_parameter.IsDamageByCellCount()) {
                    this.SourceCells = this.SourceCells.Union(board.Filter(this.attack_parameter.board_cell_type));
                }
                // Sets both the damage and whether defense is ignored through out parameters,
                // using the board, the player, the parameters and the card's attack.
                SkillUtil.CalcAttackToPlayer(out this.attack, out this.ignoreDefense, board, player, this.attack_parameter, this.card.Atk);
            }

            /// <summary>
            /// A defense-ignoring hit passes no color; otherwise the damage goes through HurtPlayer
            /// with the attack color.
            /// </summary>
            public override void TakeEffect(FightCoordinator coord) {
                if (!this.ignoreDefense) {
                    coord.HurtPlayer(this.attack, this.attack_parameter.GetAtkColor(this.card.Type));
                } else {
                    coord.HurtPlayerIgnoreDefense(this.attack);
                }
            }
        }
    }

    [Serializable, XmlType("buff_effect_add_cell_at_pos")]
    public class ConfBuffEffectBoardAddCellAtPos : ConfBuffEffectOneShot
    {
        public CellState to_cell_state;

        public override IEffectCastResult Cast(DataFightCard card)
        {
            return new Result(this, card);
        }

        private class Result : BaseEffectCastResult
        {

            private readonly ConfBuffEffectBoardAddCellAtPos effect;
            private readonly DataFightCard card;

            private CellType toCellType;

            public Result(ConfBuffEffectBoardAddCellAtPos effect, DataFightCard card) : base(new DataCellPosSet(), new DataCellPosSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet()) {
                this.effect = effect;
                this.card = card;
            }

            /// <summary>
            /// Looks for an empty cell at or next to the trigger. Cells and the new type are set
            /// only when one is found, so with no empty neighbour HasEffect reflects the unchanged
            /// Cells and toCellType keeps its default.
            /// </summary>
            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
                DataCellPos pos = FindNearEmptyPos(board, trigger.Pos);
                if (pos.IsValid) {
                    this.Cells = new DataCellPosSet(pos);
                    this.toCellType = ToCellType(random, trigger);
                }
                this.HasEffect = this.Cells.Any();
                this.SourceCells = new DataCellPosSet(trigger.Pos);
                this.SourceCards = new DataIndexSet(this.card.index);
            }

            public override void TakeEffect(FightCoordinator coord) {
                coord.ChangeCells(this.Cells, this.toCellType, this.effect.to_cell_state);
            }

            /// <summary>
            /// Keeps the trigger's own type when DataCell.IsIn6Color accepts it; otherwise it picks
            /// one of five colors at random.
            /// </summary>
            private static CellType ToCellType(IRandomGenerator random, DataCell cell) {
                if (DataCell.IsIn6Color(cell.type)) {
                    return cell.type;
                }

                // Cases 0 to 4 cover the five colors, and any other value returned here reaches
                // the throw below.
                switch (random.RandomIntRange(0, 5)) {
                    case 0: return CellType.CELL_TYPE_RED;
                    case 1: return CellType.CELL_TYPE_GREEN;
                    case 2: return CellType.CELL_TYPE_BLUE;
                    case 3: return CellType.CELL_TYPE_YELLOW;
                    case 4: return CellType.CELL_TYPE_PURPLE;
                }

                throw new Exception();
            }

            /// <summary>
            /// Checks the center, then row+1, row-1, col-1 and col+1, in that fixed order, and
            /// returns the first empty one. Example: if (2,3) is occupied and (3,3) is empty, the
            /// result is (3,3) even when (1,3) is also empty. Off-board neighbours count as not
            /// empty, so an edge trigger has fewer candidates.
            /// </summary>
            private static DataCellPos FindNearEmptyPos(DataBoard board, DataCellPos center) {
                if (IsEmpty(board, center.Row, center.Col)) {
                    return center;
                }
                else if (IsEmpty(board, center.Row + 1, center.Col)) {
                    return new DataCellPos(center.Row + 1, center.Col);
                }
                else if (IsEmpty(board, center.Row - 1, center.Col)) {
                    return new DataCellPos(center.Row - 1, center.Col);
                }
                else if (IsEmpty(board, center.Row, center.Col - 1)) {
                    return new DataCellPos(center.Row, center.Col - 1);
                }
                else if (IsEmpty(board, center.Row, center.Col + 1)) {
                    return new DataCellPos(center.Row, center.Col + 1);
                }
                else {
                    return DataCellPos.Invalid;
                }
            }

            /// <summary>
            /// Bounds are checked before GetCell, so positions one step off the board are rejected
            /// instead of read.
            /// </summary>
            private static bool IsEmpty(DataBoard board, int row, int col) {
                if (col < 0 || row < 0 || col >= board.ColCount || row >= board.RowCount) {
                    return false;
                }

                return board.GetCell(row, col).type == CellType.CELL_TYPE_EMPTY;
            }
        }
    }

    [Serializable, XmlType("buff_effect_change_cell")]
    public class ConfBuffEffectBoardChangeCell : ConfBuffEffectOneShot
    {
        [Range(1, 42)]
        public int cell_count;
        
        public CellType to_cell_type;
        public CellState to_cell_state;
        public CellType from_cell_type = CellType.CELL_TYPE_ANY;
        public CellState from_cell_state = CellState.CELL_STATE_ANY;

        public override IEffectCastResult Cast(DataFightCard card)
        {
            return new Result(this, card);
        }

        private class Result : BaseEffectCastResult
        {
            private readonly ConfBuffEffectBoardChangeCell effect;
            private readonly DataFightCard card;
            
            public Result(ConfBuffEffectBoardChangeCell effect, DataFightCard card) : base(new DataCellPosSet(), new DataCellPosSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet()) {
                this.effect = effect;
                this.card = card;
            }

            /// <summary>
            /// Starts from every board cell, keeps those matching from_cell_type and
            /// from_cell_state (both default to ANY), and then randomly keeps cell_count of them.
            /// </summary>
            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
                this.SourceCells = new DataCellPosSet(trigger.Pos);
                this.Cells = BoardUtil.GetBoardSelectionList(board, SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_ALL, default(DataCellPos), trigger);
                this.Cells = BoardUtil.FilterCellPosList(board, this.Cells, this.effect.from_cell_type, this.effect.from_cell_state);
                // With cell_count at zero or below, the random pick is skipped and every matching
                // cell changes.
                if (this.effect.cell_count > 0) {
                    this.Cells = BoardUtil.RandomPickSome(random, this.Cells, this.effect.cell_count);
                }
                // HasEffect is false when no board cell matched the from filters.
                this.HasEffect = this.Cells.Any();
                this.SourceCards = new DataIndexSet(this.card.index);
            }
            public override void TakeEffect(FightCoordinator coord) {
                coord.ChangeCells(this.Cells, this.effect.to_cell_type, this.effect.to_cell_state);
            }
        }
    }
}
