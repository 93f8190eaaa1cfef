/*
 * Base for dungeon star requirements: each subclass tests the fight statistics and builds a
 * localized tip. The id and tip fields come from configuration.
 */
using System.Xml.Serialization;

namespace Dravonix
{
    public abstract class ConfDungeonStarRequirement
    {
        [ID]
        public int id;
        [Locale]
        public string tip;

        public abstract bool Test(DataFightStatistics data);

        public abstract string FormatTip(DataFightStatistics data);

        protected string FormatTipText(bool pass , long value , long maxvalue)
        {
            // A target of zero or less hides the value part, so only the localized tip is
            // returned.
            if(maxvalue <= 0)
                return Locale.L(tip);

            // Appends the current value and the target, using the win or the lose condition string
            // as pass selects.
            return Locale.L(tip) +  "   " + Locale.L(pass ? "fight.win.conditionvalue" : "fight.lose.conditionvalue", value, maxvalue);
        }
    }
}
