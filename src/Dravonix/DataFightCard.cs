/*
 * Wraps a team card for the length of a fight. It copies the card's data, starts the skill
 * cooldown at the skill's initial value, and then counts that cooldown down and the casts up as
 * the fight goes on. IsCardSkillReady needs a skill, its effect, and a cooldown at 0 or below.
 * SkillHasCountLeft tracks casts against SkillCount separately.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    /// <summary>
    /// A team card in a fight: its slot, skill cooldown and casts, and (not saved) its pending
    /// attack output.
    /// </summary>
    [Serializable]
    public class DataFightCard : DataCard
    {
        public int castCount;
        public int index;
        public int skillcd;

        /// <summary>
        /// output is not saved, but MemberwiseClone copies it, so a clone carries the pending
        /// output until ClearDamage.
        /// </summary>
        [NonSerialized, XmlIgnore]
        public long output;

        public DataFightCard()
        {
        }

        public DataFightCard(DataCard card, int index)
            : base(card.serial, card.id, card.lv, card.exp_in_current_lv, card.card_evolve,
                   card.card_equipe_slot1, card.card_equipe_slot2, card.card_equipe_slot3, card.card_equipe_slot4)
        {
            this.index = index;
            // The cooldown starts at the skill's initial value, not its normal one; BeginNormalCd
            // later switches to the normal value.
            this.skillcd = this.SkillInitCd;
        }

        /// <summary>
        /// Leader skills work only from the leader's and the partner's slots.
        /// </summary>
        public static bool IsCardLeaderSkillEnabled(int index)
        {
            return index == DataFightTeam.LeaderIndex || index == DataFightTeam.PartnerLeaderIndex;
        }

        public bool HasCardSkill()
        {
            return this.CardSkill != null && this.SkillEffect != null;
        }

        public bool IsCardSkillReady()
        {
            return this.HasCardSkill() && this.skillcd <= 0;
        }

        public int CardSkillCdRemain()
        {
            // Clamps at 0, because a negative initial cooldown stays negative; DecSkillCd itself
            // never lowers it below 0.
            return Math.Max(this.skillcd, 0);
        }

        public void BeginNormalCd()
        {
            this.skillcd = this.SkillNormalCd;
        }

        public void DecSkillCd()
        {
            if (this.skillcd > 0)
            {
                this.skillcd--;
            }
        }

        /// <summary>
        /// Casts left; -1 when the skill may be used without limit.
        /// </summary>
        public int SkillCountLeft()
        {
            // Casts beyond the limit give 0, not -1: SkillCount 3 with 4 casts returns 0. So -1
            // only ever means unlimited.
            return this.IsSkillInfiniteUseCount ? -1 : Math.Max(this.SkillCount - this.castCount, 0);
        }

        public bool SkillHasCountLeft()
        {
            return this.IsSkillInfiniteUseCount || this.SkillCountLeft() > 0;
        }

        public bool SkillHasAnyEffect(DataFightPlayer player, DataBoard board, DataDungeonState state)
        {
            return this.HasCardSkill() && this.SkillEffect.HasEffect(board, player, state);
        }

        public long CalculateOutput(int attackX100)
        {
            return FightCalculator.CalcOutput(this.Atk, attackX100);
        }

        public void SetOutput(long output)
        {
            this.output = output;
        }

        public void ClearDamage()
        {
            this.output = 0;
        }

        public DataFightCard Clone()
        {
            // The fields declared here are all value types, so this shallow copy separates them
            // from the original.
            return (DataFightCard)base.MemberwiseClone();
        }
    }
}
