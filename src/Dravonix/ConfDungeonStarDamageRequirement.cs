/*
 * Star requirement that passes when the fight's total damage lies between min_damage and
 * max_damage, both bounds included.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{

    [Serializable, XmlType("dungeon_star_damage_requirement")]
    public class ConfDungeonStarDamageRequirement : ConfDungeonStarRequirement
    {
        public long min_damage;
        public long max_damage;

        public override bool Test(DataFightStatistics data)
        {
            return data.totalDamage >= min_damage && data.totalDamage <= max_damage;
        }

        public override string FormatTip(DataFightStatistics data)
        {
            // Shows total damage against min_damage, so a min_damage of zero or less makes
            // FormatTipText show the tip alone.
            return FormatTipText(Test(data), data.totalDamage, min_damage);
        }
    }
}
