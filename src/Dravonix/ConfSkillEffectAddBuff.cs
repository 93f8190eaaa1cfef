/*
 * Card skill effect that gives the player a buff. HasEffect is false while the player holds a buff
 * matching buff_id, and the cast result repeats that check in Prepare, so a buff already present
 * is not added again. When the buff is absent, the casting card is the source and every non-null
 * card in the player's card list is a target.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("skill_effect_add_buff")]
	public	class ConfSkillEffectAddBuff : ConfSkillEffect {

		[RefID(dict = typeof(ConfBuff))]
		public int buff_id;

		[Min(1)]
		public int life;

		public ConfSkillEffectAddBuff() {
		}

		public override IEffectCastResult Cast(DataFightCard card, DataCellPos pos) {
			return new CastResult(this, card);
		}

		public override bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon) {
			return !player.buffList.Any((buff) => {
				return buff.SameWith(buff_id);
			});
		}

		public override bool NeedSelectBoard {
			get {
				return false;
			}
		}

		private class CastResult : BaseEffectCastResult {
			private readonly ConfSkillEffectAddBuff conf;
			private readonly DataFightCard card;
			private bool hasSameBuff;

			public CastResult(ConfSkillEffectAddBuff conf, DataFightCard card)
				: base () {
				this.conf = conf;
				this.card = card;
			}

			public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger) {
				this.hasSameBuff = player.buffList.Any((buff) => {
					return buff.SameWith(this.conf.buff_id);
				});

				// If the buff is already present, no sources or targets are set and TakeEffect
				// later does nothing.
				if (!this.hasSameBuff) {
					this.SourceCards = new DataIndexSet(card.index);

					var cards = new DataIndexSet();

					foreach (var fightCard in player.cardList) {
						if (fightCard != null) {
							cards = cards.Add(fightCard.index);
						}
					}

					this.Cards = cards;
				}
			}

			public override void TakeEffect(FightCoordinator coord) {
				if (!this.hasSameBuff) {
					coord.AddBuff(this.conf.buff_id, this.conf.life);
				}
			}
		}
	}
}
