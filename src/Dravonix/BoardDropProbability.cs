/*
 * Draws random cells for board refills from two kinds of weight tables. The type table is built
 * once in Begin from the board's drop config plus the player's weight changes. A state table for
 * each cell type is built lazily, the first time that type is drawn. Calls to Rand must come
 * between Begin and End. Begin asserts that no table is still held, and End returns the pooled
 * lists. The singleton keeps conf and weightChange between those calls so that the lazy state
 * tables can still be built.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
    // 战斗棋盘掉落概率计算
    public class BoardDropProbability
        : Singleton<BoardDropProbability>
    {
        /// <summary>
        /// The position in this array is the index that RandomSelect returns for typeWeight, and
        /// the table is filled in this same order, so entries must stay aligned with it.
        /// </summary>
        private static readonly CellType[] CellTypes = new[]
        {
            CellType.CELL_TYPE_RED,
            CellType.CELL_TYPE_GREEN, 
            CellType.CELL_TYPE_BLUE,
            CellType.CELL_TYPE_YELLOW,
            CellType.CELL_TYPE_PURPLE,
            CellType.CELL_TYPE_LIFE,
            CellType.CELL_TYPE_IRON,
            CellType.CELL_TYPE_ADOBE,
            CellType.CELL_TYPE_MACTH_ANY_ATTACK,
        };

        /// <summary>
        /// Same index contract as CellTypes, here for the state tables in stateWeight.
        /// </summary>
        private static readonly CellState[] CellStates = new[]
        {
            CellState.CELL_STATE_NORMAL,    
            CellState.CELL_STATE_BOMB,    
            CellState.CELL_STATE_CHAIN_BOLT,    
            CellState.CELL_STATE_CROSS,    
            CellState.CELL_STATE_EFFECT_X2,    
            CellState.CELL_STATE_EFFECT_X3,    
            CellState.CELL_STATE_EVIL,    
            CellState.CELL_STATE_FREEZE,    
            CellState.CELL_STATE_GOLD,    
            CellState.CELL_STATE_MOVE_UP,    
            CellState.CELL_STATE_MOVE_DOWN,    
            CellState.CELL_STATE_MOVE_LEFT,    
            CellState.CELL_STATE_MOVE_RIGHT,
        };

        ConfBoard conf;
        PlayerPropertyChangeMap weightChange;

        // 类型权重
        TempList<int> typeWeight;
        // 状态权重
        TempDictionary<CellType, TempList<int>> stateWeight;

        public void Begin(ConfBoard conf, PlayerPropertyChangeMap weightChange)
        {
            // Calling Begin twice without an End in between trips this assert, because the earlier
            // tables would otherwise leak.
            Global.Assert(stateWeight == null && typeWeight == null);
            this.conf = conf;
            this.weightChange = weightChange;
            stateWeight = TempDictionary<CellType, TempList<int>>.Alloc(CellTypeEqualityComparer.Instance);
            typeWeight = TempList<int>.Alloc();
            InitTypeWeightTable(conf, weightChange, typeWeight);
        }

        public void End()
        {
            // Each state list is a separate pooled allocation, so it is disposed before the
            // dictionary that holds it.
            foreach(var pair in stateWeight)
            {
                pair.Value.Dispose();
            }
            stateWeight.Dispose();
            typeWeight.Dispose();

            // Nulling the tables lets the next Begin pass its assert.
            stateWeight = null;
            typeWeight = null;
        }

        public DataCell Rand(IRandomGenerator random)
        {
            // The type is chosen first, and its state table then weights the state. Row and column
            // are left 0 because CreateNewCells only reads type and state.
            CellType type = CellTypes[FightRandomUtils.RandomSelect(random, typeWeight)];
            CellState state = CellStates[FightRandomUtils.RandomSelect(random, GetStateWeightTable(type))];
            return new DataCell(type, state, 0, 0);
        }

        List<int> GetStateWeightTable(CellType type)
        {
            // Only the types that are actually drawn get a state table, and it is built once and
            // reused until End.
            if(!stateWeight.ContainsKey(type))
            {
                stateWeight[type] = TempList<int>.Alloc();
                InitStateWeightTable(type, conf, weightChange, stateWeight[type]);
            }
            return stateWeight[type];
        }

        static void InitTypeWeightTable(ConfBoard conf, PlayerPropertyChangeMap weightChange, List<int> weight)
        {
            weight.Clear();
            foreach(var type in CellTypes)
            {
                weight.Add(GetTypeWeight(type, conf, weightChange));
            }
        }

        static int GetTypeWeight(CellType cellType, ConfBoard conf, PlayerPropertyChangeMap weightChange)
        {
            // A missing config entry counts as 0 before the player adjustment. For example, config
            // 30 with a change of +10 gives 40, and a change of -50 gives -20, which is clamped up
            // to 0 so that type never drops.
            int weight = (conf.drop_type_weight.ContainsKey(cellType)) ? conf.drop_type_weight[cellType] : 0;
            weight += weightChange.cellGenWeight.GetTypeWeight(cellType);
            weight = Math.Max(0, Math.Min(Config.fightconst.max_cell_type_weight, weight));
            return weight;
        }

        static void InitStateWeightTable(CellType type, ConfBoard conf, PlayerPropertyChangeMap weightChange, List<int> weight)
        {
            weight.Clear();
            foreach(var state in CellStates)
            {
                weight.Add(GetStateWeight(type, state, conf, weightChange));
            }
        }

        static int GetStateWeight(CellType type, CellState state, ConfBoard conf, PlayerPropertyChangeMap weightChange)
        {
            // The config weight is keyed by state only, but the player adjustment depends on both
            // the type and the state, which is why each type gets its own state table.
            int weight = (conf.drop_state_weight.ContainsKey(state)) ? conf.drop_state_weight[state] : 0;
            weight += weightChange.cellGenWeight.GetStateWeight(type, state);
            weight = Math.Max(0, Math.Min(Config.fightconst.max_cell_state_weight, weight));
            return weight;
        }
    }
}
