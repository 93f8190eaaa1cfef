/*
 * Skill effect that damages monsters using the casting card's attack. CastResult.Prepare picks the
 * targets, either all alive monsters or only the target monster, and records the card as the
 * source. When damage scales with cell count, it also marks the matching board cells as sources.
 * It then has SkillUtil fill in the damage values for those targets, and TakeEffect passes the
 * targets and values to the coordinator together with the attack color and the ignore_defense
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Dravonix
{
    [Serializable, XmlType("skill_effect_attack")]
    public class ConfSkillEffectAttack : ConfSkillEffect
    {
        public DataAttackMonsterParameter attack_parameter;

        public override IEffectCastResult Cast(DataFightCard card, DataCellPos pos)
        {
            return new CastResult(card, attack_parameter);
        }

        public override bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon)
        {
            // Always reports an effect, even when no monster is alive.
            return true;
        }

        public override bool NeedSelectBoard { get { return false; } }

        private class CastResult : BaseEffectCastResult
        {
            private DataFightCard card;
            private DataAttackMonsterParameter attackParameter;
            /// <summary>
            /// Filled by CalcAttackToMonsterList during Prepare and read by AttackMonsters. The
            /// capacity of 6 only sizes the buffer at the start.
            /// </summary>
            private List<long> attacks = new List<long>(6);

            public CastResult(DataFightCard card, DataAttackMonsterParameter attackParameter)
                : base()
            {
                this.card = card;
                this.attackParameter = attackParameter;
            }

            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
            {
                SourceCards = new DataIndexSet(card.index);
                if(attackParameter.to_all_monster)
                {
                    Monsters = dungeon.battle.GetAliveMonsters();
                }
                else
                {
                    var monster = dungeon.battle.GetTargetMonster();
                    // With no target monster, Monsters keeps the base class's value.
                    if(monster != null)
                    {
                        Monsters = new DataIndexSet(monster.index);
                    }
                }

                if(attackParameter.IsDamageByCellCount())
                {
                    // Cells of board_cell_type are marked as sources when damage depends on cell
                    // count.
                    SourceCells = board.Filter(attackParameter.board_cell_type);
                }

                // Damage is worked out here rather than in TakeEffect, so it reflects the board
                // and monsters as they were at preparation.
                SkillUtil.CalcAttackToMonsterList(attacks, board, dungeon.battle, attackParameter, card.Atk, Monsters);
            }

            public override void TakeEffect(FightCoordinator coord)
            {
                // The attack color comes from the parameter, given the casting card's type.
                coord.AttackMonsters(attackParameter.GetAtkColor(card.Type), Monsters, attacks, attackParameter.ignore_defense);
            }
        }
    }
}
