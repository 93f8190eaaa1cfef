/*
 * Virtualised grid that keeps scene objects only for items near the visible window. A bucketed
 * vertical layout works in rows and a plain horizontal layout works in columns. aliveItems holds
 * the live object for each data index, and lastBegin..lastEnd is the half-open index range that
 * was live after the previous Update. Each Update converts that range to rows, asks the vertical
 * layout for the new rows, frees objects leaving the range, takes pooled objects for new indices,
 * binds them, and positions every live item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix.UI;

public class VerticalGrid : IUIListBase
{
    public VerticalGrid(
        GameObject container,
        GameObject prototype,
        int cols,
        /* scroll window rect */   NRect window,
        /* item rect */            NRect item,
        /* window padding */        Margin padding,
        /* column and padding */ Margin itemMargin)
    {
        pool = new GameObjectPool(prototype);
        // At least one column is required, since every index is divided by cols.
        this.cols = Math.Max(cols, 1);
        this.container = container;
        this.padding = padding;
        // Positions fall as the row index rises, so row 0 sits at the top of the window.
        vlayout = new ScrollBucketLayout(
            (int)window.height / 2, (int)window.center.y,
            (int)item.height / 2, (int)item.center.y,
            ScrollLayout.Direction.InvertOfIndexIncreament, (int)padding.top, (int)padding.bottom, (int)itemMargin.VerticalMax);
        // Columns use the same layout type, with left and right passed as its top and bottom
        // paddings.
        hlayout = new ScrollLayout(
            (int)window.width / 2, (int)window.center.x,
            (int)item.width / 2, (int)item.center.x,
            ScrollLayout.Direction.SameAsIndexIncrement, (int)padding.left, (int)padding.right, (int)itemMargin.HorizontalMax);
    }

    public Action<GameObject> OnItemClone
    {
        get
        {
            return pool.OnClone;
        }
        set
        {
            pool.OnClone = value;
        }
    }

    public Action<GameObject, int /* index */> OnItemBind
    {
        set
        {
            funcItemBind = value;
        }
        get
        {
            return funcItemBind;
        }
    }

    public int Count
    {
        get;
        set;
    }

    public int RowCount
    {
        // A partial last row counts as a row: 10 items in 3 columns give 4 rows.
        get { return (int)Math.Ceiling((double)Count / (double)cols); }
    }

    public int Scroll
    {
        get { return scroll; }
        set { scroll = value; }
    }

    public int ScrollWindow
    {
        get
        {
            return vlayout.ScrollWindow;
        }
    }

    public int MaxScroll
    {
        get
        {
            return vlayout.MaxScroll(RowCount);
        }
    }

    public float BarPercent
    {
        get
        {
            return vlayout.BarPercent(RowCount);
        }
    }

    public float ScrollPercent
    {
        get
        {
            return vlayout.ScrollPercent(scroll, RowCount);
        }
        set
        {
            scroll = vlayout.ToScrollPixel(value, RowCount);
        }
    }

    public int Cols
    {
        set
        {
            cols = Math.Max(value, 1);
        }
    }

    public void Resize(NRect rect, Margin itemMargin)
    {
        vlayout.WinCenter = (int)rect.center.y;
        vlayout.WinExtents = (int)rect.height / 2;
        vlayout.ItemMargin = (int)itemMargin.VerticalMax;
        hlayout.WinCenter = (int)rect.center.x;
        hlayout.WinExtents = (int)rect.width / 2;
        hlayout.ItemMargin = (int)itemMargin.HorizontalMax;
    }

    public void Update()
    {        
        UpdateView();
    }

    // change all, normal case

    public void DataChanged()
    {        
        // Frees every live object and empties the range, so the next Update allocates and binds
        // the whole visible range afresh.
        for (int i = lastBegin; i < lastEnd; ++i)
        {
            Delloc(i);
        }
        lastBegin = lastEnd = 0;
    }

    // scroll position or count change

    private void UpdateView()
    {
        if (aliveItems.Count < Count)
        {
            ListUtil.Resize(aliveItems, Count, null);
        }
        // Padding is pushed into both layouts on every update, so a new Padding value applies
        // without a rebuild.
        vlayout.PaddingTop = (int)padding.top;
        vlayout.PaddingBottom = (int)padding.bottom;
        hlayout.PaddingTop = (int)padding.left;
        hlayout.PaddingBottom = (int)padding.right;
        int rowBegin;
        int rowEnd;
        // Converts the previous item range to rows, rounding the end up: lastBegin 7, lastEnd 11
        // and cols 3 give rows 2 to 4.
        vlayout.VisibleItems(scroll, RowCount, lastBegin / cols, lastEnd % cols == 0 ? lastEnd / cols : lastEnd / cols + 1, out rowBegin, out rowEnd);
        int rawBegin = rowBegin * cols;
        // Converts back to item indices, capped at Count for a partial last row: rows 2..4 with
        // cols 3 and Count 10 give 6..10.
        int rawEnd = Math.Min(rowEnd * cols, Count);
        // This loop and the next free indices in the old range that fell before or after the new
        // one.
        for (int i = lastBegin; i < lastEnd && i < rawBegin; ++i)
        {
            Delloc(i);
        }
        for (int i = Math.Max(rawEnd, lastBegin); i < lastEnd; ++i)
        {
            Delloc(i);
        }
        // Only indices that were not already live are allocated. Every item in range is then
        // positioned, as in VerticalList, so items that stay live follow the current layout.
        for (int i = rawBegin; i < rawEnd && i < lastBegin; ++i)
        {
            // alloc new gameobject instance
            Alloc(i);
        }
        for (int i = Math.Max(rawBegin, lastEnd); i < rawEnd; ++i)
        {
            Alloc(i);
        }
        // Index to cell: with cols 3, index 7 is column 1 of row 2.
        for (int i = rawBegin; i < rawEnd; ++i)
        {
            if (aliveItems[i] != null)
            {
                int col = i % cols;
                int row = i / cols;
                aliveItems[i].transform.localPosition = new Vector3(hlayout.ItemPos(col), vlayout.ItemPos(row), 0);
            }
        }
        lastBegin = rawBegin;
        lastEnd = rawEnd;
        ListUtil.Resize(aliveItems, Count, null);

    }

    private void Delloc(int index)
    {
        if (aliveItems[index] != null)
        {
            aliveItems[index].SetActive(false);
            pool.Dealloc(aliveItems[index]);
            aliveItems[index] = null;
        }
    }

    /// <summary>
    /// Takes an object from the pool, records it, parents it under container and shows it before
    /// the bind callback fills it for this index.
    /// </summary>
    private void Alloc(int index)
    {
        GameObject go = pool.Alloc();
        aliveItems[index] = go;
        OUTools.AddChild(container, go);
        go.SetActive(true);
        if (funcItemBind != null)
        {
            funcItemBind(go, index);
        }
    }

    /// <summary>
    /// Rebinds live objects in place, for when item contents change but the count does not.
    /// </summary>
    public void DataItemChanged()
    {
        for (int i = 0; i < aliveItems.Count; ++i)
        {
            if (aliveItems[i] != null && funcItemBind != null)
            {
                funcItemBind(aliveItems[i], i);
            }
        }
    }

    public int GetDataIndexInPosition(Vector2 pos)
    {
        int col = hlayout.ItemIndex((int)pos.x);
        int row = vlayout.ItemIndex((int)pos.y);
        // Only the column is checked here; a position at or past the last column returns -1.
        if (col >= cols)//out side
        {            
            return -1;
        }
        return col + row * cols;
    }

    public Vector3 GetItemRelativePosition(int i)
    {
        int col = i % cols;
        int row = i / cols;
        return new Vector3(hlayout.ItemPos(col), vlayout.ItemPos(row), 0);
    }

    public Margin Padding
    {
        get { return padding; }
        set { padding = value; }
    }

    // private
    
    private GameObject container;
    private GameObjectPool pool;
    private ScrollLayout vlayout;
    private ScrollLayout hlayout;
    private int cols;
    private List<GameObject> aliveItems = new List<GameObject>();
    private int scroll;
    private Action<GameObject, int> funcItemBind;
    /// <summary>
    /// Half-open range of item indices that held live objects after the last Update.
    /// </summary>
    private int lastBegin;
    private int lastEnd;
    private Margin padding;
}
