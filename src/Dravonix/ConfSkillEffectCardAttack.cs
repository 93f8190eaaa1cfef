/*
 * Skill effect that has the cards attack and empties the player's store. It is offered only while
 * the player has a store. Prepare only records the casting card and the target monster, and
 * TakeEffect leaves the whole action to the coordinator's CardAttackAndClearStore.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("skill_effect_card_attack")]
    public class ConfSkillEffectCardAttack : ConfSkillEffect
    {
        public override bool NeedSelectBoard { get { return false; } }

        public override IEffectCastResult Cast(DataFightCard card, DataCellPos pos)
        {
            return new CastResult(card);
        }

        public override bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon)
        {
            // There is no effect unless the player has a store.
            return player.HasStore();
        }

        private class CastResult : BaseEffectCastResult
        {
            private DataFightCard card;

            public CastResult(DataFightCard card)
                : base()
            {
                this.card = card;
            }

            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
            {
                SourceCards = new DataIndexSet(card.index);
                var monster = dungeon.battle.GetTargetMonster();
                // Without a target monster, Monsters keeps the base class's value.
                if (monster != null)
                {
                    Monsters = new DataIndexSet(monster.index);
                }
            }

            public override void TakeEffect(FightCoordinator coord)
            {
                // Neither Monsters nor SourceCards is passed to this call.
                coord.CardAttackAndClearStore();
            }
        }
    }
}
