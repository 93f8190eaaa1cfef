/*
 * Creates and owns object pools for fight effects. Init builds one pool per prototype, and every
 * pool parents its clones under the given root through OnClone. Per-colour effects sit in
 * dictionaries keyed by CellType, and the getters return null for types that have no pool. Init
 * must run before any getter can return a pool, because the dictionaries start empty. Release
 * frees every pool once behind the released flag, and OnDestroy calls it, so an earlier explicit
 * Release turns that later call into a no-op.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravonix;
using Dravonix.UI;

public class GUIFightGFXFactory : MonoBehaviour
{
    #region Feild
    /// <summary>
    /// NonSerialized keeps these public fields out of Unity serialization and the inspector; Init
    /// alone fills them.
    /// </summary>
    [System.NonSerialized]
    public GameObjectPool poolBomb;
    [System.NonSerialized]
    public GameObjectPool poolBurned;
    [System.NonSerialized]
    public GameObjectPool poolMoney;
    [System.NonSerialized]
    public GameObjectPool poolFreeze;
    [System.NonSerialized]
    public GameObjectPool poolThunderBolt;
    [System.NonSerialized]
    public GameObjectPool poolThunderBoltSpot;
    [System.NonSerialized]
    public GameObjectPool poolFlyCrossBelt;
    [System.NonSerialized]
    public GameObjectPool poolCellFadeIn;
    [System.NonSerialized]
    public GameObjectPool poolBloodDanger;
    [System.NonSerialized]
    public GameObjectPool poolSlimeHightlight;

    /// <summary>
    /// Only the six types RED, GREEN, BLUE, YELLOW, PURPLE and LIFE get entries in this and the
    /// other three maps; the freeze removal effect lives in poolFreeze instead.
    /// </summary>
    private readonly Dictionary<CellType, GameObjectPool> removeEffectPools 
        = new Dictionary<CellType, GameObjectPool>();

    private readonly Dictionary<CellType, GameObjectPool> flyCellIconPools 
        = new Dictionary<CellType, GameObjectPool>();

    private readonly Dictionary<CellType, GameObjectPool> flyCellNodePools 
        = new Dictionary<CellType, GameObjectPool>();

    private readonly Dictionary<CellType, GameObjectPool> shockPools
        = new Dictionary<CellType, GameObjectPool>();

    private Transform root;
    /// <summary>
    /// Set at the end of Release; later calls return at once.
    /// </summary>
    private bool released;
    #endregion

    #region Const
    /// <summary>
    /// Initial reserve counts handed to each pool's constructor; two are derived, e.g. the spot
    /// reserve is four times the bolt reserve, so 5 bolts would give 20 spots.
    /// </summary>
    public const int InitReserveForRemoveEffect = 0;
    public const int InitReserveForFlyEffect = InitReserveForRemoveEffect;

    public const int InitReserveBomb = 0;
    public const int InitReserveBombRemove = 0;

    public const int InitReserveThunderBolt = 0;
    public const int InitReserveThunderBoltSpot = InitReserveThunderBolt * 4;

    public const int InitReserveFlyCrossBelt = 0;
    public const int InitReserveCellFadeIn = 0;
    public const int InitReserveBloodDanger = 0;
    public const int InitReserveSlimeHighlight = 0;
    #endregion

    #region Inspector
    public GameObject protoCellBomb;
    public GameObject protoCellBurned;

    public GameObject protoRemoveRed;
    public GameObject protoRemoveGreen;
    public GameObject protoRemoveBlue;
    public GameObject protoRemoveYellow;    
    public GameObject protoRemovePurple;
    public GameObject protoRemoveLife;
    public GameObject protoRemoveFreeze;

    public GameObject protoShockRed;
    public GameObject protoShockGreen;
    public GameObject protoShockBlue;
    public GameObject protoShockYellow;
    public GameObject protoShockPurple;
    public GameObject protoShockLife;

    public GameObject protoMoney;

    public GameObject protoFlyChainBolt;
    public GameObject protoFlyChainBoltSpot;

    public GameObject protoFlyCrossBelt;

    public GameObject protoCellIconFlyNodeRed;
    public GameObject protoCellIconFlyNodeGreen;
    public GameObject protoCellIconFlyNodeBlue;
    public GameObject protoCellIconFlyNodeYellow;
    public GameObject protoCellIconFlyNodePurple;
    public GameObject protoCellIconFlyNodeLife;

    public GameObject protoFlyNodeRed;
    public GameObject protoFlyNodeGreen;
    public GameObject protoFlyNodeBlue;
    public GameObject protoFlyNodeYellow;
    public GameObject protoFlyNodePurple;
    public GameObject protoFlyNodeLife;

    public GameObject protoCellFadeIn;

    public GameObject protoDebuffFlyNode;

    public GameObject protoCombo;
    public GameObject protoBloodDanger;
    public GameObject protoSlimeHighlight;
    #endregion

    #region UI
    /// <summary>
    /// Root becomes the parent of every clone through OnClone.
    /// </summary>
    public void Init(Transform root)
    {
        this.root = root;

        // Disposed in finally, so the profiling span closes even if creating a pool throws.
        var op = new OProfiler("Create pool for gfx");
        try
        {
            poolBomb = CreateEffectPool(protoCellBomb, InitReserveBomb);
            // The burned pool takes the bomb-removal reserve.
            poolBurned = CreateEffectPool(protoCellBurned, InitReserveBombRemove);
            poolMoney = CreateEffectPool(protoMoney, InitReserveForRemoveEffect);
            poolFreeze = CreateEffectPool(protoRemoveFreeze, InitReserveForRemoveEffect);

            poolThunderBolt = CreateEffectPool(protoFlyChainBolt, InitReserveThunderBolt);
            poolThunderBoltSpot = CreateEffectPool(protoFlyChainBoltSpot, InitReserveThunderBoltSpot);

            poolFlyCrossBelt = CreateEffectPool(protoFlyCrossBelt, InitReserveFlyCrossBelt);
            poolCellFadeIn = CreateEffectPool(protoCellFadeIn, InitReserveCellFadeIn);

            poolBloodDanger = CreateEffectPool(protoBloodDanger, InitReserveBloodDanger);
            poolSlimeHightlight = CreateEffectPool(protoSlimeHighlight, InitReserveSlimeHighlight);

            // Indexer assignment means a repeated Init replaces entries instead of throwing on
            // duplicate keys as Add would.
            removeEffectPools[CellType.CELL_TYPE_RED] = CreateEffectPool(protoRemoveRed, InitReserveForRemoveEffect);
            removeEffectPools[CellType.CELL_TYPE_GREEN] = CreateEffectPool(protoRemoveGreen, InitReserveForRemoveEffect);
            removeEffectPools[CellType.CELL_TYPE_BLUE] = CreateEffectPool(protoRemoveBlue, InitReserveForRemoveEffect);
            removeEffectPools[CellType.CELL_TYPE_YELLOW] = CreateEffectPool(protoRemoveYellow, InitReserveForRemoveEffect);
            removeEffectPools[CellType.CELL_TYPE_PURPLE] = CreateEffectPool(protoRemovePurple, InitReserveForRemoveEffect);
            removeEffectPools[CellType.CELL_TYPE_LIFE] = CreateEffectPool(protoRemoveLife, InitReserveForRemoveEffect);

            flyCellIconPools[CellType.CELL_TYPE_RED] = CreateEffectPool(protoCellIconFlyNodeRed, InitReserveForFlyEffect);
            flyCellIconPools[CellType.CELL_TYPE_GREEN] = CreateEffectPool(protoCellIconFlyNodeGreen, InitReserveForFlyEffect);
            flyCellIconPools[CellType.CELL_TYPE_BLUE] = CreateEffectPool(protoCellIconFlyNodeBlue, InitReserveForFlyEffect);
            flyCellIconPools[CellType.CELL_TYPE_YELLOW] = CreateEffectPool(protoCellIconFlyNodeYellow, InitReserveForFlyEffect);
            flyCellIconPools[CellType.CELL_TYPE_PURPLE] = CreateEffectPool(protoCellIconFlyNodePurple, InitReserveForFlyEffect);
            flyCellIconPools[CellType.CELL_TYPE_LIFE] = CreateEffectPool(protoCellIconFlyNodeLife, InitReserveForFlyEffect);

            flyCellNodePools[CellType.CELL_TYPE_RED] = CreateEffectPool(protoFlyNodeRed, InitReserveForFlyEffect);
            flyCellNodePools[CellType.CELL_TYPE_GREEN] = CreateEffectPool(protoFlyNodeGreen, InitReserveForFlyEffect);
            flyCellNodePools[CellType.CELL_TYPE_BLUE] = CreateEffectPool(protoFlyNodeBlue, InitReserveForFlyEffect);
            flyCellNodePools[CellType.CELL_TYPE_YELLOW] = CreateEffectPool(protoFlyNodeYellow, InitReserveForFlyEffect);
            flyCellNodePools[CellType.CELL_TYPE_PURPLE] = CreateEffectPool(protoFlyNodePurple, InitReserveForFlyEffect);
            flyCellNodePools[CellType.CELL_TYPE_LIFE] = CreateEffectPool(protoFlyNodeLife, InitReserveForFlyEffect);

            shockPools[CellType.CELL_TYPE_RED] = CreateEffectPool(protoShockRed, InitReserveForRemoveEffect);
            shockPools[CellType.CELL_TYPE_GREEN] = CreateEffectPool(protoShockGreen, InitReserveForRemoveEffect);
            shockPools[CellType.CELL_TYPE_BLUE] = CreateEffectPool(protoShockBlue, InitReserveForRemoveEffect);
            shockPools[CellType.CELL_TYPE_YELLOW] = CreateEffectPool(protoShockYellow, InitReserveForRemoveEffect);
            shockPools[CellType.CELL_TYPE_PURPLE] = CreateEffectPool(protoShockPurple, InitReserveForRemoveEffect);
            shockPools[CellType.CELL_TYPE_LIFE] = CreateEffectPool(protoShockLife, InitReserveForRemoveEffect);
        }
        finally
        {
            op.Dispose();
        }
    }

    /// <summary>
    /// ReleasePool skips null fields and the maps start empty, so a Release before Init only sets
    /// the flag.
    /// </summary>
    public void Release()
    {
        if (released) return;

        ReleasePool(poolBomb);
        ReleasePool(poolBurned);
        ReleasePool(poolMoney);
        ReleasePool(poolFreeze);
        ReleasePool(poolThunderBolt);
        ReleasePool(poolThunderBoltSpot);
        ReleasePool(poolFlyCrossBelt);
        ReleasePool(poolCellFadeIn);
        ReleasePool(poolBloodDanger);
        ReleasePool(poolSlimeHightlight);

        ReleasePool(removeEffectPools);
        ReleasePool(flyCellIconPools);
        ReleasePool(flyCellNodePools);
        ReleasePool(shockPools);

        released = true;
    }

    /// <summary>
    /// The result depends on cellType alone; cellState is not read.
    /// </summary>
    public GameObjectPool GetFlyCellIconPool(CellType cellType, CellState cellState)
    {
        return FindPoolFrom(flyCellIconPools, cellType);
    }

    public GameObjectPool GetFlyCellNodePool(CellType cellType)
    {
        return FindPoolFrom(flyCellNodePools, cellType);
    }

    public GameObjectPool GetCellRemoveEffectPool(CellType cellType)
    {
        return FindPoolFrom(removeEffectPools, cellType);
    }

    /// <summary>
    /// Same lookup as FindPoolFrom, returning null for a type without a pool.
    /// </summary>
    public GameObjectPool GetCellShockPool(CellType cellType)
    {
        GameObjectPool pool = null;
        if (shockPools.ContainsKey(cellType))
        {
            pool = shockPools[cellType];
        }
        return pool;
    }

    #endregion

    #region Monobehavior
    protected void OnDestroy()
    {
        Release();
    }
    #endregion

    #region Private
    private GameObjectPool CreateEffectPool(GameObject proto, int initReserve)
    {
        return new GameObjectPool(proto, initReserve, OnClone, GameObjectPool.SetActive, GameObjectPool.SetInActive);
    }

    private void ReleasePool(GameObjectPool pool)
    {
        if (pool != null)
        {
            pool.Release();
        }
    }

    /// <summary>
    /// Resets the local transform so each clone starts at the root's origin, unrotated and at unit
    /// scale; GUIFightGFXLayer.ShowAtPos then places it.
    /// </summary>
    private void OnClone(GameObject obj)
    {
        obj.transform.parent = root;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
    }

    private void ReleasePool<T>(Dictionary<T, GameObjectPool> poolDict)
    {
        foreach (var pool in poolDict.Values)
        {
            ReleasePool(pool);
        }
    }

    /// <summary>
    /// Checks ContainsKey first so a missing type yields null instead of KeyNotFoundException.
    /// </summary>
    private GameObjectPool FindPoolFrom(Dictionary<CellType, GameObjectPool> map, CellType type)
    {
        GameObjectPool pool = null;
        if (map.ContainsKey(type))
        {
            pool = map[type];
        }
        return pool;
    }
    #endregion
}
