/*
 * Checks battle state against configured conditions. Each concrete type reads one value from
 * ConditionContext (board cell count, HP percentage or round number) and tests whether it lies
 * within an inclusive min-max range. A null context, or the null part a test needs, makes that
 * test fail. ConfConditionAll combines conditions with AND. It does not derive from ConfCondition,
 * so it cannot be nested as one.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	// 根据条件的不同:使用不同的技能效果。用于用道具/过关等；
	[Serializable]
	[XmlInclude(typeof(ConfConditionHp))]
	[XmlInclude(typeof(ConfConditionCellCount))]
	[XmlInclude(typeof(ConfConditionRound))]
	[XmlInclude(typeof(ConfConditionPlayerHp))]
	[XmlTypeAttribute("cond")]
	public class ConfCondition {
		/// <summary>
		/// Base fallback: a plain condition with no subtype never passes.
		/// </summary>
		public virtual bool Test(ConditionContext conditionContext) {
			return false;
		}
	}
	
	// 满足所有条件
	[Serializable]
	[XmlTypeAttribute("all")]
	public class ConfConditionAll {
		public ConfCondition[] all;

		public bool Test(ConditionContext conditionContext) {
			// An empty or all-null list passes; the first failing condition stops the loop.
			foreach (var condition in all) {
				if (condition == null)
					continue; // null 的条件永远达成
				if (!condition.Test(conditionContext))
					return false;
			}
			return true;
		}
	}

	[Serializable]
	[XmlTypeAttribute("cell_count")]
	public class ConfConditionCellCount : ConfCondition {
		public CellType type;
		public CellState state;
		public int countMax;
		public int countMin;

		public override bool Test(ConditionContext conditionContext) {
			// Both bounds are inclusive, so countMin 2 with countMax 2 passes only on exactly two
			// matching cells.
			if (conditionContext == null || conditionContext.board == null)
				return false;
			int count = Count(conditionContext.board);
			return count >= countMin && count <= countMax;
		}

		private int Count(DataBoard board) {
			int count = 0;
			// Every board position is visited; AcceptType and AcceptState decide the match, so an
			// ANY-style filter value can count all cells.
			foreach (DataCellPos pos in board) {
				var cell = board.GetCell(pos);
				if (cell.AcceptType(type) && cell.AcceptState(state))
					++count;
			}
			return count;
		}
	}

	[Serializable]
	[XmlTypeAttribute("hp")]
	public class ConfConditionHp : ConfCondition {
		public int min_life_percentage; 
		public int max_life_percentage; // 必须为整数，这个[min,max]是个集合。不是边界

		public override bool Test(ConditionContext context) {
			if (context == null)
				return false;
			int hpPercent = context.GetHpPercent();
			return hpPercent >= min_life_percentage && hpPercent <= max_life_percentage;
		}
	}

	[Serializable]
	[XmlTypeAttribute("player_hp")]
	public class ConfConditionPlayerHp : ConfCondition {
		[Range(0, 100)]
		public int min_life_percentage;
		[Range(0, 100)]
		public int max_life_percentage; // 必须为整数，这个[min,max]是个集合。不是边界

		public override bool Test(ConditionContext context) {
			if (context == null || context.player == null)
				return false;
			// hp is multiplied by 100 before dividing, and the cast truncates, so 199 of 200 HP
			// gives 99 and fails a minimum of 100.
			int hpPercent = (int)(context.player.hp * 100 / context.player.hpMax);
			return hpPercent >= min_life_percentage && hpPercent <= max_life_percentage;
		}
	}

	[Serializable]
	[XmlTypeAttribute("round")]
	public class ConfConditionRound : ConfCondition {
		public int min;
		public int max;

		public override bool Test(ConditionContext conditionContext) {
			// Both ends are inclusive, so min 3 with max 5 passes on rounds 3, 4 and 5.
			return conditionContext != null && conditionContext.GetRound() >= min && conditionContext.GetRound() <= max;
		}
	}
}
