/*
 * Integer damage and heal formulas scaled in hundredths, with multipliers read from Config tables;
 * the divisions truncate toward zero.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Dravonix
{
    public static class FightCalculator
    {
        /// <summary>
        /// cellCountX100 is the cell count times 100: atk 250 with 350 gives 875.
        /// </summary>
        public static long CalcOutput(long atk, int cellCountX100)
        {
            var output = atk * cellCountX100 / 100;
            return output;
        }

        public static long CalcHeal(long heal, int cellCountX100, int combo)
        {
            // Dividing by 10000 undoes both the x100 cell count and the percent combo ratio: heal
            // 100, count 300, ratio 120 gives 360.
            var output = heal * cellCountX100;
            output = output * GetComboRatio(combo) / 10000;
            return output;
        }

        public static long CalcRawDmg(long skOutput, int def)
        {
            return skOutput - def;
        }

        public static long CalcAttrDmg(long rawDmg, CellType playerType, CellType monsterType, long def)
        {
            // typeRatio is a percent: raw 200 at 150, minus def 50, gives 250, and any result of 0
            // or less becomes 1.
            var typeRatio = GetCellTypeRatio(playerType, monsterType);
            var typeRankDmg = rawDmg * typeRatio / 100 - def;
            if (typeRankDmg <= 0)
            {
                typeRankDmg = 1;
            }
            return typeRankDmg;
        }

        public static long CalcPlayerDmg(long rawDmg, CellType monsterCellType, PlayerPropertyChangeMap ratioMap)
        {
            return rawDmg * ratioMap.def.GetDef(monsterCellType) / 100;
        }

        public static long CalcEvilDamage(int cellCount, long hpMax)
        {
            var percentage = Config.fightconst.default_evil_damage_hp_max_percantage;
            return cellCount * percentage * hpMax / 100;
        }

        public static int GetComboRatio(int combo)
        {
            var confCombo = Config.combo;
            // Combo 1 maps to the first entry. Combos below 1 also use the first entry, and combos
            // past the end of the list use the last.
            var index = combo - 1;
            if (index < 0)
                index = 0;
            else if (index >= confCombo.damage_heal_ratio.Count)
                index = confCombo.damage_heal_ratio.Count - 1;
            return confCombo.damage_heal_ratio[index];
        }

        public static int GetCellTypeRatio(CellType playerType, CellType monsterType)
        {
            // Type pairs missing from the table count as 100, which leaves damage unchanged.
            if (Config.celltyperatio.ContainsKey(playerType))
            {
                var map = Config.celltyperatio[playerType];
                if (map.ContainsKey(monsterType))
                {
                    return map[monsterType];
                }
                else
                {
                    return 100;
                }
            }
            else
            {
                return 100;
            }
        }
    }
}
