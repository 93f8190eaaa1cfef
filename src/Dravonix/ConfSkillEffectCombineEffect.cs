/*
 * Skill effect that bundles several other effects, each one gated by a condition on the player and
 * the board. HasEffect reports true when some entry's condition passes and its referenced effect
 * exists and has an effect itself. Result.Prepare casts and prepares every entry whose condition
 * passes, keeps those sub-results in entry order, and merges their cards, monsters and cells into
 * its own sets. TakeEffect then runs each kept sub-result that reports an effect, in the same
 * order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("skill_effect_combine_effect")]
    public class ConfSkillEffectCombineEffect : ConfSkillEffect
    {
        [Serializable, XmlType("effect")]
        public class EffectAndCondition
        {
            public ConfConditionAll condition;
            [RefID(dict=typeof(ConfSkillEffect))]
            public int effect_id;

            /// <summary>
            /// Wraps the player and board in a condition context, tests the condition, and disposes
            /// the context when done.
            /// </summary>
            public bool Test(DataFightPlayer player , DataBoard board)
            {
                using(var context = AllocContext(board , player))
                {
                    return condition.Test(context);
                }
            }

            private ConditionSkillContext AllocContext(DataBoard board, DataFightPlayer player)
            {
                // The context comes from Alloc and is disposed by the using block in Test, so any
                // caller of AllocContext must dispose it.
                var context = ConditionSkillContext.Alloc();
                context.player = player;
                context.board = board;
                return context;
            }
        }

        public EffectAndCondition[] effects;

        public override IEffectCastResult Cast(DataFightCard card, DataCellPos pos)
        {
            return new Result(this, pos, card);
        }

        public override bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon)
        {
            // Entries are checked in order, and the first one that qualifies ends the search.
            // Effect ids that cannot be found are skipped.
            for (int i = 0; i < effects.Length; i++)
            {
                var eff = effects[i];
                if (!eff.Test(player, board))
                    continue;

                var confSkillEff = Config.Get<ConfSkillEffect>(eff.effect_id);
                if (confSkillEff == null)
                    continue;

                if (confSkillEff.HasEffect(board, player, dungeon))
                {
                    return true;
                }
            }
            return false;
        }

        private class Result : BaseEffectCastResult
        {
            private ConfSkillEffectCombineEffect conf;
            private DataFightCard card;
            private DataCellPos pos;
            private List<IEffectCastResult> results;

            public Result(ConfSkillEffectCombineEffect conf, DataCellPos pos, DataFightCard card)
                : base()
            {
                this.conf = conf;
                this.pos = pos;
                this.card = card;
                // The capacity equals the number of configured entries, which is the most results
                // Prepare can add.
                this.results = new List<IEffectCastResult>(conf.effects.Length);
            }

            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
            {
                // HasEffect starts false and ends as the OR of the HasEffect values of the
                // sub-results.
                HasEffect = false;

                foreach (var eff in conf.effects)
                {
                    if (eff == null)
                        continue;
                    if (!eff.Test(player , board))
                        continue;
                    var confSkillEff = Config.Get<ConfSkillEffect>(eff.effect_id);

                    var result = confSkillEff.Cast(card, pos);

                    // Each sub-effect is prepared right away, so every condition and every
                    // sub-preparation sees the board before any TakeEffect runs.
                    result.Prepare(random, board, player, dungeon, trigger);

                    results.Add(result);

                    // Union merges each sub-result's sets into this one. For example, an attack on
                    // monster 1 and a debuff on monster 2 give Monsters {1, 2}.
                    Cards = Cards.Union(result.Cards);
                    SourceCards = SourceCards.Union(result.SourceCards);

                    Monsters = Monsters.Union(result.Monsters);
                    SourceMonsters = SourceMonsters.Union(result.SourceMonsters);

                    Cells = Cells.Union(result.Cells);
                    SourceCells = SourceCells.Union(result.SourceCells);

                    HasEffect = HasEffect || result.HasEffect;
                }
            }

            public override void TakeEffect(FightCoordinator coord)
            {
                // Sub-results run in entry order, and those that prepared no effect are skipped.
                foreach (var res in results)
                {
                    if (res == null)
                        continue;
                    if (!res.HasEffect)
                        continue;
                    res.TakeEffect(coord);
                }
            }
        }
    }
}
