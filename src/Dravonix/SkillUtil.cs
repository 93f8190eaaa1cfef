/*
 * Static helpers for skill math: picking random board cells, computing heal amounts, and computing
 * damage to monsters or the player. A type code chooses how a configured value is used: as a flat
 * amount, as a percentage of hit points, heal or attack, or multiplied by the count of board cells
 * of a given type, which GetCellCountByType supplies. Percentages multiply before dividing by 100,
 * and long division truncates toward zero. Damage passes through the parameter's
 * LimitDamageInParameterRange except in the monster's unknown-type case; heals are never clamped.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
        public class SkillUtil
        {
                public SkillUtil()
                {
                }

                /// <summary>
                /// Collects every position that passes filter (all positions when filter is null)
                /// and whose cell accepts cellType and cellState. It then removes random positions
                /// until at most cellCount remain; when there are fewer matches than cellCount, all
                /// of them are returned.
                /// </summary>
                public static DataCellPosSet FindRandomCellList(
                    IRandomGenerator random, DataBoard board, int cellCount,
                    CellType cellType, CellState cellState,
                    Func<DataCellPos, bool> filter = null)
                {
                        var resultSet = DataCellPosSet.Empty;

                        // filter by type first
                        foreach (var p in board)
                        {
                                if (filter == null || filter(p))
                                {
                                        var cell = board.GetCell(p);
                                        if (cell.Accept(cellType, cellState))
                                        {
                                                resultSet = resultSet.Add(p.Row, p.Col);
                                        }
                                }
                        }

                        // limit the count
                        for (; resultSet.Count > cellCount;)
                        {
                                // Each pass rescans the set to drop one position: the n-th
                                // position replaces the candidate whenever RandomIntRange(0, n)
                                // returns 0, a single-pass reservoir pick. Add and Except return
                                // the updated set, which is assigned back.
                                int n = 1;
                                var removePos = DataCellPos.Invalid;

                                foreach (var pos in resultSet)
                                {
                                        if (random.RandomIntRange(0, n) == 0)
                                                removePos = pos;
                                        ++n;
                                }

                                resultSet = resultSet.Except(removePos);
                        }

                        return resultSet;
                }

                /// <summary>
                /// An unknown heal type keeps value as a flat amount. Examples: card heal
                /// percentage with card.Heal 200 and value 150 gives 300; target hp percentage with
                /// hpMax 999 and value 10 gives 99; cell count with 5 matching cells and value 20
                /// gives 100.
                /// </summary>
                public static long CalcPlayerHeal(DataFightPlayer player, DataFightCard card, DataBoard board,
                    long value, SkillHealType healType, CellType healCellType)
                {
                        long heal = value;
                        switch (healType)
                        {
                        case SkillHealType.SKILL_HEAL_TYPE_CONST:
                                heal = value;
                                break;
                        case SkillHealType.SKILL_HEAL_TYPE_CARD_HEAL_PERCENTAGE:
                                heal = card.Heal * value / 100;
                                break;
                        case SkillHealType.SKILL_HEAL_TYPE_TARGET_HP_PERCENTAGE:
                                heal = player.hpMax * value / 100;
                                break;
                        case SkillHealType.SKILL_HEAL_TYPE_CELL_COUNT:
                                heal = GetCellCountByType(board, healCellType) * value;
                                break;
                        }
                        return heal;
                }

                /// <summary>
                /// Like CalcPlayerHeal, except the percentage uses the monster's HpMax and there is
                /// no card heal percentage case, which here falls through as a flat value.
                /// </summary>
                public static long CalcMonsterHeal(DataBoard board, DataMonster monster,
                    long value, SkillHealType healType, CellType healCellType)
                {
                        long heal = value;
                        switch (healType)
                        {
                        case SkillHealType.SKILL_HEAL_TYPE_CONST:
                                heal = value;
                                break;
                        case SkillHealType.SKILL_HEAL_TYPE_TARGET_HP_PERCENTAGE:
                                heal = monster.HpMax * value / 100;
                                break;
                        case SkillHealType.SKILL_HEAL_TYPE_CELL_COUNT:
                                heal = GetCellCountByType(board, healCellType) * value;
                                break;
                        }
                        return heal;
                }

                /// <summary>
                /// Appends one damage value per index in monsterList, in the set's order, without
                /// clearing outAttack.
                /// </summary>
                public static void CalcAttackToMonsterList(
                        List<long> outAttack,
                        DataBoard board, DataBattle battle,
                        DataAttackMonsterParameter parameter,
                        long sourceAtk, DataIndexSet monsterList)
                {
                        foreach (int monsterIndex in monsterList)
                        {
                                DataMonster target = battle.GetMonster(monsterIndex);
                                long val = CalcAttackToMonster(board, target, parameter, sourceAtk);
                                outAttack.Add(val);
                        }
                }

                /// <summary>
                /// Both attack percentage types scale sourceAtk the same way here. The combined
                /// type truncates the percentage before multiplying by the cell count: sourceAtk
                /// 150 and atk 33 give 49, and 4 cells give 196.
                /// </summary>
                public static long CalcAttackToMonster(DataBoard board, DataMonster monster,
                        DataAttackMonsterParameter parameter, long sourceAtk)
                {
                        switch (parameter.damage_type)
                        {
                        case SkillDamageType.SKILL_DAMAGE_TYPE_CONST:
                                return parameter.LimitDamageInParameterRange(
                                                parameter.atk);
                        case SkillDamageType.SKILL_DAMAGE_TYPE_TARGET_HP_PERCENTAGE:
                                return parameter.LimitDamageInParameterRange(monster.Hp * parameter.atk / 100);
                        case SkillDamageType.SKILL_DAMAGE_TYPE_TARGET_MAX_HP_PERCENTAGE:
                                return parameter.LimitDamageInParameterRange(monster.HpMax * parameter.atk / 100);
                        case SkillDamageType.SKILL_DAMAGE_TYPE_ATK_PERCENTAGE:
                        case SkillDamageType.SKILL_DAMAGE_TYPE_ATK_PERCENTAGE_WITHCHANGE_MAP:
                                return parameter.LimitDamageInParameterRange(sourceAtk * parameter.atk / 100);
                        case SkillDamageType.SKILL_DAMAGE_TYPE_CELL_COUNT:
                                return parameter.LimitDamageInParameterRange(
                                            GetCellCountByType(board, parameter.board_cell_type) * parameter.atk);
                        case SkillDamageType.SKILL_DAMAGE_TYPE_CELL_COUNT_MUL_ATK_PERCENTAGE:
                                return parameter.LimitDamageInParameterRange(
                                                GetCellCountByType(board, parameter.board_cell_type) * (sourceAtk * parameter.atk / 100));
                        // An unknown type is logged and returns 0 without clamping.
                        default:
                                LogMan.Error("Unknown SkillDamageType: " + parameter.damage_type);
                                return 0;
                        }
                }

                /// <summary>
                /// Mirrors CalcAttackToMonster for the player, using player.hp and hpMax. It also
                /// sets ignoreDefense, which is true only for the two hit point percentage types.
                /// </summary>
                public static void CalcAttackToPlayer(out long attack, out bool ignoreDefense,
                        DataBoard board, DataFightPlayer player,
                        DataAttackParameter parameter, long sourceAttack)
                {
                        switch (parameter.damage_type)
                        {
                        case SkillDamageType.SKILL_DAMAGE_TYPE_CONST:
                                attack = parameter.atk;
                                ignoreDefense = false;
                                break;
                        case SkillDamageType.SKILL_DAMAGE_TYPE_TARGET_HP_PERCENTAGE:
                                attack = player.hp * parameter.atk / 100;
                                ignoreDefense = true;
                                break;
                        case SkillDamageType.SKILL_DAMAGE_TYPE_TARGET_MAX_HP_PERCENTAGE:
                                attack = player.hpMax * parameter.atk / 100;
                                ignoreDefense = true;
                                break;
                        case SkillDamageType.SKILL_DAMAGE_TYPE_ATK_PERCENTAGE:
                        case SkillDamageType.SKILL_DAMAGE_TYPE_ATK_PERCENTAGE_WITHCHANGE_MAP:
                                attack = sourceAttack * parameter.atk / 100;
                                ignoreDefense = false;
                                break;
                        case SkillDamageType.SKILL_DAMAGE_TYPE_CELL_COUNT:
                                attack = GetCellCountByType(board, parameter.board_cell_type) * parameter.atk;
                                ignoreDefense = false;
                                break;
                        case SkillDamageType.SKILL_DAMAGE_TYPE_CELL_COUNT_MUL_ATK_PERCENTAGE:
                                attack = GetCellCountByType(board, parameter.board_cell_type)
                                            * (sourceAttack * parameter.atk / 100);
                                ignoreDefense = false;
                                break;
                        default:
                                attack = 0;
                                ignoreDefense = false;
                                LogMan.Error("Unknown Attack Type: " + parameter.damage_type);
                                break;
                        }

                        // Clamps every case, including the unknown-type 0.
                        attack = parameter.LimitDamageInParameterRange(attack);
                }

                /// <summary>
                /// Counts board cells of cellType in any state, using a temporary list released by
                /// the using block.
                /// </summary>
                static int GetCellCountByType(DataBoard board, CellType cellType)
                {
                        using (var list = TempList<DataCellPos>.Alloc())
                        {
                                board.FindCellPosListByTypeAndState(
                                        list, cellType, CellState.CELL_STATE_ANY, null);
                                return list.Count;
                        }
                }
        }
}
