/*
 * Base class of every configured monster action. Subclasses build an IEffectCastResult in Cast,
 * and GetVisualEffect picks the visual effect for that result. The shared fields hold the tip, the
 * visual effect id and the play_attack timing.
 */
using System;

namespace Dravonix {
	[Serializable]
	public abstract class ConfMonsterAction {
		[ID]
		public int id;
		[Locale]
		[Optional]
		public string tip;
		[RefID(dict = typeof(ConfVisualEffect), ignoreZero = true)]
		[Optional]
		public int visual_effect_id;
		[Optional]
		public PlayAttack play_attack;

		protected ConfMonsterAction() { }

		public string Tip {
			get {
				return string.IsNullOrEmpty(tip) ? null : Locale.L(tip);
			}
		}

		public abstract IEffectCastResult Cast(DataMonster monster, MonsterPropertyChangeMap changeMap);
		public VisualEffectContext GetVisualEffect(IEffectCastResult result) {
			// An override already set on the result wins; otherwise this action's own play_attack
			// and visual_effect_id are used.
			if (result.OverrideVisualEffect.isSet)
				return result.OverrideVisualEffect;
			return new VisualEffectContext { isSet = true, monsterAttack = this.play_attack, visualEffectId = this.visual_effect_id };
		}

		public enum PlayAttack {
			PLAY_ATTACK_NONE = 0,
			PLAY_ATTACK_BEFORE_EFFECT = 1,
			PLAY_ATTACK_AFTER_EFFECT = 2,
		}
	}
}
