/*
 * Integer layout math for one axis of a scrolling list, with no scene objects involved. Sizes are
 * half extents, so one item step is 2 * itemExtents + itemMargin. From that it derives which
 * indices a scroll offset shows, where an index sits relative to the window centre, the inverse
 * mapping, and the scroll range and bar fractions. Paddings are capped at winExtents when read,
 * and subclasses override the visible range, position and range formulas.
 */
using System;
using System.Linq;
using UnityEngine;

public class ScrollLayout
{
    /// <summary>
    /// X and Y reuse the values 0 and 1, so X behaves as SameAsIndexIncrement and Y as
    /// InvertOfIndexIncreament.
    /// </summary>
    public enum Direction
    {
        SameAsIndexIncrement = 0,

        //             0
        //             -
        //             -
        //             -
        //        500-----500
        //
        // index0-----300-----index1.........
        //
        // logical index:    0,       1
        // screen position:  300,     500

        InvertOfIndexIncreament = 1,

        //        500     ------0     
        //        500     ------300
        //        -
        //        -
        //        0
        // index0-----index1..........
        // 
        // logical index:    0, 1
        // screen position:: 0, 300,

        X = 0,
        Y = 1,
    }
    //
    // layout vertically
    //
    // * ScrollLayout doesn't care about the real object, only provides visible items index

    protected int winExtents;   // which can contain visible items
    protected int winCenter;    // screen position of window's center

    protected int itemExtents;  // half item size (height for vertical layout)
    protected int itemCenter;   // item's center position in real object

    protected int padding0;     // space before first item
    protected int padding1;     // space after last item

    protected int itemMargin;   // space between items

    protected int direction;    // come from Direction.SameAsIndexIncrement: 1, else: -1

    public ScrollLayout(
        int winExtents,
        int winCenter,
        int itemExtents,
        int itemCenter,
        Direction dir,
        int padding0,
        int padding1,
        int itemMargin)
    {
        this.winExtents = Math.Max(winExtents, 0);
        this.winCenter = winCenter;
        this.itemExtents = Math.Max(itemExtents, 0);
        this.itemCenter = itemCenter;
        this.padding0 = Math.Max(padding0, 0);
        this.padding1 = Math.Max(padding1, 0);
        this.itemMargin = itemMargin;
        // Every value other than 0, including Y, yields -1, which flips ItemPos so that positions
        // fall as the index rises.
        direction = dir == Direction.SameAsIndexIncrement ? 1 : -1;


    }

    public virtual int WinExtents
    {
        get { return winExtents; }
        set 
        {   // NOTE: validate data
            winExtents = Math.Max(value, 0);
        }
    }

    public int WinCenter
    {
        get { return winCenter; }
        set
        {
            winCenter = value;
        }
    }

    public int ItemExtents
    {
        get { return itemExtents; }
        set
        {   // NOTE: validate data
            itemExtents = Math.Max(value, 0);
        }
    }

    public int ItemCenter
    {
        get { return itemCenter; }
        set
        {
            itemCenter = value;
        }
    }

    public int ItemMargin
    {
        get { return itemMargin; }
        set 
        {
            itemMargin = value;
        }
    }

    /// <summary>
    /// The padding setters store the value as given; the effective padding is capped at winExtents
    /// by FixedPadding0 and FixedPadding1.
    /// </summary>
    public int PaddingTop
    {
        get { return padding0; }
        set 
        {
            padding0 = value;
        }
    }

    public int PaddingBottom
    {
        get { return padding1; }
        set
        {
            padding1 = value;
        }
    }

    /// <summary>
    /// As an int auto-property this defaults to 0; the base layout never reads it, and only the
    /// separator subclass does.
    /// </summary>
    public int SeparatorLocation
    {
        get; set;
    }

    //change to define virtual can override it by subclass
    public virtual void VisibleItems(
        int scroll,
        int count,
        int lastBegin,
        int lastEnd,
        out int begin,
        out int end)
    {
        // lastBegin and lastEnd are not used here; they exist for subclasses that widen the range
        // from the previous one.
        begin = end = 0;
        if (count <= 0)
        {
            return;
        }

        // NOTE: windows is large enough to contain one item
        int winExtents2 = 2 * winExtents;
        int itemExtents2 = 2 * itemExtents + itemMargin;
        // Example: winExtents 300, itemExtents 50, itemMargin 10, no padding and scroll 250 give
        // step 110, first 2 and last 850 / 110 = 7, so the range is 2..min(8, count). With
        // itemExtents 0, every item counts as visible.
        int first = itemExtents > 0 ? (scroll - FixedPadding0) / (itemExtents2) : 0;
        int last = itemExtents > 0 ? (scroll - FixedPadding0 + winExtents2) / (itemExtents2) : count - 1;
        if (first >= count || last < 0)
        {
            return;
        }
        begin = Math.Max(first, 0);
        end = Math.Min(last + 1, count);
    }

    // gain x, y of item by index, relative to center of the window

    public virtual int ItemPos(int index)
    {
        // Example with winCenter 0, itemCenter 0, winExtents 300, itemExtents 50, margin 10, no
        // padding and inverted direction: index 0 sits at 250 and index 1 at 140, so item 0
        // touches the window's top edge.
        return winCenter - itemCenter + direction * (- winExtents + FixedPadding0 + (2 * index + 1) * itemExtents + index * itemMargin);
    }

    public virtual int SeparatorPos()
    {
        return 0;
    }

    public virtual int ItemIndex(int pos)
    {
        // Inverse of ItemPos using integer division: with the same numbers, 250 maps to 50 / 110 =
        // 0 and 140 maps to 160 / 110 = 1.
        return ((pos - winCenter + itemCenter) / direction + winExtents - FixedPadding0) / (2 * itemExtents + itemMargin);
    }

    public int ItemSize
    {
        get { return itemExtents; }
    }

    public virtual int MaxScroll(int count)
    {
        // Total content length minus the window, floored at 0. With 10 items of the sizes above it
        // is 1000 + 90 - 600 = 490.
        return Math.Max(2 * count * itemExtents + (count - 1) * itemMargin - 2 * winExtents + FixedPadding0 + FixedPadding1, 0);
    }

    public int ScrollWindow
    {
        get { return 2 * winExtents - FixedPadding0 - FixedPadding1; }
    }

    public float BarPercent(int count)
    {
        int win = ScrollWindow;
        int max = MaxScroll(count);
        // Visible share of the whole content, for example 600 / (600 + 490), which is about 0.55;
        // a zero window yields 0.
        return win == 0 ? 0f : (float)win / (float)(win + max);
    }

    public float ScrollPercent(int scroll, int count)
    {
        int max = MaxScroll(count);
        return max == 0 ? 0f : (float)scroll / (float)max;
    }

    public int ToScrollPixel(float percent, int count)
    {
        int target = MaxScroll(count);
        // Inverse of ScrollPercent, truncated to whole pixels.
        return (int)(percent * target);
    }

    protected int FixedPadding0
    {
        get
        {
            // Caps padding at winExtents so that padding alone cannot exceed half the window.
            return padding0 <= winExtents ? padding0 : winExtents;
        }
    }

    protected int FixedPadding1
    {
        get
        {
            return padding1 <= winExtents ? padding1 : winExtents;
        }
    }
}
