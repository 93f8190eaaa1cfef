/*
 * Star requirement that passes when the number of fight rounds lies between min_round and
 * max_round, both included.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{

    [Serializable, XmlType("dungeon_star_round_requirement")]
    public class ConfDungeonStarRoundRequirement : ConfDungeonStarRequirement
    {
        public int min_round;
        public int max_round;

        public override bool Test(DataFightStatistics data)
        {
            return Test(data.rounds);
        }

        /// <summary>
        /// This overload lets callers test a plain round count without any fight statistics.
        /// </summary>
        public bool Test(int rounds)
        {
            return rounds >= min_round && rounds <= max_round;
        }

        public override string FormatTip(DataFightStatistics data)
        {
            // The tip shows max_round as the target, so a max_round of zero or less shows the tip
            // alone.
            return FormatTipText(Test(data), data.rounds, max_round);
        }
    }
}
