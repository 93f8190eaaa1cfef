/*
 * Defines buff effects of two kinds. One-shot effects return a Result from Cast. Prepare then
 * fills that Result with the target cells, the source cells and cards, and HasEffect, drawing on
 * the board, the random generator and the trigger cell. TakeEffect later applies it through
 * FightCoordinator, so Prepare must run first. Persistent effects instead write modifiers or flags
 * into a PlayerPropertyChangeMap in ChangePlayerProperty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace Dravonix {
	[Serializable]
	[XmlTypeAttribute("buff_effect_change_selected_cell")]
	public class ConfBuffEffectBoardChangeSelectedCell : ConfBuffEffectOneShot {
		/// <summary>
		/// row and col set the anchor position for the selection range; they are not used in
		/// trigger-cell mode.
		/// </summary>
		public SkillEffectBoardSelectionRange select_range;
		public int row = 0;
		public int col = 0;
		/// <summary>
		/// 0 or less keeps every filtered cell; a positive value randomly samples down to that
		/// many.
		/// </summary>
		public int cell_count;
		public CellType to_cell_type;
		public CellState to_cell_state;
		public bool to_same_cell_type_as_selected_cell = false;
		public bool to_same_cell_state_as_selected_cell = false;
		public CellType from_cell_type = CellType.CELL_TYPE_ANY;
		public CellState from_cell_state = CellState.CELL_STATE_ANY;

		public override IEffectCastResult Cast(DataFightCard card) {
			return new Result(this, card);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfBuffEffectBoardChangeSelectedCell effect;
			private readonly DataFightCard card;
			private DataCellPos pos;
			private CellState toCellState;
			private CellType toCellType;

			public Result(ConfBuffEffectBoardChangeSelectedCell effect, DataFightCard card) {
				this.effect = effect;
				this.card = card;
				this.pos = new DataCellPos(effect.row, effect.col);
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player,
				DataDungeonState dungeon, DataCell trigger) {
				if (effect.select_range ==
				    SkillEffectBoardSelectionRange.SKILL_BOARD_SELECT_TRIGGER_CELL) {
					// Trigger-cell mode targets only the triggering cell and ignores
					// from_cell_type, from_cell_state and cell_count.
					Cells = new DataCellPosSet(trigger.Pos);
					HasEffect = Cells.Any();
					SourceCells = Cells;
					SourceCards = new DataIndexSet(card.index);
					// A target left at its enum default keeps the trigger cell's own type or
					// state.
					toCellType = effect.to_cell_type == default(CellType) ? trigger.type : effect.to_cell_type;
					toCellState = effect.to_cell_state == default(CellState) ? trigger.state : effect.to_cell_state;
				} else {
					Cells = BoardUtil.GetBoardSelectionList(board, effect.select_range, pos, trigger);
					// The range is gathered first and filtered second, so cell_count samples only
					// among cells that match from_cell_type and from_cell_state.
					Cells = BoardUtil.FilterCellPosList(board, Cells, effect.from_cell_type, effect.from_cell_state);
					if (effect.cell_count > 0) {
						Cells = BoardUtil.RandomPickSome(random, Cells, effect.cell_count);
					}
					HasEffect = Cells.Any();

					// Outside trigger mode the configured anchor, not the trigger cell, is
					// reported as the source.
					SourceCells = new DataCellPosSet(pos);
					SourceCards = new DataIndexSet(card.index);
					toCellType = effect.to_cell_type;
					toCellState = effect.to_cell_state;
					// The "same as selected" flags override the configured targets with the
					// current type or state of the cell at the anchor position.
					if (effect.to_same_cell_type_as_selected_cell ||
					    effect.to_same_cell_state_as_selected_cell) {
						DataCell selectedCell = board.GetCell(pos.Row, pos.Col);
						if (effect.to_same_cell_type_as_selected_cell) {
							toCellType = selectedCell.type;
						}

						if (effect.to_same_cell_state_as_selected_cell) {
							toCellState = selectedCell.state;
						}
					}
				}
			}

			public override void TakeEffect(FightCoordinator coord) {
				coord.ChangeCells(Cells, toCellType, toCellState);
			}
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_remove_random_cell")]
	public class ConfBuffEffectBoardRemoveCell : ConfBuffEffectOneShot {
		[Range(1, 42)]
		public int cell_count;
		public CellRemoveStyle remove_style;
		public CellType from_cell_type = CellType.CELL_TYPE_ANY;
		public CellState from_cell_state = CellState.CELL_STATE_ANY;
		public bool cause_effect = true;

		public override IEffectCastResult Cast(DataFightCard card) {
			return new Result(this, card);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfBuffEffectBoardRemoveCell conf;
			private readonly DataFightCard card;

			public Result(ConfBuffEffectBoardRemoveCell conf, DataFightCard card) {
				this.conf = conf;
				this.card = card;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player,
				DataDungeonState dungeon, DataCell trigger) {
				SourceCells = new DataCellPosSet(trigger.Pos);
				// Random cells matching the type and state filters are chosen, up to cell_count;
				// the trigger cell is recorded only as the source.
				Cells = SkillUtil.FindRandomCellList(random, board, conf.cell_count, conf.from_cell_type,
					conf.from_cell_state, null);
				SourceCards = new DataIndexSet(card.index);
				HasEffect = Cells.Any();
			}

			public override void TakeEffect(FightCoordinator coord) {
				coord.RemoveCellBySkill(Cells, conf.remove_style);
			}
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_set_cell")]
	public class ConfBuffEffectBoardSetCell : ConfBuffEffectOneShot {
		[RefID(dict = typeof(ConfEffectBoard))]
		public int effect_board_id;

		override public IEffectCastResult Cast(DataFightCard card) {
			return new Result(this, card);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfBuffEffectBoardSetCell effect;
			private readonly DataFightCard card;

			/// <summary>
			/// These three lists are parallel: entry i of each gives one cell's position, new type
			/// and new state. Prepare fills them and TakeEffect consumes them.
			/// </summary>
			private readonly List<DataCellPos> posList = new List<DataCellPos>(42);
			private readonly List<CellType> typeList = new List<CellType>(42);
			private readonly List<CellState> statList = new List<CellState>(42);

			public Result(ConfBuffEffectBoardSetCell effect, DataFightCard card) {
				this.effect = effect;
				this.card = card;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player,
				DataDungeonState dungeon, DataCell trigger) {
				ConfEffectBoard confEffectBoard = Config.Get<ConfEffectBoard>(effect.effect_board_id, true);
				// The referenced board config computes the changes for the current board and
				// appends them to the three lists.
				confEffectBoard.GetChangeListOfSetCells(posList, typeList, statList, board);

				SourceCards = new DataIndexSet(card.index);
				SourceCells = new DataCellPosSet(trigger.Pos);
				// Cells is the set of changed positions used for HasEffect, while TakeEffect uses
				// the per-cell lists.
				Cells = DataCellPosSet.Union(posList);
				HasEffect = Cells.Any();
			}

			public override void TakeEffect(FightCoordinator coord) {
				coord.ChangeCells(posList, typeList, statList);
			}
		}
	}

	[Serializable]
	[XmlTypeAttribute("buffeffecthealplayer")]
	public class ConfBuffEffectHealPlayer : ConfBuffEffectOneShot {
		public long hp;
		public SkillHealType heal_type;
		[Optional]
		public CellType heal_cell_type;

		public ConfBuffEffectHealPlayer() {
		}


		override public IEffectCastResult Cast(DataFightCard card) {
			return new Result(this, card);
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfBuffEffectHealPlayer effect;
			private readonly DataFightCard card;

			private long hpChange;

			public Result(ConfBuffEffectHealPlayer effect, DataFightCard card) {
				this.effect = effect;
				this.card = card;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player,
				DataDungeonState dungeon, DataCell trigger) {
				SourceCells = new DataCellPosSet(trigger.Pos);
				// The heal amount is fixed at Prepare time, so board changes made between Prepare
				// and TakeEffect do not alter it.
				hpChange = SkillUtil.CalcPlayerHeal(player, card, board, effect.hp, effect.heal_type, effect.heal_cell_type);
				SourceCards = new DataIndexSet(card.index);
				if (effect.heal_type == SkillHealType.SKILL_HEAL_TYPE_CELL_COUNT) {
					// With a cell-count heal, every cell of the heal type is added as a source.
					// The type defaults to the card's own type when heal_cell_type is unset.
					var healType = effect.heal_cell_type == default(CellType) ? card.Type : effect.heal_cell_type;
					DataCellPosSet cells = new DataCellPosSet();
					foreach (var pos in board) {
						if (board.GetCell(pos).AcceptType(healType)) {
							// Add returns the updated set, so the result is assigned back.
							cells = cells.Add(pos);
						}
					}

					SourceCells = SourceCells.Union(cells);
				}

				// A zero heal is flagged as having no effect.
				HasEffect = hpChange != 0;
			}

			public override void TakeEffect(FightCoordinator coord) {
				coord.HealPlayer(hpChange);
			}
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_change_cell_store")]
	public class ConfBuffEffectChangeCellStore : ConfBuffEffectPersistent {
		public int change_size_additive = 0;


		public override void ChangePlayerProperty(PlayerPropertyChangeMap propertyChange) {
			// Changes the cell store size by the configured amount, which may be negative.
			propertyChange.cellStore.AddSize(change_size_additive);
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_change_cell_weight")]
	public class ConfBuffEffectChangeCellWeight : ConfBuffEffectPersistent {
		[Serializable]
		[XmlTypeAttribute("cell_type_weight")]
		public class TypeWeight {
			public CellType cell_type;
			public int weight;
		}

		[Serializable]
		[XmlTypeAttribute("cell_type_state_weight")]
		public class TypeStateWeight {
			public CellType cell_type;
			public CellState cell_state;
			public int weight;
		}


		public TypeWeight[] additional_type_weight;
		public TypeStateWeight[] additional_type_state_weight;


		/// <summary>
		/// Adds each listed weight to the player's cell generation weights. Per-type entries are
		/// applied first, then per type and state.
		/// </summary>
		public override void ChangePlayerProperty(PlayerPropertyChangeMap propertyChange) {
			foreach (TypeWeight typeWeight in additional_type_weight) {
				propertyChange.cellGenWeight.AddTypeWeight(typeWeight.cell_type, typeWeight.weight);
			}

			foreach (TypeStateWeight typeStateWeight in additional_type_state_weight) {
				propertyChange.cellGenWeight.AddStateWeight(typeStateWeight.cell_type, typeStateWeight.cell_state,
					typeStateWeight.weight);
			}
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_change_property")]
	public class ConfBuffEffectChangeProperty : ConfBuffEffectPersistent {
		public int cell_type;
		public int percentage; // 属性增加倍率
		public PropertyChangeType change_type;

		public override void ChangePlayerProperty(PlayerPropertyChangeMap propertyChange) {
			// percentage is passed to the handler for the chosen stat along with cell_type; an
			// unrecognised change_type only logs a warning and changes nothing.
			switch (change_type) {
				case PropertyChangeType.PROPERTY_CHANGE_ATK_PERCENTAGE:
					propertyChange.attack.MultiplyAtk(cell_type, percentage);
					break;
				case PropertyChangeType.PROPERTY_CHANGE_HP_PERCENTAGE:
					propertyChange.hp.MultiplyHp(cell_type, percentage);
					break;
				case PropertyChangeType.PROPERTY_CHANGE_DEF_PERCENTAGE:
					propertyChange.def.MultiplyDef(cell_type, percentage);
					break;
				case PropertyChangeType.PROPERTY_CHANGE_HEAL_PERCENTAGE:
					propertyChange.heal.MultiplyHeal(cell_type, percentage);
					break;
				default:
					LogMan.Warning("Unknown Change Property Type: " + Enum.GetName(typeof(PropertyChangeType), change_type));
					break;
			}
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_disable_attack")]
	public class ConfBuffEffectDisableAttack : ConfBuffEffectPersistent {
		public int cell_type;


		public override void ChangePlayerProperty(PlayerPropertyChangeMap propertyChange) {
			// Disables attacks for the given cell type through the transcolor modifier rather than
			// a switch flag.
			propertyChange.transcolor.SetAttackEnabled(cell_type, false);
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_disable_drop")]
	public class ConfBuffEffectDisableDrop : ConfBuffEffectPersistent {

		public override void ChangePlayerProperty(PlayerPropertyChangeMap propertyChange) {
			// These switch effects only set the flag; nothing here turns it off again.
			propertyChange.switches.DisableDrop = true;
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_prevent_death")]
	public class ConfBuffEffectPreventDeath : ConfBuffEffectPersistent {

		public override void ChangePlayerProperty(PlayerPropertyChangeMap propertyChange) {
			propertyChange.switches.PreventDeath = true;
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_stop_skill_cd")]
	public class ConfBuffEffectStopSkillCd : ConfBuffEffectPersistent {

		public override void ChangePlayerProperty(PlayerPropertyChangeMap propertyChange) {
			propertyChange.switches.StopSkillCd = true;
		}
	}

	[Serializable]
	[XmlTypeAttribute("buff_effect_transcolor")]
	public class ConfBuffEffectTranscolor : ConfBuffEffectPersistent {
		public int cell_type_remove;
		public int cell_type_card;
		public int percentage;


		public override void ChangePlayerProperty(PlayerPropertyChangeMap propertyChange) {
			// The removed type, card type and percentage are passed unchanged to the transcolor
			// modifier.
			propertyChange.transcolor.SetTranscolor(cell_type_remove, cell_type_card, percentage);
		}
	}
}
