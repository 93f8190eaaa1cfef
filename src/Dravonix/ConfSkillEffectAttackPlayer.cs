/*
 * Skill effect in which a card's attack hurts the player. Result.Prepare gets the damage, and
 * whether defense is ignored, from SkillUtil.CalcAttackToPlayer. When damage scales with cell
 * count, it also marks the matching board cells as sources. TakeEffect then hurts the player,
 * either with a colored hit that defense applies to or with a hit that ignores defense. Prepare
 * must run first, since it sets both values.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Dravonix
{
    [Serializable, XmlType("skill_effect_attack_player")]
    public class ConfSkillEffectAttackPlayer : ConfSkillEffect
    {
        public DataAttackParameter attack_parameter;

        public override IEffectCastResult Cast(DataFightCard card, DataCellPos pos)
        {
            return new Result(attack_parameter, card);
        }

        public override bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon)
        {
            // Always reports an effect.
            return true;
        }

        public class Result : BaseEffectCastResult
        {
            private DataAttackParameter attack_parameter;
            private DataFightCard card;
            /// <summary>
            /// Damage computed in Prepare and applied unchanged in TakeEffect.
            /// </summary>
            private long attack;
            /// <summary>
            /// Set by CalcAttackToPlayer, and it decides which coordinator call TakeEffect makes.
            /// </summary>
            private bool ignoreDefense;

            public Result(DataAttackParameter attackParameter, DataFightCard card)
                : base()
            {
                this.card = card;
                this.attack_parameter = attackParameter;
            }

            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
            {
                if(attack_parameter.IsDamageByCellCount())
                {
                    SourceCells = board.Filter(attack_parameter.board_cell_type);
                }
                    
                SkillUtil.CalcAttackToPlayer(out attack, out ignoreDefense, board, player, attack_parameter, card.Atk);
            }

            public override void TakeEffect(FightCoordinator coord)
            {
                // Only the hit that defense applies to carries an attack color. The other path
                // passes the damage alone.
                if (!ignoreDefense)
                {
                    coord.HurtPlayer(attack, attack_parameter.GetAtkColor(card.Type));
                }
                else
                {
                    coord.HurtPlayerIgnoreDefense(attack);
                }
            }
        }
    }
}
