/*
 * Combines other star requirements, referenced by id, into one check that passes when all of them
 * pass or when at least one passes, as op selects. Each referenced requirement is looked up
 * through Config and tested against the same fight statistics.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("dungeon_star_combine_requirement")]
    public class ConfDungeonStarCombineRequirement : ConfDungeonStarRequirement
    {
        public enum CombineOp
        {
            DUNGEON_STAR_COMBINE_ALL,
            DUNGEON_STAR_COMBINE_ANY,
        }

        public CombineOp op;

        [RefID(dict=typeof(ConfDungeonStarRequirement))]
        public int[] requirements;

        public override bool Test(DataFightStatistics data)
        {
            switch(op)
            {
                case CombineOp.DUNGEON_STAR_COMBINE_ALL:
                    // ALL: a missing id fails the whole check at once, while an empty array passes
                    // because the loop never runs.
                    foreach(var req in requirements)
                    {
                        var confRequire = Config.Get<ConfDungeonStarRequirement>(req);
                        if (confRequire == null)
                            return false;
                        if (!confRequire.Test(data))
                            return false;
                    }
                    return true;

                case CombineOp.DUNGEON_STAR_COMBINE_ANY:
                    // ANY: missing ids are skipped rather than failing, so an empty array, or one
                    // holding only missing ids, ends in false.
                    foreach (var req in requirements)
                    {
                        var confRequire = Config.Get<ConfDungeonStarRequirement>(req);
                        if (confRequire == null)
                            continue;
                        if (confRequire.Test(data))
                            return true;
                    }
                    return false;

                // Any op value outside the two named cases fails the check.
                default:
                    return false;
            }
        }

        public override string FormatTip(DataFightStatistics data)
        {
            // Returns only the localized tip, without the value and target text that FormatTipText
            // would append.
            return Locale.L(tip);
        }
    }
}
