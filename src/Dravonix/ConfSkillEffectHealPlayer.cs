/*
 * Skill effect that heals the player. CastResult.Prepare gets the heal amount from
 * SkillUtil.CalcPlayerHeal, using the configured hp, heal type and cell type. For cell-count
 * healing it also marks every cell that accepts the relevant type as a source. TakeEffect applies
 * the stored amount through the coordinator, and the effect is offered only while the player's hp
 * is below its maximum.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("skilleffecthealplayer")]
    public class ConfSkillEffectHealPlayer : ConfSkillEffect
    {
        public override bool NeedSelectBoard { get { return false; } }
        /// <summary>
        /// The Min attribute requires at least 1. This is the base value handed to CalcPlayerHeal.
        /// </summary>
        [Min(1)]
        public long hp;
        public SkillHealType heal_type;
        /// <summary>
        /// Optional. It is read by CalcPlayerHeal and, for cell-count healing, by Prepare when
        /// marking source cells.
        /// </summary>
        [Optional]
        public CellType heal_cell_type;

        public override IEffectCastResult Cast(DataFightCard card, DataCellPos pos)
        {
            return new CastResult(this, card);
        }

        public override bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon)
        {
            // At full hp there is nothing to heal, so the effect reports none.
            return player.hp < player.hpMax;
        }

        private class CastResult : BaseEffectCastResult
        {
            private ConfSkillEffectHealPlayer effect;
            private DataFightCard card;
            /// <summary>
            /// The heal amount is fixed in Prepare and applied unchanged in TakeEffect.
            /// </summary>
            private long hpChange;

            public CastResult(ConfSkillEffectHealPlayer effect, DataFightCard card)
                : base()
            {
                this.effect = effect;
                this.card = card;
            }

            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
            {
                hpChange = SkillUtil.CalcPlayerHeal(player, card, board, effect.hp, effect.heal_type, effect.heal_cell_type);
                SourceCards = new DataIndexSet(card.index);
                if(effect.heal_type == SkillHealType.SKILL_HEAL_TYPE_CELL_COUNT)
                {
                    // CELL_TYPE_NULL means the card's own type is used. Every cell that accepts
                    // that type is marked as a heal source.
                    var type = effect.heal_cell_type == CellType.CELL_TYPE_NULL ? card.Type : effect.heal_cell_type;

                    var posSet = new DataCellPosSet();
                    // Enumerating the board visits every cell position.
                    foreach(var cellPos in board)
                    {
                        if(board.GetCell(cellPos).AcceptType(type))
                        {
                            // Add returns the set to use next, so the result is assigned back each
                            // time.
                            posSet = posSet.Add(cellPos);
                        }
                    }

                    this.SourceCells = posSet;
                }
            }

            public override void TakeEffect(FightCoordinator coord)
            {
                coord.HealPlayer(hpChange);
            }
        }
    }
}
