/*
 * Grid that renders items by stamping one prototype into a UICanvas instead of keeping an object
 * per item. For each newly visible index it moves the prototype, binds it with onBind, and draws
 * it. vlayout handles rows and the separator, and hlayout handles columns; scroll values are
 * measured in rows. lastBegin and lastEnd are item indices, and the range only grows, so items
 * already drawn stay on the canvas and only newly exposed items are drawn between
 * BeginIncrementalDraw and EndDraw. DataChanged clears the canvas and resets the range, so the
 * next Update draws the visible set from scratch. The separator is a real GameObject that is moved
 * and relabeled only after its location or text changes.
 */
using UnityEngine;
using System;
using Dravonix.UI;

public class IncrementalDrawVerticalGrid : IUIListBase, IUIListWithSeparator 
{
	private Action<GameObject> onCloneDarw;
	private Action<GameObject, int> onBind;

	private readonly GameObject prototype;
	private readonly GameObject separator;
	private readonly ScrollLayout vlayout;
	private readonly ScrollLayout hlayout;
	private int cols;

	private int scroll;

	private bool needRefreshSeparator;
	private int separatorPos;
	private string separatorText;

	private int lastBegin;
	private int lastEnd;

	private Dravonix.UI.Margin padding;

	private readonly UICanvas canvas;
	public IncrementalDrawVerticalGrid(GameObject prototype, 
	                                   GameObject separator, UICanvas canvas,
	                                   int cols,
	                                   Dravonix.UI.NRect window, 
	                                   Dravonix.UI.NRect item,
	                                   Dravonix.UI.Margin padding,
	                                   Dravonix.UI.Margin itemMargin)
	{
		this.prototype = prototype;
		this.separator = separator;
		// Keeps at least one column, so RowCount and the index math never divide by zero.
		this.cols = (cols > 1) ? cols : 1;
		// Set through the property so needRefreshSeparator starts true; -1 hides the separator.
		this.SeparatorLocation = -1;
		this.padding = padding;
		this.canvas = canvas;

		// Setup the layout properties
		Dravonix.UI.NRect separatorRect = Dravonix.UI.OULayoutUtils.GetNGUIObjectRect(separator);

		vlayout = new ScrollBuckeWithSeparatortLayout((int)window.height / 2, (int)window.center.y,
		                                              (int)item.height / 2, (int)item.center.y,
		                                              (int)separatorRect.height / 2, (int)separatorRect.center.y,
		                                              ScrollLayout.Direction.InvertOfIndexIncreament,
		                                              (int)padding.top, (int)padding.bottom,
		                                              (int)itemMargin.VerticalMax);
		
		// Columns use the left and right padding and the larger horizontal item margin.
		hlayout = new ScrollLayout((int)window.width / 2, (int)window.center.x,
		                                    (int)item.width / 2, (int)item.center.x, 
		                                    ScrollLayout.Direction.SameAsIndexIncrement,
		                                    (int)padding.left, (int)padding.right,
		                                    (int)itemMargin.HorizontalMax);
	}

	public Action<GameObject> OnItemClone
	{
		get
		{
			return onCloneDarw;
		}
		set
		{
			onCloneDarw = value;
		}
	}
	
	public Action<GameObject, int> OnItemBind
	{
		get
		{
			return onBind;
		}
		set
		{
			onBind = value;
		}
	}

	public int Count { get; set; }

	public int RowCount
	{
		get
		{
			// Count 10 with 3 columns gives 4 rows.
			return (int)Math.Ceiling(Count / (double)cols);
		}
		
	}


	public int Scroll
	{ 
		get{return scroll;}
		set{scroll = value;}
	}

	public int ScrollWindow
	{
		get{return vlayout.ScrollWindow;}
	}

	/// <summary>
	/// Scroll metrics are computed over rows, not items.
	/// </summary>
	public int MaxScroll
	{
		get
		{
			return vlayout.MaxScroll(this.RowCount);
		}
	}

	public float BarPercent
	{
		get
		{
			return vlayout.BarPercent(this.RowCount);
		}
	}

	public float ScrollPercent
	{
		get
		{
			return vlayout.ScrollPercent(this.scroll, this.RowCount);
		}
		set 
		{
			this.scroll = vlayout.ToScrollPixel(value, this.RowCount);
		}
	}	

	public int Cols
	{
		set 
		{
			cols = (value > 1) ? value : 1;
		}
	}
	
	public int SeparatorLocation
	{
		set 
		{
			// Any value below -1 is stored as -1.
			separatorPos = (value > -1) ? value : -1;
			needRefreshSeparator = true;
		}
	}
	
	public string SeparatorText
	{
		set
		{
			separatorText = value;
			needRefreshSeparator = true;
		}
	}

	public void Resize(Dravonix.UI.NRect rect, Dravonix.UI.Margin itemMargin)
	{
		this.vlayout.WinCenter = (int)rect.center.y;
		this.vlayout.WinExtents = (int)rect.height / 2;
		this.vlayout.ItemMargin = (int)itemMargin.VerticalMax;

		this.hlayout.WinCenter = (int)rect.center.x;
		this.hlayout.WinExtents = (int)rect.width / 2;
		this.hlayout.ItemMargin = (int)itemMargin.HorizontalMax;

		// New geometry makes the canvas contents stale, so it is cleared.
		this.DataChanged();
	}

