/*
 * Shows the illustration for one special cell type or cell state and hides all the others, using
 * two maps from enum values to child objects. Both public methods call Start themselves, and the
 * started flag builds the maps only once, whether Unity or a caller runs Start first.
 */
using UnityEngine;
using System.Collections.Generic;

using Dravonix;
using Dravonix.Unity;

public class GUITutorialSpecialCell : MonoBehaviour
{
	public GameObject @double;
	public GameObject triple;
	public GameObject cross;
	public GameObject thunder;
	public GameObject frozen;
    public GameObject gold;
	public GameObject adobe;
	public GameObject iron;
	public GameObject matchall;
    public GameObject evil;
	public UILabel thunderLabel;
	
	Dictionary<CellType, GameObject> cellTypeMap;
	Dictionary<CellState, GameObject> cellStateMap;
	
	bool started;
	
	protected void Start()
	{
		if(started)
		{
			return;
		}
		started = true; 
		
		cellTypeMap = new Dictionary<CellType, GameObject>()
		{
			{CellType.CELL_TYPE_ADOBE, adobe},
			{CellType.CELL_TYPE_IRON, iron},
			{CellType.CELL_TYPE_MACTH_ANY_ATTACK, matchall},
		};
		
		cellStateMap = new Dictionary<CellState, GameObject>() 
		{
			{CellState.CELL_STATE_EFFECT_X2, @double},
			{CellState.CELL_STATE_EFFECT_X3, triple},
			{CellState.CELL_STATE_FREEZE, frozen},
			{CellState.CELL_STATE_CROSS, cross},
			{CellState.CELL_STATE_CHAIN_BOLT, thunder},
            {CellState.CELL_STATE_GOLD, gold},
            {CellState.CELL_STATE_EVIL, evil},
		};
	}
	
	public void GoToCellTypeDoc(CellType cellType)
	{
		Start();
		// A type with no entry leaves every illustration hidden.
		foreach(var cellTypePair in cellTypeMap) 
		{
			cellTypePair.Value.SetActive(cellTypePair.Key == cellType);
		}
		foreach(var cell in cellStateMap.Values)
		{
			cell.SetActive(false);
		}
	}
	
	public void GoToCellStateDoc(CellState cellState)
	{
		Start();
		foreach(var cellStatePair in cellStateMap) 
		{
			cellStatePair.Value.SetActive(cellStatePair.Key == cellState);
		}
		foreach(var cell in cellTypeMap.Values)
		{
			cell.SetActive(false);
		}
	
		// The chain bolt text is filled with the removal count from the fight config.
		if(cellState == CellState.CELL_STATE_CHAIN_BOLT)
		{
			thunderLabel.SetTextEx(Locale.L("tutorial.cellstate.thunder", Config.fightconst.default_chain_bolt_remove_cell_count));
		}
	}
}
