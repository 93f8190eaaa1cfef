/*
 * Runs the board overlay that lets the player pick a target cell for a skill. WaitForSelectPos
 * shows the overlay, dims the board and lifts the allowed cells, then returns a WaitResult.
 * Hovering over a collider cell moves the hand cursor and outlines the skill's range there.
 * Releasing a press finishes the result with the current cell if it is allowed, and Cancel
 * finishes it with DataCellPos.Invalid. InitHide must run first to supply the fight GUI, and Hide
 * reverses what Show changed.
 */
using Dravonix;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;
using UnityEngine;

public class GUIBoardSelection : MonoBehaviour
{
	[System.Serializable]
	public class ColliderRow
	{
		public Collider[] cols;
	}

	public GameObject hand;
	public Collider cancel;
	/// <summary>
	/// Indexed [row].cols[col]. The position in these arrays is the board position reported to the
	/// cursor.
	/// </summary>
	public ColliderRow[] rows;
	
	/// <summary>
	/// The pending selection, finished by a release or by Cancel.
	/// </summary>
	WaitResult<DataCellPos> waitForSelectPos;
	GUIFight gui;
	SkillEffectBoardSelectionRange range;
	DataCellPosSet allowPos;

	int currentRow;
	int currentCol;

	void Awake ()
	{
		for (var ri = 0; ri < rows.Length; ri ++)
		{
			var cRow = rows[ri];
			for (var ci = 0; ci < cRow.cols.Length; ci ++)
			{
				var cell = cRow.cols[ci];
				// The loop indices are copied because a C# for-loop variable is shared by every
				// closure made inside the loop.
				var row = ri;
				var col = ci;
				// The press handler does not know which cell was pressed. It acts on the cursor's
				// current cell.
				UIEventUtils.OnPress (cell, OnPressCell);
				UIEventUtils.OnHoldHover (cell, (bool isHover) => OnHoverCell (isHover, row, col));
			}
		}
		UIEventUtils.OnClick (cancel, OnCancel);
		// Hovering over the cancel button while holding a press cancels without needing a release.
		UIEventUtils.OnHoldHover (cancel, (bool isHover) => {
			if (isHover)
			{
				OnCancel ();
			}});
	}

	public void InitHide(GUIFight gui)
	{
		this.gui = gui;
		gameObject.SetActive (false);
	}

	/// <summary>
	/// If an earlier request is still pending, the new result is chained to it and finishes with
	/// the same position. Otherwise the new result becomes the pending one.
	/// </summary>
	public WaitResult<DataCellPos> WaitForSelectPos (SkillEffectBoardSelectionRange selrange, DataCellPosSet allowPos)
	{
		this.range = selrange;
		this.allowPos = allowPos;
		Show ();
		InitCursor ();

		var result = new WaitResult<DataCellPos>();
		if (this.waitForSelectPos != null && !this.waitForSelectPos.IsFinished)
		{
			this.waitForSelectPos.OnFinish (result.SetFinish);
		}
		else
		{
			this.waitForSelectPos = result;
		}
		return result;
	}

	public void Hide ()
	{
		HideCursors ();
		Co.Start (Fade.FadeOut (gameObject, 0.3f, true));
		// This matches the check in Show, so the darkening and lifted cells are only undone when
		// they were applied.
		if (allowPos != DataCellPosSet.All)
		{
			gui.uiBoard.SetInBoardDarken (false);
			gui.uiBoard.MoveCellsToTop (allowPos, false);
		}
		gui.fightOpMan.EnableHintAnimation (true);
	}

	void OnPressCell (bool isPress)
	{
		if (!isPress)
		{
			CastSkillOnSelectedPos ();
		}
	}

	/// <summary>
	/// Hover only moves the cursor after the hand has been shown.
	/// </summary>
	void OnHoverCell (bool isHover, int row, int col)
	{
		if (isHover && hand.activeSelf)
		{
			MoveCursorTo (row, col);
		}
	}

	void OnCancel ()
	{
		if (waitForSelectPos != null)
		{
			waitForSelectPos.SetFinish (DataCellPos.Invalid);
		}
	}

	// animation
	void Show ()
	{
		gui.fightOpMan.EnableHintAnimation (false);
		if (allowPos != DataCellPosSet.All)
		{
			gui.uiBoard.SetInBoardDarken (true);
			gui.uiBoard.MoveCellsToTop (allowPos, true);
		}
		Co.Start (Fade.FadeIn (gameObject, 0.3f, true, 1f));
	}

	/// <summary>
	/// Shows the cursor and range at (3,3), then resets the stored position. A release before any
	/// hover is then ignored, and hovering (3,3) again is not skipped as a repeat.
	/// </summary>
	void InitCursor ()
	{
		MoveCursorTo (3,3);
		currentRow = -1;
		currentCol = -1;
	}

	/// <summary>
	/// Returns early for the current cell, so repeated hover callbacks do not recompute the range.
	/// </summary>
	void MoveCursorTo (int row, int col)
	{
		if (row == currentRow && col == currentCol)
		{
			return;
		}
		currentRow = row;
		currentCol = col;
		hand.transform.localPosition = gui.locator.GetCellPos (new DataCellPos (row, col));
		hand.SetActive(true);
		// The range is built from the view's cell data, read through GetCellData, so empty slots
		// count as empty cells.
		var cells = BoardUtil.GetBoardSelectionList ((DataCellPos pos) => {return gui.uiBoard.GetCellData(pos.Row, pos.Col);}, 
		                                             range, 
		                                             new DataCellPos(row, col),
		                                             gui.uiBoard.GetCellData(row, col));
		gui.uiCellBorderLayer.SelectCellList(cells);
	}

	void HideCursors ()
	{
		currentRow = -1;
		currentCol = -1;
		gui.uiCellBorderLayer.ClearBorder ();
		hand.SetActiveEx (false);
	}

	/// <summary>
	/// Does nothing until a hover has set a cell. Positions outside allowPos leave the selection
	/// pending.
	/// </summary>
	void CastSkillOnSelectedPos ()
	{
		if (currentCol < 0 || currentRow < 0)
		{
			return;
		}
		var pos = new DataCellPos(currentRow, currentCol);
		if (allowPos.Contains(pos))
		{
			if (waitForSelectPos != null)
			{
				waitForSelectPos.SetFinish (pos);
			}
		}
		else
		{
			MoveCursorTo (currentRow, currentCol);
		}
	}
}
