/*
 * Monster action that bundles other actions behind conditions. Prepare tests each
 * ActionAndCondition in order, then casts and prepares every action whose condition passes, and
 * merges their targets and HasEffect into this result. TakeEffect later replays the prepared
 * sub-results. The first non-zero visual effect id found becomes the override: this action's own
 * id first, then the matched sub-actions in order.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_combine_action")]
	public class ConfMonsterActionCombineAction : ConfMonsterAction {
		public ActionAndCondition[] actions;

		public ConfMonsterActionCombineAction() { }

		public override IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap) {
			return new Result(this, monster, changeMap);
		}

		[Serializable]
		[XmlType("action")]
		public class ActionAndCondition {
			public ConfConditionAll condition;

			[RefID(dict = typeof(ConfMonsterAction))]
			public int action_id;

			public ActionAndCondition() { }

			public bool Test(DataFightPlayer player, DataMonster monster, DataBoard board) {
				// The condition context is allocated for each test and released by the using block
				// when the test returns.
				using (var context = ConditionMonsterActionContext.AllocContext(board, player, monster)) {
					return this.condition.Test(context);
				}
			}
		}

		private class Result : BaseEffectCastResult {
			private readonly ConfMonsterActionCombineAction conf;
			private readonly DataMonster monster;
			private readonly MonsterPropertyChangeMap changeMap;
			private List<IEffectCastResult> results;

			public Result(ConfMonsterActionCombineAction conf, DataMonster monster, MonsterPropertyChangeMap changeMap)
				: base () {
				this.conf = conf;
				this.monster = monster;
				this.changeMap = changeMap;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.results = new List<IEffectCastResult>(this.conf.actions.Length);
				this.HasEffect = false;

				this.UpdateVisualEffectIfNotSet(this.conf);

				foreach (var pair in this.conf.actions) {
					if (pair.Test(player, monster, board)) {
						var action = Config.Get<ConfMonsterAction>(pair.action_id);
						// Every sub-action gets the same monster and change map and is prepared at
						// once with this call's generator and board, so random picks happen in
						// list order.
						var result = action.Cast(this.monster, this.changeMap);
						result.Prepare(random, board, player, dungeon, trigger);

						this.results.Add(result);

						this.Cells = this.Cells.Union(result.Cells);
						this.SourceCells = this.SourceCells.Union(result.SourceCells);
						this.Monsters = this.Monsters.Union(result.Monsters);
						this.SourceMonsters = this.SourceMonsters.Union(result.SourceMonsters);
						this.Cards = this.Cards.Union(result.Cards);
						this.SourceCards = this.SourceCards.Union(result.SourceCards);

						// HasEffect turns true if any matched sub-result has an effect; with no
						// match it stays false.
						this.HasEffect = this.HasEffect | result.HasEffect;

						this.UpdateVisualEffectIfNotSet(action);
					}
				}
			}

			private void UpdateVisualEffectIfNotSet(ConfMonsterAction conf) {
				// Example: an own id of 0 and matched sub-actions with ids 0, 7 and 9 give an
				// override of 7.
				if (this.OverrideVisualEffect.isSet) return;

				if (conf.visual_effect_id != 0) {
					this.OverrideVisualEffect = new VisualEffectContext { isSet = true, monsterAttack = conf.play_attack, visualEffectId = conf.visual_effect_id };
				}
			}

			public override void TakeEffect(FightCoordinator coord) {
				foreach (var r in this.results) {
					// Sub-results without effect are skipped, so an empty cell change inside the
					// bundle does nothing.
					if (r != null && r.HasEffect) {
						r.TakeEffect(coord);
					}
				}
			}
		}
	}
}
