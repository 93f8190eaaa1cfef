using System;

namespace Dravonix
{
    /// <summary>
    /// How an effect computes its damage to the player (see SkillUtil.CalcAttackToPlayer).
    /// atk_cell_type is the attack's colour, NULL meaning the source's own; board_cell_type is the
    /// cell type counted by the CELL_COUNT damage types; max_damage_hp caps the damage when above 0.
    /// </summary>
    [Serializable]
    public class DataAttackParameter
    {
        public long atk;
        public CellType atk_cell_type;
        public CellType board_cell_type;
        public SkillDamageType damage_type;
        public long max_damage_hp;

        public bool IsDamageByCellCount()
        {
            return DataAttackMonsterParameter.IsDamageByCellCount(this.damage_type);
        }

        public CellType GetAtkColor(CellType sourceType)
        {
            return (this.atk_cell_type == CellType.CELL_TYPE_NULL) ? sourceType : this.atk_cell_type;
        }

        public long LimitDamageInParameterRange(long damage)
        {
            return DataAttackMonsterParameter.LimitDamage(damage, this.max_damage_hp);
        }
    }

    /// <summary>
    /// How an effect computes its damage to monsters (see SkillUtil.CalcAttackToMonster): the
    /// fields of DataAttackParameter, plus whether the damage ignores the monster's defence and
    /// whether it hits every monster.
    /// </summary>
    [Serializable]
    public class DataAttackMonsterParameter
    {
        public long atk;
        public CellType atk_cell_type;
        public CellType board_cell_type;
        public SkillDamageType damage_type;
        public bool ignore_defense;
        public long max_damage_hp;
        public bool to_all_monster;

        public bool IsDamageByCellCount()
        {
            return IsDamageByCellCount(this.damage_type);
        }

        public CellType GetAtkColor(CellType sourceType)
        {
            return (this.atk_cell_type == CellType.CELL_TYPE_NULL) ? sourceType : this.atk_cell_type;
        }

        public long LimitDamageInParameterRange(long damage)
        {
            return LimitDamage(damage, this.max_damage_hp);
        }

        internal static bool IsDamageByCellCount(SkillDamageType type)
        {
            return type == SkillDamageType.SKILL_DAMAGE_TYPE_CELL_COUNT
                || type == SkillDamageType.SKILL_DAMAGE_TYPE_CELL_COUNT_MUL_ATK_PERCENTAGE;
        }

        internal static long LimitDamage(long damage, long max)
        {
            return (max > 0 && damage > max) ? max : damage;
        }
    }
}
