/*
 * Models the player's temporary stat modifiers in a fight as one PlayerPropertyChangeMap that owns
 * eight component objects, all restored together by its Reset. The per-color tables are plain
 * arrays indexed through the static RemovableTypeId, DroppableTypeId and DroppableStateId
 * dictionaries, so each array length matches its dictionary: 7 removable types, 8 droppable types
 * and 9 states. The Multiply methods, the weight Add methods, SetTranscolor and SetAttackEnabled
 * treat their type argument as a bitmask and touch every mapped type whose bits are all present.
 * The Get methods look up one exact type and return 0 for anything unmapped.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
        /// <summary>
        /// Attack percentage for each removable type, indexed by RemovableTypeId; 100 means
        /// unchanged.
        /// </summary>
        public class PropertyChangeAttack
        {
                readonly int[] atk = new int[] { 100, 100, 100, 100, 100, 100, 100 };

                public void Reset()
                {
                        atk[0] = 100;
                        atk[1] = 100;
                        atk[2] = 100;
                        atk[3] = 100;
                        atk[4] = 100;
                        atk[5] = 100;
                        atk[6] = 100;
                }

                /// <summary>
                /// Each removable type whose bits are all set in cellTypeCard is scaled by
                /// percentage with integer division, so changes compound: 100 scaled by 120 gives
                /// 120, then by 50 gives 60.
                /// </summary>
                public void MultiplyAtk(int cellTypeCard, int percentage)
                {
                        foreach (var pair in PlayerPropertyChangeMap.RemovableTypeId)
                        {
                                var type = (int) pair.Key;
                                if ((cellTypeCard & type) == type)
                                        atk[pair.Value] = (atk[pair.Value] * percentage) / 100;
                        }
                }

                /// <summary>
                /// Needs an exact removable type. A combined mask or a non-removable type returns
                /// 0, not the neutral 100.
                /// </summary>
                public int GetAtk(CellType cellTypeCard)
                {
                        return
                            PlayerPropertyChangeMap.RemovableTypeId.ContainsKey(cellTypeCard)
                                ? atk[PlayerPropertyChangeMap.RemovableTypeId[cellTypeCard]]
                                : 0;
                }
        }


        /// <summary>
        /// Extra generation weights for each droppable type and for each pair of droppable type and
        /// state, all starting at 0. kTypeCount and kStateCount match the entry counts of
        /// DroppableTypeId and DroppableStateId, which supply the indexes.
        /// </summary>
        public class PropertyChangeCellGenWeight
        {
                const int kTypeCount = 8;
                const int kStateCount = 9;

                readonly int[] additionalCellTypeWeight = new int[kTypeCount];

                /// <summary>
                /// Rows are droppable type indexes and columns are droppable state indexes. The
                /// field is readonly, so callers can change its contents, rows included, but cannot
                /// swap the outer array.
                /// </summary>
                public readonly int[][] additionalCellTypeAndStateWeight = new int[][] {
                        new int[kStateCount],
                        new int[kStateCount],
                        new int[kStateCount],
                        new int[kStateCount],
                        new int[kStateCount],
                        new int[kStateCount],
                        new int[kStateCount],
                        new int[kStateCount],
                };

                public void Reset()
                {
                        for (int i = 0; i < additionalCellTypeAndStateWeight.Length; i++)
                        {
                                for (int j = 0; j < additionalCellTypeAndStateWeight[i].Length; j++)
                                {
                                        additionalCellTypeAndStateWeight[i][j] = 0;
                                }
                        }
                        for (int i = 0; i < additionalCellTypeWeight.Length; i++)
                        {
                                additionalCellTypeWeight[i] = 0;
                        }
                }

                /// <summary>
                /// Adds weight to each droppable type contained in the cellType mask, so a mask
                /// holding two colors raises both.
                /// </summary>
                public void AddTypeWeight(CellType cellType, int weight)
                {
                        foreach (var pair in PlayerPropertyChangeMap.DroppableTypeId)
                        {
                                if ((cellType & pair.Key) == pair.Key)
                                        additionalCellTypeWeight[pair.Value] += weight;
                        }
                }

                /// <summary>
                /// A state outside DroppableStateId is ignored. Otherwise each droppable type in
                /// the mask gains weight for that one state only.
                /// </summary>
                public void AddStateWeight(CellType cellType, CellState cellState, int weight)
                {
                        if (!PlayerPropertyChangeMap.DroppableStateId.ContainsKey(cellState))
                                return;

                        foreach (var pair in PlayerPropertyChangeMap.DroppableTypeId)
                        {
                                if ((cellType & pair.Key) == pair.Key)
                                        additionalCellTypeAndStateWeight[pair.Value][PlayerPropertyChangeMap.DroppableStateId[cellState]] += weight;
                        }
                }

                /// <summary>
                /// Exact type lookup; unmapped types and combined masks read as 0.
                /// </summary>
                public int GetTypeWeight(CellType cellType)
                {
                        return PlayerPropertyChangeMap.DroppableTypeId.ContainsKey(cellType)
                             ? additionalCellTypeWeight[PlayerPropertyChangeMap.DroppableTypeId[cellType]] : 0;
                }

                /// <summary>
                /// Both the type and the state must be exact mapped values, or the result is 0.
                /// </summary>
                public int GetStateWeight(CellType cellType, CellState state)
                {
                        return (PlayerPropertyChangeMap.DroppableTypeId.ContainsKey(cellType)
                                && PlayerPropertyChangeMap.DroppableStateId.ContainsKey(state))
                             ? additionalCellTypeAndStateWeight[PlayerPropertyChangeMap.DroppableTypeId[cellType]][PlayerPropertyChangeMap.DroppableStateId[state]] : 0;
                }
        }

        /// <summary>
        /// Running total of store size changes since the last Reset; a negative value passed to
        /// AddSize lowers it.
        /// </summary>
        public class PropertyChangeCellStoreSize
        {
                int size_change;

                public int SizeAdded { get { return size_change; } }

                public void Reset()
                {
                        size_change = 0;
                }

                public void AddSize(int value)
                {
                        size_change += value;
                }
        }

        /// <summary>
        /// Defense percentage for each removable type, with the same masking, compounding and
        /// exact-lookup rules as PropertyChangeAttack.
        /// </summary>
        public class PropertyChangeDef
        {
                readonly int[] def = new int[] { 100, 100, 100, 100, 100, 100, 100 };

                public void Reset()
                {
                        def[0] = 100;
                        def[1] = 100;
                        def[2] = 100;
                        def[3] = 100;
                        def[4] = 100;
                        def[5] = 100;
                        def[6] = 100;
                }

                public void MultiplyDef(int type, int percentage)
                {
                        foreach (var pair in PlayerPropertyChangeMap.RemovableTypeId)
                        {
                                var t = (int) pair.Key;
                                if ((type & t) == t)
                                        def[pair.Value] = (def[pair.Value] * percentage) / 100;
                        }
                }

                public int GetDef(CellType cellType)
                {
                        return
                            PlayerPropertyChangeMap.RemovableTypeId.ContainsKey(cellType)
                                ? def[PlayerPropertyChangeMap.RemovableTypeId[cellType]]
                                : 0;
                }
        }

        /// <summary>
        /// Heal percentage for each removable type, with the same rules as PropertyChangeAttack.
        /// </summary>
        public class PropertyChangeHeal
        {
                readonly int[] heal = new int[] { 100, 100, 100, 100, 100, 100, 100 };

                public void Reset()
                {
                        heal[0] = 100;
                        heal[1] = 100;
                        heal[2] = 100;
                        heal[3] = 100;
                        heal[4] = 100;
                        heal[5] = 100;
                        heal[6] = 100;
                }

                public void MultiplyHeal(int type, int percentage)
                {
                        foreach (var pair in PlayerPropertyChangeMap.RemovableTypeId)
                        {
                                var t = (int) pair.Key;
                                if ((type & t) == t)
                                        heal[pair.Value] = (heal[pair.Value] * percentage) / 100;
                        }
                }

                public int GetHeal(CellType cellType)
                {
                        return
                            PlayerPropertyChangeMap.RemovableTypeId.ContainsKey(cellType)
                                ? heal[PlayerPropertyChangeMap.RemovableTypeId[cellType]]
                                : 0;
                }
        }

        /// <summary>
        /// Hit point percentage for each removable type, with the same rules as
        /// PropertyChangeAttack.
        /// </summary>
        public class PropertyChangeHp
        {
                readonly int[] hp = new int[] { 100, 100, 100, 100, 100, 100, 100 };

                public void Reset()
                {
                        hp[0] = 100;
                        hp[1] = 100;
                        hp[2] = 100;
                        hp[3] = 100;
                        hp[4] = 100;
                        hp[5] = 100;
                        hp[6] = 100;
                }

                public void MultiplyHp(int type, int percentage)
                {
                        foreach (var pair in PlayerPropertyChangeMap.RemovableTypeId)
                        {
                                var t = (int) pair.Key;
                                if ((type & t) == t)
                                        hp[pair.Value] = (hp[pair.Value] * percentage) / 100;
                        }
                }

                public int GetHp(CellType cellType)
                {
                        return
                            PlayerPropertyChangeMap.RemovableTypeId.ContainsKey(cellType)
                                ? hp[PlayerPropertyChangeMap.RemovableTypeId[cellType]]
                                : 0;
                }
        }

        /// <summary>
        /// On/off modifiers. StopSkillCd makes FightSkillMan.CanCastSkill report CastFail_CdStopped
        /// for cards not yet ready, and PlayerPropertyChangeTracker watches DisableDrop.
        /// </summary>
        public class PropertyChangeSwitches
        {
                public bool DisableDrop { get; set; }

                public bool PreventDeath { get; set; }

                public bool StopSkillCd { get; set; }

                public void Reset()
                {
                        this.DisableDrop = false;
                        this.PreventDeath = false;
                        this.StopSkillCd = false;
                }
        }

        /// <summary>
        /// Attack base percentage for each pair of removed cell type (row) and card type (column),
        /// both indexed by RemovableTypeId. By default, a removed type of index 0 to 5 feeds only
        /// the card of the same index, at 100. A removed CELL_TYPE_MACTH_ANY_ATTACK cell feeds the
        /// cards of index 0 to 5 at 100, and the card of index 6 gets 0 from every row.
        /// </summary>
        public class PropertyChangeTranscolor
        {
                readonly int[][] transcolor = new int[][] {
                        new int[7] { 100, 0, 0, 0, 0, 0, 0 },
                        new int[7] { 0, 100, 0, 0, 0, 0, 0 },
                        new int[7] { 0, 0, 100, 0, 0, 0, 0 },
                        new int[7] { 0, 0, 0, 100, 0, 0, 0 },
                        new int[7] { 0, 0, 0, 0, 100, 0, 0 },
                        new int[7] { 0, 0, 0, 0, 0, 100, 0 },
                        new int[7] { 100, 100, 100, 100, 100, 100, 0 },
        };

                /// <summary>
                /// A card type whose attack is off reads as 0 from GetTranscolorBase and is left
                /// out by GetTranscolors.
                /// </summary>
                readonly bool[] enableAtk = new bool[] { true, true, true, true, true, true, true };

                /// <summary>
                /// Rebuilds the construction-time values in passes: identity for the first six rows
                /// and columns, then 100 across the last row, then the zeroed final column, which
                /// also clears the last row's final entry.
                /// </summary>
                public void Reset()
                {
                        for (int i = 0; i < transcolor.Length - 1; i++)
                        {
                                for (int j = 0; j < transcolor[i].Length - 1; j++)
                                {
                                        transcolor[i][j] = (i == j) ? 100 : 0;
                                }
                        }

                        for (int j = 0, t = transcolor[transcolor.Length - 1].Length - 1; j < t; j++)
                        {
                                transcolor[transcolor.Length - 1][j] = 100;
                        }

                        // Each transcolor row's last item is always 0
                        for (int i = 0; i < transcolor.Length; i++)
                        {
                                var j = transcolor[i].Length - 1;
                                transcolor[i][j] = 0;
                        }

                        // Reset attack enable
                        for (int i = 0; i < enableAtk.Length; i++)
                        {
                                enableAtk[i] = true;
                        }
                }

                /// <summary>
                /// Entries only rise until Reset. Example: a remove mask holding red and green with
                /// a blue card mask and atkbase 50 lifts [red][blue] and [green][blue] from 0 to
                /// 50, while an entry already at 100 stays at 100.
                /// </summary>
                public void SetTranscolor(int cellTypeRemove, int cellTypeCard, int atkbase)
                {
                        // Record the maximum transcolor base
                        foreach (var pair in PlayerPropertyChangeMap.RemovableTypeId)
                        {
                                foreach (var pair2 in PlayerPropertyChangeMap.RemovableTypeId)
                                {
                                        var t1 = (int) pair.Key;
                                        var t2 = (int) pair2.Key;
                                        if ((cellTypeRemove & t1) == t1 && (cellTypeCard & t2) == t2)
                                                transcolor[pair.Value][pair2.Value] = Math.Max(transcolor[pair.Value][pair2.Value], atkbase);
                                }
                        }
                }

                /// <summary>
                /// Sets the flag for every removable type contained in the cellTypes mask.
                /// </summary>
                public void SetAttackEnabled(int cellTypes, bool isEnabled)
                {
                        foreach (var pair in PlayerPropertyChangeMap.RemovableTypeId)
                        {
                                var ct = (int) pair.Key;
                                if ((ct & cellTypes) == ct)
                                        enableAtk[pair.Value] = isEnabled;
                        }
                }

                /// <summary>
                /// Takes exact types. Returns 0 when either type is unmapped or the card type's
                /// attack is off; otherwise the stored base, for example 100 for red removed with a
                /// red card after Reset.
                /// </summary>
                public int GetTranscolorBase(CellType cellTypeRemove, CellType cellTypeCard)
                {
                        if (PlayerPropertyChangeMap.RemovableTypeId.ContainsKey(cellTypeRemove) &&
                            PlayerPropertyChangeMap.RemovableTypeId.ContainsKey(cellTypeCard) &&
                            enableAtk[PlayerPropertyChangeMap.RemovableTypeId[cellTypeCard]])
                        {
                                return
                                    transcolor[
                                        PlayerPropertyChangeMap.RemovableTypeId[cellTypeRemove]][
                                            PlayerPropertyChangeMap.RemovableTypeId[cellTypeCard]];
                        }
                        return 0;
                }

                /// <summary>
                /// Appends without clearing outList each enabled card type that has a positive base
                /// for the removed type; an unmapped removed type appends nothing. After Reset,
                /// removing a CELL_TYPE_MACTH_ANY_ATTACK cell adds the six types of index 0 to 5.
                /// </summary>
                public void GetTranscolors(List<CellType> outList, CellType cellTypeRemove)
                {
                        if (PlayerPropertyChangeMap.RemovableTypeId.ContainsKey(cellTypeRemove))
                        {
                                var row =
                                    transcolor[
                                        PlayerPropertyChangeMap.RemovableTypeId[cellTypeRemove]];
                                foreach (var removableType in PlayerPropertyChangeMap.RemovableTypeId)
                                {
                                        if (enableAtk[removableType.Value] && row[removableType.Value] > 0)
                                                outList.Add(removableType.Key);
                                }
                        }
                }
        }

        public class PlayerPropertyChangeMap
        {
                /// <summary>
                /// Index of each removable type into the seven-slot attack, hp, defense, heal and
                /// transcolor arrays.
                /// </summary>
                public static readonly Dictionary<CellType, int> RemovableTypeId =
                   new Dictionary<CellType, int>(Singleton<CellTypeEqualityComparer>.Instance) {
                        {CellType.CELL_TYPE_RED    , 0},
                        {CellType.CELL_TYPE_GREEN  , 1},
                        {CellType.CELL_TYPE_BLUE   , 2},
                        {CellType.CELL_TYPE_YELLOW , 3},
                        {CellType.CELL_TYPE_PURPLE , 4},
                        {CellType.CELL_TYPE_LIFE   , 5},
                        {CellType.CELL_TYPE_MACTH_ANY_ATTACK, 6},
           };

                /// <summary>
                /// Index of each droppable type into the generation weight arrays. Unlike
                /// RemovableTypeId, it includes iron, which moves CELL_TYPE_MACTH_ANY_ATTACK to 7.
                /// </summary>
                public static readonly Dictionary<CellType, int> DroppableTypeId =
                    new Dictionary<CellType, int>(Singleton<CellTypeEqualityComparer>.Instance) {
                        {CellType.CELL_TYPE_RED    , 0},
                        {CellType.CELL_TYPE_GREEN  , 1},
                        {CellType.CELL_TYPE_BLUE   , 2},
                        {CellType.CELL_TYPE_YELLOW , 3},
                        {CellType.CELL_TYPE_PURPLE , 4},
                        {CellType.CELL_TYPE_LIFE   , 5},
                        {CellType.CELL_TYPE_IRON   , 6},
                        {CellType.CELL_TYPE_MACTH_ANY_ATTACK , 7},
            };

                /// <summary>
                /// Index of each droppable state into the columns of the type-and-state weight
                /// table.
                /// </summary>
                public static readonly Dictionary<CellState, int> DroppableStateId =
                    new Dictionary<CellState, int>(Singleton<CellStateEqualityComparer>.Instance) {
                        {CellState.CELL_STATE_NORMAL     , 0},
                        {CellState.CELL_STATE_BOMB       , 1},
                        {CellState.CELL_STATE_CHAIN_BOLT , 2},
                        {CellState.CELL_STATE_CROSS      , 3},
                        {CellState.CELL_STATE_EFFECT_X2  , 4},
                        {CellState.CELL_STATE_EFFECT_X3  , 5},
                        {CellState.CELL_STATE_EVIL       , 6},
                        {CellState.CELL_STATE_FREEZE     , 7},
                        {CellState.CELL_STATE_GOLD       , 8},
           };

                /// <summary>
                /// Restores every component to its construction-time values.
                /// </summary>
                public void Reset()
                {
                        attack.Reset();
                        hp.Reset();
                        def.Reset();
                        heal.Reset();
                        transcolor.Reset();
                        cellGenWeight.Reset();
                        cellStore.Reset();
                        switches.Reset();
                }

                public readonly PropertyChangeAttack attack = new PropertyChangeAttack();
                public readonly PropertyChangeHp hp = new PropertyChangeHp();
                public readonly PropertyChangeDef def = new PropertyChangeDef();
                public readonly PropertyChangeHeal heal = new PropertyChangeHeal();
                public readonly PropertyChangeTranscolor transcolor = new PropertyChangeTranscolor();
                public readonly PropertyChangeCellGenWeight cellGenWeight = new PropertyChangeCellGenWeight();
                public readonly PropertyChangeCellStoreSize cellStore = new PropertyChangeCellStoreSize();
                public readonly PropertyChangeSwitches switches = new PropertyChangeSwitches();
        }

        /// <summary>
        /// Reports whether the DisableDrop switch changed between a Begin and the following End.
        /// </summary>
        public class PlayerPropertyChangeTracker
        {
                public PlayerPropertyChangeTracker()
                {
                }

                /// <summary>
                /// Captures the switch value that End compares against. If Begin was never called,
                /// End compares against false.
                /// </summary>
                public void Begin(PlayerPropertyChangeMap start)
                {
                        this.disableDrop = start.switches.DisableDrop;
                }

                [Flags]
                public enum Changed
                {
                        None = 0,
                        DisableDrop = 1 << 0,
                };

                /// <summary>
                /// Example: Begin sees DisableDrop false, a skill turns it on, and End returns
                /// Changed.DisableDrop; turning it back off before End returns None.
                /// </summary>
                public Changed End(PlayerPropertyChangeMap end)
                {
                        Changed changed = Changed.None;

                        if (disableDrop != end.switches.DisableDrop)
                        {
                                changed |= Changed.DisableDrop;
                        }

                        return changed;
                }

                bool disableDrop;
        }
}