	public void DataChanged()
	{
		lastBegin = lastEnd = 0;
		canvas.Clear();
	}
	
	public void DataItemChanged()
	{
		// Individual items can't be redrawn on the canvas, so any item change clears it and the
		// next Update redraws every visible item.
		DataChanged();
	}
	
	public void Update()
	{
		UpdateListView();
		UpdateSeparator();
	}
	
	private void UpdateListView()
	{		
		this.vlayout.PaddingTop = (int)padding.top;
		this.vlayout.PaddingBottom = (int)padding.bottom;

		// hlayout's top and bottom padding carry the left and right padding.
		this.hlayout.PaddingTop = (int)padding.left;
		this.hlayout.PaddingBottom = (int)padding.right;
		this.vlayout.SeparatorLocation = separatorPos;

		int begin, end;

		// The previous item range becomes rows, with begin floored and end rounded up. lastBegin 6
		// and lastEnd 10 with 3 columns give rows 2 to 4.
		vlayout.VisibleItems(scroll, 
		                     RowCount, 
		                     lastBegin / cols,
		                     lastEnd % cols == 0 ? lastEnd / cols : lastEnd / cols + 1,
		                     out begin,
		                     out end);

		// Converts back to items, capping the end at Count: rows [2,5) with 3 columns and Count 13
		// give [6,13).
		int realBegin = begin * cols;
		int realEnd = Math.Min(end * cols, Count);

		// These two checks widen the new range to cover the old one, so nothing already drawn is
		// dropped.
		if (realBegin > lastBegin)
		{
			realBegin = lastBegin;
		}

		if (realEnd < lastEnd)
		{
			realEnd = lastEnd;
		}

		// Counts the items before the old range plus those after it. Going from [6,12) to [3,15)
		// gives 3 + 3 = 6.
		int dirtyCount = (realBegin < realEnd) ? 
		                       (Math.Max(lastBegin - realBegin, 0) + Math.Max(realEnd - lastEnd, 0)) : 
		                                                                                      0;

		if (dirtyCount > 0)
		{
			// The canvas is opened only when at least one new item needs drawing.
			this.canvas.BeginIncrementalDraw();

			for (int i = realBegin; i < realEnd && i < lastBegin; ++i)
			{
				int col = i % cols;
				int row = i / cols;

				// The prototype's position and bound data are overwritten for each index, and the
				// canvas records the state at each DrawGameObject call.
				prototype.transform.localPosition = new Vector3(hlayout.ItemPos(col), vlayout.ItemPos(row));
				if (onBind != null)
				{
					onBind(prototype, i);
				}
				canvas.DrawGameObject(prototype);

			}
			
			for (int i = Math.Max(realBegin, lastEnd); i < realEnd; ++i)
			{
				int col = i % cols;
				int row = i / cols;
				
				prototype.transform.localPosition = new Vector3(hlayout.ItemPos(col), vlayout.ItemPos(row));	
				if (onBind != null)
				{
					onBind(prototype, i);
				}
				canvas.DrawGameObject(prototype);
			}
			
			this.canvas.EndDraw();
		}
		
		// Stores the combined range that is now on the canvas.
		lastBegin = realBegin;
		lastEnd = realEnd;
	}
	
	private void UpdateSeparator()
	{
		if (needRefreshSeparator && separator != null)
		{
			needRefreshSeparator = false;
			
			// The separator is shown only for a location of 0 or more; its label text is updated
			// even while it is hidden.
			separator.SetActive(separatorPos > -1);
			UILabel label = separator.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = separatorText;
			}
			if (separatorPos > -1)
			{	
				// x is the midpoint of the two middle columns: with 4 columns it lies between
				// columns 1 and 2, and with 3 columns both terms are column 1.
				separator.transform.localPosition = new UnityEngine.Vector3((hlayout.ItemPos((cols - 1) / 2) + hlayout.ItemPos(cols / 2)) / 2, 
				                                                            vlayout.SeparatorPos(),
				                                                            0f);
			}
		}
	}

	public int GetDataIndexInPosition(UnityEngine.Vector2 pos)
	{
		int col = hlayout.ItemIndex((int)pos.x);
		int row = vlayout.ItemIndex((int)pos.y);

		// A point past the last column gives -1.
		if (col >= cols)
		{
			return -1;
		}

		// Column 2, row 3 with 4 columns gives index 14.
		return col + row * cols;
	}

	public UnityEngine.Vector3 GetItemRelativePosition(int i)
	{
		int col = i % cols;
		int row = i / cols;
		return new Vector3(hlayout.ItemPos(col), vlayout.ItemPos(row), 0);
	}

	public Dravonix.UI.Margin Padding
	{
		get
		{
			return padding;
		}
		set
		{
			padding = value;
		}
	}
}
