/*
 * Skill effect that puts a debuff on the target monster or on every alive monster. HasEffect and
 * CastResult.Prepare both check whether some target does not already carry a debuff matching
 * debuff_id. Prepare stores the targets together with a flag, and TakeEffect applies the debuff
 * with the configured life to each stored monster only when that flag is set. Prepare must run
 * before TakeEffect, because the targets come from it.
 */
using System;
using System.Xml.Serialization;
using System.Linq;

namespace Dravonix
{
    [Serializable, XmlType("skill_effect_add_debuff")]
    public class ConfSkillEffectAddDebuff : ConfSkillEffect
    {
        public override bool NeedSelectBoard { get { return false; } }
        [RefID(dict=typeof(ConfDebuff))]
        public int debuff_id;
        public bool to_all_monster;
        /// <summary>
        /// life is the value handed to coord.AddDebuff, and the Min attribute requires it to be at
        /// least 1.
        /// </summary>
        [Min(1)]
        public int life;

        public override IEffectCastResult Cast(DataFightCard card, DataCellPos pos)
        {
            return new CastResult(card, this);
        }

        public override bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon)
        {
            if(to_all_monster)
            {
                // The temporary list is disposed when the using block ends, so it must not be kept
                // beyond it.
                using(var liveMonsters = TempList<DataMonster>.Alloc())
                {
                    dungeon.battle.GetAliveMonsters(liveMonsters);
                    // True when at least one alive monster lacks a matching debuff. With no alive
                    // monsters, Any returns false.
                    return liveMonsters.Any(monster => !monster.debuffList.Any(db => db.SameWith(debuff_id)));
                }
            }
            else
            {
                var monster = dungeon.battle.GetTargetMonster();
                // In the single-target form, having no target monster means there is no effect.
                if(monster == null)
                    return false;

                return !monster.debuffList.Any(db => db.SameWith(debuff_id));
            }
        }

        private class CastResult : BaseEffectCastResult
        {
            /// <summary>
            /// Kept so that Prepare and TakeEffect can read debuff_id, life and to_all_monster.
            /// </summary>
            private ConfSkillEffectAddDebuff effect;
            private DataFightCard card;
            private bool hasEffect;

            public CastResult(DataFightCard card, ConfSkillEffectAddDebuff effect) 
                : base()
            {
                this.card = card;
                this.effect = effect;
            }

            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
            {
                if(effect.to_all_monster)
                {
                    // Every alive monster becomes a target, including those that already carry the
                    // debuff.
                    Monsters = dungeon.battle.GetAliveMonsters();
                    hasEffect = false;
                    // hasEffect becomes true at the first monster that lacks the debuff, and the
                    // loop stops there.
                    foreach(var monsterIndex in Monsters)
                    {
                        if (dungeon.battle.GetMonster(monsterIndex).debuffList.Any(db => db.SameWith(effect.debuff_id)))
                            continue;

                        hasEffect = true;
                        break;
                    }

                    SourceCards = new DataIndexSet(card.index);
                }
                else
                {
                    var monster = dungeon.battle.GetTargetMonster();
                    // With a single target, SourceCards and Monsters are set only when the debuff
                    // can be added. Otherwise they keep the base class's values.
                    hasEffect = monster != null && !monster.debuffList.Any(db => db.SameWith(effect.debuff_id));
                    if (hasEffect)
                    {
                        SourceCards = new DataIndexSet(card.index);
                        Monsters = new DataIndexSet(monster.index);
                    }
                }
            }

            public override void TakeEffect(FightCoordinator coord)
            {
                // Nothing is applied when Prepare found no monster without the debuff.
                if (!hasEffect)
                    return;
                
                // In the all-monster case this loop also reaches monsters that already carry the
                // debuff.
                foreach(var monsterIndex in Monsters)
                {
                    coord.AddDebuff(monsterIndex, effect.debuff_id, effect.life);
                }
            }
        }
    }

}
