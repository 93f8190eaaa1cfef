/*
 * Holds the prefabs a cell type can show and looks them up by cell state. Two maps, built lazily
 * on the first lookup, split states into replace states, whose object stands in for the base
 * sprite, and overlay states, whose object is drawn on top of it; CELL_STATE_BOMB has both.
 * GUICellFactory uses HasState, IsBaseCellVisible and the two lookups to decide which objects a
 * cell gets.
 */
using Dravonix;
using UnityEngine;
using System.Collections.Generic;
using Dravonix.Unity;

public class GUICellProto : MonoBehaviour {
	
	[HasComponent(typeof(GUICellBaseSprite))]
	public GameObject cellBase;
	public GameObject addBomb;
	public GameObject addChainbolt;
	public GameObject addCross;
	public GameObject addMark;
	public GameObject bomb;
	public GameObject evil;
	public GameObject freeze;
	public GameObject gold;
	public GameObject locked;
	public GameObject moveDown;
	public GameObject moveLeft;
	public GameObject moveRight;
	public GameObject moveUp;
	public GameObject x2;
	public GameObject x3;

	private Dictionary<CellState, GameObject> replaceStatePrototypes;
	private Dictionary<CellState, GameObject> overlayStatePrototypes;

	public GameObject GetBaseCellProto() {
		return cellBase;
	}

	public GameObject GetReplaceStateProto(CellState state) {
		MakeStateMap();

		GameObject proto;
		// States absent from the map return null, as do mapped states whose field is unassigned.
		replaceStatePrototypes.TryGetValue(state, out proto);
		return proto;
	}

	public GameObject GetOverlayStateProto(CellState state) {
		MakeStateMap();

		GameObject proto;
		overlayStatePrototypes.TryGetValue(state, out proto);
		return proto;
	}

	/// <summary>
	/// True when there is no replace prototype, including when a mapped field is left empty.
	/// </summary>
	public bool IsBaseCellVisible(CellState state) {
		return GetReplaceStateProto(state) == null;
	}

    public bool HasState(CellState cellState)
    {
        // Every state except normal and null may carry state objects.
        return cellState != CellState.CELL_STATE_NORMAL && cellState != CellState.CELL_STATE_NULL;
    }

    private void MakeStateMap() 
	{
		// Built once; later calls reuse the maps, so field changes after the first lookup are not
		// picked up.
		if(replaceStatePrototypes == null || overlayStatePrototypes == null) 
		{
			replaceStatePrototypes = new Dictionary<CellState, GameObject>();
			replaceStatePrototypes[CellState.CELL_STATE_BOMB] = bomb;
			replaceStatePrototypes[CellState.CELL_STATE_FREEZE] = freeze;
			replaceStatePrototypes[CellState.CELL_STATE_EFFECT_X2] = x2;
			replaceStatePrototypes[CellState.CELL_STATE_EFFECT_X3] = x3;
			replaceStatePrototypes[CellState.CELL_STATE_EVIL] = evil;
			replaceStatePrototypes[CellState.CELL_STATE_GOLD] = gold;
			replaceStatePrototypes[CellState.CELL_STATE_LOCKED] = locked;
			replaceStatePrototypes[CellState.CELL_STATE_MOVE_UP] = moveUp;
			replaceStatePrototypes[CellState.CELL_STATE_MOVE_DOWN] = moveDown;
			replaceStatePrototypes[CellState.CELL_STATE_MOVE_LEFT] = moveLeft;
			replaceStatePrototypes[CellState.CELL_STATE_MOVE_RIGHT] = moveRight;

			overlayStatePrototypes = new Dictionary<CellState, GameObject>();
			overlayStatePrototypes[CellState.CELL_STATE_BOMB] = addBomb;
			overlayStatePrototypes[CellState.CELL_STATE_CROSS] = addCross;
			overlayStatePrototypes[CellState.CELL_STATE_CHAIN_BOLT] = addChainbolt;
			overlayStatePrototypes[CellState.CELL_STATE_MARKED] = addMark;
		}
	}
}
