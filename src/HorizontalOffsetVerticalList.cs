/*
 * Virtualized vertical list that keeps pooled GameObjects only for items in the visible range,
 * parented under a container. Each item's x is bent by an offset function of its y. ScrollLayout
 * supplies the visible index range and the y positions. Update compares the new range with the
 * last [lastBegin, lastEnd): it frees items that left, allocates items that entered, and then
 * repositions every visible item. aliveItems is indexed by data index and holds null outside the
 * visible range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dravonix.UI;

public class HorizontalOffsetVerticalList: IUIListBase 
{
	private readonly GameObjectPool pool;
	private readonly GameObject container;

	private readonly ScrollLayout layout;
	private Dravonix.UI.Margin padding;

	private int scroll;

	private readonly List<GameObject> aliveItems = new List<GameObject>();
	private Action<GameObject, int> funcItemBind;

	private int lastBegin;
    private int lastEnd;

	private float maxOffset;
	private Func<float, float> offsetFunc;

	public HorizontalOffsetVerticalList(GameObject container, GameObject prototype, Dravonix.UI.NRect window, Dravonix.UI.NRect item, Dravonix.UI.Margin padding, Dravonix.UI.Margin itemMargin, HorizontalOffsetConfig offsetConfig)
	{
		// The horizontal bend is the configured function scaled by maxOffset.
		this.maxOffset = offsetConfig.maxOffset;

		switch (offsetConfig.func)
		{
		case OffsetFunction.Cosine:
			offsetFunc = CosineOffset;
			break;
		}


		this.pool = new GameObjectPool(prototype);	
		this.container = container;
		this.padding = padding;
		// Window and item extents and centers are truncated to int. Item spacing is the larger of
		// itemMargin's top and bottom.
		this.layout = new ScrollLayout((int)window.height / 2, (int)window.center.y,
		                               (int)item.height / 2, (int)item.center.y,
		                               ScrollLayout.Direction.InvertOfIndexIncreament,
		                               (int)padding.top, (int)padding.bottom,
		                               (int)itemMargin.VerticalMax);
	}

	public Action<GameObject> OnItemClone
	{
		get{return pool.OnClone;}
		set{pool.OnClone = value;}
	}
	
	public Action<GameObject, int> OnItemBind
	{
		get{return funcItemBind;}
		set{funcItemBind = value;}
	}

	public int Count { get; set; }

	public int Scroll
	{ 
		get{return scroll;}
		set{scroll = value;}
	}
	
	public int ScrollWindow
	{
		get{return layout.ScrollWindow;}
	}

	public int MaxScroll
	{
		get
		{
			return layout.MaxScroll(this.Count);
		}
	}
	
	public float BarPercent
	{
		get
		{
			return layout.BarPercent(this.Count);
		}
	}
	
	public float ScrollPercent
	{
		get
		{
			return layout.ScrollPercent(this.scroll, this.Count);
		}
		set 
		{
			// The layout converts the percentage into a pixel scroll for the current Count.
			this.scroll = layout.ToScrollPixel(value, this.Count);
		}
	}

	/// <summary>
	/// Only the layout changes here; allocated items are moved on the next Update.
	/// </summary>
	public void Resize(Dravonix.UI.NRect rect, Dravonix.UI.Margin itemMargin)
	{
		this.layout.WinCenter = (int)rect.center.y;
		this.layout.WinExtents = (int)rect.height / 2;
		this.layout.ItemMargin = (int)itemMargin.VerticalMax;
	}

	public int Cols
	{
		set 
		{
			// Not implemented
		}
	}
	
	public void Update()
	{
		UpdateView();
	}
	
	public void DataChanged()
	{
		
		// Returns every visible item to the pool. Resetting the range to empty makes the next
		// UpdateView allocate and bind the whole visible range again.
		for (int i = lastBegin; i < lastEnd; ++i)
		{
			Delloc(i);
		}
		
		lastBegin = lastEnd = 0;
	}

	private void UpdateView()
	{
		// Pads with nulls so every index below Count can be written before Alloc or Delloc touch
		// it.
		if (aliveItems.Count < this.Count)
		{
			ListUtil.Resize(aliveItems, this.Count, null);
		}

		this.layout.PaddingTop = (int)padding.top;
		this.layout.PaddingBottom = (int)padding.bottom;

		int begin, end;
		// The layout receives the previous range and returns the new [begin, end).
		layout.VisibleItems(scroll, Count, lastBegin, lastEnd, out begin, out end);

		// These two loops free old indices below begin or at or above end; the next two allocate
		// new indices below lastBegin or at or above lastEnd. Going from [3,8) to [5,10) frees 3
		// and 4, allocates 8 and 9, and keeps 5 to 7.
		for (int i = lastBegin; i < lastEnd && i < begin; ++i)
		{
			Delloc(i);
		}
		
		for (int i = System.Math.Max(end, lastBegin); i < lastEnd; ++i)
		{
			Delloc(i);
		}
		
		for (int i = begin; i < end && i < lastBegin; ++i)
		{
			Alloc(i);
		}
		
		for (int i = System.Math.Max(begin, lastEnd); i < end; ++i)
		{
			Alloc(i);
		}

		for (int i = begin; i < end; ++i)
		{
			int pos = this.layout.ItemPos(i);
			int maxPos = this.layout.WinExtents * 2;
			// Position is normalized by the window height. CosineOffset maps 0 to 1 and 0.5 to -1,
			// so with maxOffset 20 an item at y 0 shifts by 20.
			float offset = this.maxOffset * this.offsetFunc(pos / (float)maxPos);
			this.aliveItems[i].transform.localPosition = new Vector3(offset, pos, 0);
		}

		lastBegin = begin;
		lastEnd = end;
		
		// Sets aliveItems to exactly Count entries.
		ListUtil.Resize(aliveItems, Count, null);
	}

	private void Delloc(int index)
	{
		// Deactivates the item before pooling it. The pool's default OnDelloc also deactivates it.
		aliveItems[index].SetActive(false);
		pool.Dealloc(aliveItems[index]);
		aliveItems[index] = null;
	}

	private void Alloc(int index)
	{
		GameObject go = pool.Alloc();
		aliveItems[index] = go;
		// Reparents the item without changing its local transform and copies the container's
		// layer, then activates it and binds it with its data index.
		OUTools.AddChild(container, go);
		go.SetActive(true);
		if (funcItemBind != null)
		{
			funcItemBind(go, index);
		}
	}	



	public static float CosineOffset(float f)
	{
		return 2f * UnityEngine.Mathf.Cos(f * UnityEngine.Mathf.PI) - 1f;
	}
	
	public void DataItemChanged()
	{
		// Rebinds every allocated item in place without changing what is allocated.
		for (int i = 0; i < aliveItems.Count; ++i)
		{
			if (aliveItems[i] != null && funcItemBind != null)
			{
				funcItemBind(aliveItems[i], i);
			}
		}
	}
	
	public int GetDataIndexInPosition(UnityEngine.Vector2 pos)
	{
		// Only the y coordinate is used.
		return layout.ItemIndex((int)pos.y);
	}
	
	public UnityEngine.Vector3 GetItemRelativePosition(int i)
	{
		// Same formula as UpdateView, so the reported position matches where the item is placed.
		int pos = this.layout.ItemPos(i);
		int maxPos = this.layout.WinExtents * 2;
		float offset = this.maxOffset * this.offsetFunc(pos / (float)maxPos);
		
		return new UnityEngine.Vector3(offset, pos, 0);
	}

	public Dravonix.UI.Margin Padding
	{
		// Read into the layout at the start of each UpdateView.
		set{padding = value;}
	}


	[Serializable]
	public class HorizontalOffsetConfig
	{
		public OffsetFunction func;
		public float maxOffset;
	}

	public enum OffsetFunction
	{
		Cosine,
	}


}
