/*
 * Card skill configuration read from the "cardskill" XML element; its gameplay sits in the
 * referenced skill effect. SkillEffect and VisualEffect resolve the stored ids through Config, and
 * both CannotCastTip and CanApplyEffect go through the resolved skill effect.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("cardskill")]
	public	class ConfCardSkill {
		[ID]
		public int id;
		[Locale]
		public string name;
		[Locale]
		public string desc;
		[Icon]
		public string icon;
		[Min(0)]
		public int cooldown;
		[RefID(dict = typeof(ConfSkillEffect))]
		public int skill_effect_id;

		[Optional]
		[RefID(dict = typeof(ConfVisualEffect), ignoreZero = true)]
		public int visual_effect_id;

		public int max_use_count;

		public ConfCardSkill() { }

		[XmlIgnore]
		public string Name {
			get { return Locale.L(this.name); }
		}

		public string Desc {
			get { return Locale.L(this.desc); }
		}

		/// <summary>
		/// A max_use_count of zero or below reports an unlimited skill, so 0 and -1 both return
		/// true while 3 returns false.
		/// </summary>
		public bool IsInfiniteUseCount {
			get {
				return this.max_use_count <= 0;
			}
		}

		public ConfSkillEffect SkillEffect {
			get {
				return Config.Get<ConfSkillEffect>(this.skill_effect_id);
			}
		}

		public ConfVisualEffect VisualEffect {
			get {
				// Zero means "no visual effect" and returns null without a Config lookup.
				if (this.visual_effect_id == 0) {
					return null;
				}
				return Config.Get<ConfVisualEffect>(this.visual_effect_id);
			}
		}

		public string CannotCastTip {
			get {
				var effect = this.SkillEffect;
				if (effect == null) return null;

				// With no tip configured, the key is built from the runtime effect type; an
				// add-buff effect gives "cannotcastskill.ConfSkillEffectAddBuff".
				if (string.IsNullOrEmpty(effect.cannot_cast_tip)) {
					return Locale.L("cannotcastskill." + effect.GetType().Name);
				} else {
					return Locale.L(effect.cannot_cast_tip);
				}
			}
		}

		public bool CanApplyEffect(DataFightPlayer player, DataBoard board, DataDungeonState dungeon) {
			var effect = this.SkillEffect;
			if (effect != null) {
				return effect.HasEffect(board, player, dungeon);
			}

			// When no skill effect resolves, nothing blocks the skill and it counts as applicable.
			return true;
		}
	}
}
