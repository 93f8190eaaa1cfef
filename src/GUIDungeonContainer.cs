/*
 * Holds the dungeon camera and the effect prototypes, and spawns fresh instances of them on
 * request. Awake maps each of the five cell colours to its attack prototype, and CreateAttackAni
 * looks a colour up there. The debuff-apply and selection effects are cloned directly. Every
 * instance is created at the world origin with no parent, so the caller positions and owns it.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravonix;

public class GUIDungeonContainer : MonoBehaviour
{
    #region public members
    public Camera cameraDungeon;
    public LayerMask cameraUILayer;
    public Transform bowlFlyTargetPos;

    public GameObject protoMonster;
    public GameObject protoAttackRed;
    public GameObject protoAttackGreen;
    public GameObject protoAttackBlue;
    public GameObject protoAttackYellow;
    public GameObject protoAttackPurple;
    public GameObject protoDebuffApply;
    public GameObject protoMonsterShadow;
    public GameObject protoMonsterSelection;
    public GameObject[] protoBowls;
    #endregion

    /// <summary>
    /// Filled once in Awake; any cell type not listed there has no attack effect.
    /// </summary>
    private readonly Dictionary<CellType, GameObject> cellType2Attack = new Dictionary<CellType, GameObject>();

    void Awake()
    {
        cellType2Attack[CellType.CELL_TYPE_RED] = protoAttackRed;
        cellType2Attack[CellType.CELL_TYPE_GREEN] = protoAttackGreen;
        cellType2Attack[CellType.CELL_TYPE_BLUE] = protoAttackBlue;
        cellType2Attack[CellType.CELL_TYPE_YELLOW] = protoAttackYellow;
        cellType2Attack[CellType.CELL_TYPE_PURPLE] = protoAttackPurple;

    }

    public GameObject CreateAttackAni(CellType cellType)
    {
        GameObject proto = null;
        if (cellType2Attack.ContainsKey(cellType))
        {
            proto = cellType2Attack[cellType];
        }
        // Also catches a mapped colour whose prototype was never assigned; both cases log a
        // warning and return null.
        if (proto != null)
        {
            GameObject obj = GameObject.Instantiate(proto, Vector3.zero, Quaternion.identity) as GameObject;
            return obj;
        }
        LogMan.Warning("Unable to find ATTACK effect for cellType {0}", cellType);
        return null;
    }

    public GameObject CreateDebuffApplyAni()
    {
        GameObject obj = GameObject.Instantiate(protoDebuffApply, Vector3.zero, Quaternion.identity) as GameObject;
        return obj;
    }

    public GameObject CreateMonsterSelection()
    {
        GameObject obj = GameObject.Instantiate(protoMonsterSelection, Vector3.zero, Quaternion.identity) as GameObject;
        return obj;
    }
}
