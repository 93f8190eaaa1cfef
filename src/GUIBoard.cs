/*
 * Draws the match board as a grid of cell views kept in a row-by-column matrix that mirrors the
 * board data. Init must run first: it binds the cell factory, which creates and frees every cell
 * view that InitBoard, AddCell, RemoveCell and SetCells place or clear. Swap and move calls only
 * rearrange matrix slots and leave each view where it is on screen. The coroutines at the end play
 * timed show, reset and remove animations over a mask of positions, and WaitCellMove lets callers
 * wait until no cell reports moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIBoard : MonoBehaviour
{
	public float cellWidth = 83f;
	public float cellHeight = 85f;
	public bool BoardDisableDrop { get; set; }
	public bool BuffDisableDrop { get; set; }

	[HasComponent(typeof(UISprite))]
	public GameObject darken_pic;
	[HasComponent(typeof(GUICellFactory))]
	public GameObject factory;

	SlimeRandomAnimationMan randomAni;
	GUICellFactory uiCellFactory;
	Transform mTrans;

	// matrix
	int rowCount;
	/// <summary>
	/// Both counts stay zero until InitBoard runs, so the loops that use them do nothing on a board
	/// that has not been set up.
	/// </summary>
	int colCount;
	/// <summary>
	/// Indexed [row, col]; a null slot means the position has no view, either because it is empty
	/// or because the factory gave none.
	/// </summary>
	GUICell[,] matrix;

	public void Update()
	{
		if (randomAni != null && matrix != null)
		{
			randomAni.Update();
		}
	}

	/// <summary>
	/// This must run before InitBoard or AddCell, because uiCellFactory is only assigned here.
	/// </summary>
	public void Init()
	{
		mTrans = transform;

		randomAni = null;
		this.uiCellFactory = factory.GetComponentEx<GUICellFactory>();
		uiCellFactory.Init(mTrans);
	}

	protected void OnDestroy()
	{
		if (this.uiCellFactory != null)
		{
			this.uiCellFactory.Release();
		}
	}

	public int Rows {get {return rowCount;}}
	public int Cols {get {return colCount;}}

	public bool IsValidRow (int row) { return row >= 0 && row < rowCount; }
	public bool IsValidCol (int col) { return col >= 0 && col < colCount; }

	/// <summary>
	/// The division truncates toward zero. With x = 200 and cellWidth 83, 200 / 83 = 2.41 gives
	/// column 2. A small negative offset such as -10 also gives 0. The result is not range-checked,
	/// so callers should use IsValidRow and IsValidCol on it.
	/// </summary>
	public void CalcCellIndex (Vector2 localPosition, out int row, out int col)
	{
		col = (int) (localPosition.x / cellWidth);
		row = (int) (localPosition.y / cellHeight);
	}

	/// <summary>
	/// Returns the centre of the cell. For row 1 and col 2 with the default sizes, x = 2 * 83 +
	/// 41.5 = 207.5 and y = 1 * 85 + 42.5 = 127.5. The floats allow positions between rows.
	/// </summary>
	public Vector2 CalcCellPos (float row, float col)
	{
		var x = col * cellWidth + cellWidth / 2;
		var y = row * cellHeight + cellHeight / 2;
		return new Vector2 (x,y);
	}

	/// <summary>
	/// The old views are cleared while rowCount and colCount still hold the previous size, so every
	/// old slot is visited before the matrix is replaced.
	/// </summary>
	public void InitBoard (DataBoard board)
	{
		this.RemoveCells ();

		this.rowCount = board.RowCount;
		this.colCount = board.ColCount;
		this.matrix = new GUICell[board.RowCount, board.ColCount];

		// add cells
		for (int iR = 0; iR < board.RowCount; iR++)
		{
			for (int iC = 0; iC < board.ColCount; iC++)
			{
				AddCell (board.GetCell(iR, iC));
			}
		}
	}

	// pos
	public GUICell GetCell (DataCellPos pos)
	{
		// Throws if pos lies outside the matrix. It returns null for an empty slot.
		return this.matrix[pos.row, pos.col];
	}
	public GUICell GetCell (int row, int col)
	{
		return this.matrix[row, col];
	}

	public DataCell GetCellData (int row, int col)
	{
		// An empty slot is reported as an empty-type cell with the null state, so callers always
		// get a DataCell back.
		var uiCell = GetCell (row, col);
		if (uiCell == null)
		{
			return new DataCell (CellType.CELL_TYPE_EMPTY, CellState.CELL_STATE_NULL, row, col);
		}
		return new DataCell (uiCell.cellType, uiCell.cellState, row, col);
	}

	// cell
	public GUICell AddCell (DataCell cell, int offsetInRow = 0)
	{
		// The target slot must already be free. SetCells meets this by removing first.
		Global.Assert(this.matrix[cell.row, cell.col] == null);

		var uiCell = AllocCell (cell);
		this.matrix[cell.row, cell.col] = uiCell;
		if( uiCell != null )
		{
			// offsetInRow only shifts where the view is drawn. The matrix slot stays at cell.row,
			// so an offset of 2 draws the view two rows further along while it is stored at its
			// real row.
			uiCell.SetPosition(CalcCellPos(cell.row + offsetInRow, cell.col));
		}

		return uiCell;
	}

	/// <summary>
	/// The slot is cleared even when it held no view, which makes removing an empty position
	/// harmless.
	/// </summary>
	public void RemoveCell (DataCellPos pos)
	{
		var uiCell = GetCell(pos);
		if (uiCell != null)
		{
			DeallocCell (uiCell);
		}
		this.matrix[pos.row, pos.col] = null;
	}

	public void RemoveCells ()
	{
		for (int iR = 0; iR < rowCount; iR++)
		{
			for (int iC = 0; iC < colCount; iC++)
			{
				RemoveCell (new DataCellPos(iR, iC));
			}
		}
	}

	public void RemoveCells (DataCellPosSet cells)
	{
		foreach (var pos in cells)
		{
			RemoveCell (pos);
		}
	}

	/// <summary>
	/// The view settles nothing itself: falling and new cells come with the fight's next step
	/// (StepDropAndGenerateCells). No cell is born here, so a chain strike ends after its given cells.
	/// </summary>
	public Tuple<DataCellPosSet> SettleAndGiveBirth ()
	{
		return Tuple.Create(DataCellPosSet.Empty);
	}

	public void SetCells (DataCellSet cells)
	{
		foreach (var cell in cells)
		{
			// Removing first frees the slot, so the assert in AddCell holds when a cell is
			// replaced in place.
			RemoveCell (cell.Pos);
			AddCell (cell);
		}
	}

	GUICell AllocCell (DataCell cell)
	{
		return this.uiCellFactory.AllocCell(cell.type, cell.state);
	}

	void DeallocCell (GUICell cell)
	{
		if (cell != null)
		{
			this.uiCellFactory.DeallocCell(cell);
		}
	}

	/// <summary>
	/// Only the matrix references trade places. SetPosition is not called, so each view keeps its
	/// on-screen position.
	/// </summary>
	public void SwapCell (DataCellPos pos0, DataCellPos pos1)
	{
		var c0 = GetCell (pos0);
		var c1 = GetCell (pos1);
		this.matrix[pos0.row, pos0.col] = c1;
		this.matrix[pos1.row, pos1.col] = c0;
	}

	public void MoveCell (DataCellPos from, DataCellPos to)
	{
		// The destination must be empty. The source slot is left null afterwards.
		Global.Assert(this.matrix[to.row, to.col] == null);
		var cell = this.matrix[from.row, from.col];
		this.matrix[to.row, to.col] = cell;
		this.matrix[from.row, from.col] = null;
	}

	// filter
	public void SetInBoardDarken (bool darken)
	{
		darken_pic.SetActiveEx (darken);
	}

	public void MoveCellsToTop (DataCellPosSet cells, bool toTop)
	{
		foreach (var pos in cells)
		{
			var uiCell = GetCell(pos);
			// This uses Unity's object truth test, so a view that has already been destroyed is
			// skipped as well as a null one.
			if (uiCell)
			{
				uiCell.MoveToTop (toTop);
			}
		}
	}

	// cutin
	public void HideAllCells ()
	{
		foreach (var cell in matrix)
		{
			if (cell != null)
			{
				cell.Hide ();
			}
		}
	}

	/// <summary>
	/// Checks once per frame and stops on the first frame with no moving cell. It ends at once if
	/// nothing is moving.
	/// </summary>
	public IEnumerator WaitCellMove ()
	{
		while (HasMovingCells())
		{
			yield return null;
		}
	}

	public bool HasMovingCells ()
	{
		for (int iR = 0; iR < rowCount; iR++)
		{
			for (int iC = 0; iC < colCount; iC++)
			{
				var uiCell = this.matrix[iR, iC];
				if (uiCell != null && uiCell.IsMoving ())
				{
					return true;
				}
			}
		}
		return false;
	}

	// disappear
	public IEnumerator ShowRemoveAni (DataCellPosSet cells)
	{
		// All listed cells start together. There is one shared wait afterwards, taken from the
		// factory's timing for that animation name, and it runs even when the set is empty.
		foreach (var pos in cells)
		{
			var cell = GetCell(pos);
			if (cell != null)
			{
				cell.PlayBeforeRemoveAni ();
			}
		}
		
		yield return new WaitForSeconds(GetCellAnimationTime(this.uiCellFactory.beforeRemoveAnimationName));
	}

	// appear
	public IEnumerator PlayBoardShowAnimation(DataCellPosSet mask)
	{
		IEnumerable<GUICell> cells;

		// The second test draws a new random value rather than reusing the first one. The order
		// chosen is random, column by column, or row by row.
		if ( Rand.Random() < 0.333)
		{
			cells = ListCellRandom(mask);
		}
		else if (Rand.Random() < 0.5)
		{
			cells = ListCellColumnMajor(mask);
		}
		else
		{
			cells = ListCellRowMajor(mask);
		}

		var anim = this.uiCellFactory.GetRandomShowAnimationName();
		// Cells appear one after another with a 0.01 second gap. The coroutine does not wait for
		// the last cell's animation to finish.
		foreach (var cell in cells)
		{
			cell.gameObject.SetActive(true);
			cell.PlayShowAnimationByName(anim);
			yield return new WaitForSeconds(0.01f);
		}
	}

	public IEnumerator PlayBoardResetAnimation(DataCellPosSet mask)
	{
		// Masked cells are hidden first, so each one stays invisible until its diagonal is
		// reached.
		foreach(var pos in mask)
		{
			var cell = matrix[pos.row, pos.col];
			if (cell != null)
			{
				cell.gameObject.SetActive(false);
			}
		}
		// Starting at 1 means the final wait lasts at least one second, or longer if a cell
		// reports a longer animation time.
		var animTime = 1f;
		var anim = this.uiCellFactory.GetRandomShowAnimationName();
		// 从左下角行主序开始遍历
		for(var i = 0; i < colCount + rowCount - 1; ++i)
		{
			for(var iRow = 0; iRow < rowCount; ++iRow)
			{
				// Step i covers the anti-diagonal where iRow + iCol = i, with iRow counted back
				// from the last row. On a 3x3 board, i = 0 gives (2,0), i = 1 gives (2,1) and
				// (1,0), and i = 4 gives (0,2). That makes 3 + 3 - 1 = 5 steps.
				var iCol = i - iRow;
				if(iCol < 0 || iCol >= colCount)
				{
					continue;
				}
				var col = iCol;
				var row = rowCount - iRow - 1;
				var cell = matrix[row, col];
				if(cell == null || !mask.Contains(row, col))
				{
					continue;
				}
				cell.gameObject.SetActive(true);
				cell.PlayShowAnimationByName(anim);
				animTime = Math.Max(animTime, cell.GetAnimationTime(anim));
			}
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(animTime);
	}

	// hint
	public void PlayHintAnimation(DataCellPosSet cells)
	{
		foreach (var pos in cells)
		{
			var cell = GetCell(pos);
			// Cells without an animator are skipped, so the hint only plays on animated cells.
			if (cell != null && cell.mAnim != null)
			{
				cell.PlayTipAni ();
			}
		}
	}

	public void ClearHintAnimation(DataCellPosSet cells)
	{
		foreach (var pos in cells)
		{
			var cell = GetCell(pos);
			if (cell != null && cell.mAnim != null)
			{
				cell.PlayIdleAni ();
			}
		}
	}

	// utility
	IEnumerable<GUICell> ListCellRowMajor(DataCellPosSet mask)
	{
		// Rows run from the last to the first, and columns run left to right within each row.
		for(var row = rowCount - 1; row >= 0; --row)
		{
			for(var col = 0; col < colCount; ++col)
			{
				if (mask.Contains (row, col) && matrix[row, col] != null)
				{
					yield return matrix[row, col];
				}
			}
		}
	}

	/// <summary>
	/// Columns run left to right, and rows run from the last to the first within each column.
	/// </summary>
	IEnumerable<GUICell> ListCellColumnMajor(DataCellPosSet mask)
	{
		for(var col = 0; col < colCount; ++col)
		{
			for(var row = rowCount - 1; row >= 0; --row)
			{
				if (mask.Contains (row, col) && matrix[row, col] != null)
				{
					yield return matrix[row, col];
				}
			}
		}
	}

	/// <summary>
	/// Shuffles the column-major list, so it holds the same cells, filtered by the same mask, in a
	/// random order.
	/// </summary>
	IEnumerable<GUICell> ListCellRandom(DataCellPosSet mask)
	{
		return Rand.Shuffle(ListCellColumnMajor(mask));
	}

	float GetCellAnimationTime (string aniName)
	{
		return uiCellFactory.GetAnimationTime(aniName);
	}
}
