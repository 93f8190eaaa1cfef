/*
 * Single-column virtualised list in which a plain vertical layout maps the scroll offset straight
 * to item indices. Each Update frees pooled objects for indices that left the visible range,
 * allocates and binds objects for indices that entered it, and positions all visible items.
 * aliveItems is indexed by data index, and lastBegin..lastEnd is the half-open range that was live
 * after the previous Update; DataChanged empties this range to force a full rebind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix.UI;

public class VerticalList : IUIListBase
{
    public VerticalList(
        /* item instance container */ GameObject container,
        /* clone from */ GameObject prototype,
        /* scroll window rect */   NRect window,
        /* item rect */            NRect item,
        /* window padding */        Margin padding,
        /* column and padding */ Margin itemMargin)
    {
        pool = new GameObjectPool(prototype);
        this.container = container;
        this.padding = padding;
        // Inverted direction places item 0 at the top, with positions falling as the index rises.
        layout = new ScrollLayout(
            (int)window.height / 2, (int)window.center.y,
            (int)item.height / 2, (int)item.center.y,
            ScrollLayout.Direction.InvertOfIndexIncreament, (int)padding.top, (int)padding.bottom, (int)itemMargin.VerticalMax);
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

    public int Scroll
    {
        get { return scroll; }
        set { scroll = value; }
    }

    public int ScrollWindow
    {
        get
        {
            return layout.ScrollWindow;
        }
    }

    public int MaxScroll
    {
        get
        {
            return layout.MaxScroll(Count);
        }
    }

    public float BarPercent
    {
        get
        {
            return layout.BarPercent(Count);
        }
    }

    public float ScrollPercent
    {
        get
        {
            return layout.ScrollPercent(scroll, Count);
        }
        set
        {
            scroll = layout.ToScrollPixel(value, Count);
        }
    }

    /// <summary>
    /// Accepts and ignores a column count, since this list always has one column.
    /// </summary>
    public int Cols
    {
        set
        {
        }
    }

    public void Resize(NRect rect, Margin itemMargin)
    {
        layout.WinCenter = (int)rect.center.y;
        layout.WinExtents = (int)rect.height / 2;
        layout.ItemMargin = (int)itemMargin.VerticalMax;
    }

    public void Update()
    {
        UpdateView();
    }
    
    public void DataChanged()
    {        
        for (int i = lastBegin; i < lastEnd; ++i)
        {
            Delloc(i);
        }
        lastBegin = lastEnd = 0;
    }
    
    private void UpdateView()
    {
        // aliveItems must have Count slots before any index in the visible range is read or
        // written.
        if (aliveItems.Count < Count)
        {
            ListUtil.Resize(aliveItems, Count, null);
        }
        // Only the top and bottom padding apply to a single vertical axis.
        layout.PaddingTop = (int)padding.top;
        layout.PaddingBottom = (int)padding.bottom;
        int begin;
        int end;
        layout.VisibleItems(scroll, Count, lastBegin, lastEnd, out begin, out end);
        // The four loops touch only the difference between the old and new ranges: old 3..8 and
        // new 5..10 free 3 and 4 and allocate 8 and 9.
        for (int i = lastBegin; i < lastEnd && i < begin; ++i)
        {
            Delloc(i);
        }
        for (int i = Math.Max(end, lastBegin); i < lastEnd; ++i)
        {
            Delloc(i);
        }
        for (int i = begin; i < end && i < lastBegin; ++i)
        {
            Alloc(i);
        }
        for (int i = Math.Max(begin, lastEnd); i < end; ++i)
        {
            Alloc(i);
        }
        // Every visible item is repositioned each frame, as in the grid.
        for (int i = begin; i < end; ++i)
        {
            // Items stay at x 0; only the vertical position comes from the layout.
            aliveItems[i].transform.localPosition = new Vector3(0, layout.ItemPos(i), 0);
        }
        // The range is stored so the next Update can compare against it.
        lastBegin = begin;
        lastEnd = end;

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
    /// The bind callback runs after the object is parented and active, and it receives the data
    /// index.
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
    /// Rebinds only slots that hold live objects, without changing which indices are allocated.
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
        // Only the y coordinate is used, and the result is not checked against Count.
        int v = layout.ItemIndex((int)pos.y);
        return v;
    }

    public Vector3 GetItemRelativePosition(int i)
    {
        // This is the same position Update assigns to item i, whether or not that item is live.
        return new Vector3(0, layout.ItemPos(i), 0);
    }

    public Margin Padding
    {
        set { padding = value; }
    }

    // private

    private GameObject container;
    private GameObjectPool pool;
    private ScrollLayout layout;
    private List<GameObject> aliveItems = new List<GameObject>();
    private int scroll;
    private Action<GameObject, int> funcItemBind;
    private int lastBegin;
    private int lastEnd;
    private Margin padding;
}
