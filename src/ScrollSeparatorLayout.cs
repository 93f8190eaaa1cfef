/*
 * Extends the one-axis layout with a single separator gap of 2 * separatorExtents, placed before
 * item index SeparatorLocation; a negative SeparatorLocation disables it. Items at or after that
 * index are shifted by the gap, the visible range and the inverse mapping subtract it, and the
 * scroll range grows by it.
 */
using System;
using System.Linq;

public class ScrollSeparatorLayout : ScrollLayout
{
    protected int separatorExtents;
    protected int separatorCenter;
    public ScrollSeparatorLayout(
        int winExtents, int winCenter, 
        int itemExtents, int itemCenter, 
        int separatorExtents, int separatorCenter,
        Direction dir, int padding0, int padding1, int itemMargin)
        :
        base(winExtents, winCenter, itemExtents, itemCenter, dir, padding0, padding1, itemMargin)
    {
        // Stored without the clamping that the base applies to its extents.
        this.separatorExtents = separatorExtents;
        this.separatorCenter = separatorCenter;
    }

    public override void VisibleItems( int scroll,int count,int lastBegin,int lastEnd,out int begin,out int end)
    {
        begin = end = 0;
        if (count <= 0)
        {
            return;
        }

        // NOTE: windows is large enough to contain one item
        int winExtents2 = 2 * winExtents;
        int itemExtents2 = 2 * itemExtents + itemMargin;
        int first = itemExtents > 0 ? (scroll - FixedPadding0) / (itemExtents2) : 0;
        int last = itemExtents > 0 ? (scroll - FixedPadding0 + winExtents2) / (itemExtents2) : count - 1;

        // The gap only matters when it lies before the last visible index. first is recomputed
        // only if the gap also lies before it, since items ahead of the gap are otherwise
        // unaffected.
        if (SeparatorLocation > -1 && SeparatorLocation < last)
        {
            if (SeparatorLocation < first)
            {
                first = itemExtents > 0 ? (scroll - FixedPadding0 - 2 * separatorExtents) / (itemExtents2) : 0;
            }
            last = itemExtents > 0 ? (scroll - FixedPadding0 + winExtents2 - 2 * separatorExtents) / (itemExtents2) : count - 1;
            if (first >= count || last < 0)
            {
                return;
            }
        }
        begin = Math.Max(first, 0);
        end = Math.Min(last + 1, count);
    }

    public override int ItemPos(int index)
    {
        return winCenter - itemCenter + direction * (-winExtents + FixedPadding0 + (2 * index + 1) * itemExtents + index * itemMargin +
            (SeparatorLocation > -1 && index >= SeparatorLocation ? 2 * separatorExtents : 0));
    }

    public override int ItemIndex(int pos)
    {
        int ret = ((pos - winCenter + itemCenter) / direction + winExtents - FixedPadding0) /
            (2 * itemExtents + itemMargin);
        // This is a first estimate that ignores the gap; if it lands at or past the separator, the
        // index is recomputed with the gap removed.
        if (SeparatorLocation > -1 && ret >= SeparatorLocation)
        {
            ret = ((pos - winCenter + itemCenter) / direction + winExtents - FixedPadding0 - 2 * separatorExtents) /
            (2 * itemExtents + itemMargin);
        }
        return ret;
    }

    public override int MaxScroll(int count)
    {
        return Math.Max(2 * count * itemExtents + (count - 1) * itemMargin - 2 * winExtents 
            + FixedPadding0 + FixedPadding1 + (SeparatorLocation > -1 ? 2 * separatorExtents : 0), 0);
    }

    public override int SeparatorPos()
    {
        if (SeparatorLocation < 0)
        {
            return 0;
        }
        // Measures the offset up to the leading edge of item SeparatorLocation, without the half
        // item, then shifts from winCenter by separatorExtents. With no separator it returns 0.
        return winCenter - separatorExtents + direction * (-winExtents + FixedPadding0 +
            2 * SeparatorLocation * itemExtents + SeparatorLocation * itemMargin);
    }
}
