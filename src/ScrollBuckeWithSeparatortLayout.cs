/// <summary>
/// Batches growth of the visible range for a separator-aware layout. It takes the separator
/// layout's exact visible range and, when that range reaches past the previous one, extends it by
/// one window's worth of items on the side that grew; otherwise it keeps the previous range. The
/// result is then clamped to 0..count.
/// </summary>
public class ScrollBuckeWithSeparatortLayout : ScrollSeparatorLayout
{
    public ScrollBuckeWithSeparatortLayout(int winExtents, int winCenter, int itemExtents, int itemCenter, int separatorExtents, int separatorCenter, ScrollLayout.Direction dir, int padding0, int padding1, int itemMargin)
        :
        base(winExtents, winCenter, itemExtents, itemCenter, separatorExtents, separatorCenter, dir, padding0, padding1, itemMargin)
    {
    }
    public override void VisibleItems(int scroll, int count, int lastBegin, int lastEnd, out int begin, out int end)
    {
        begin = lastBegin;
        end = lastEnd;
        int localBegin;
        int localEnd;
        base.VisibleItems(scroll, count, lastBegin, lastEnd, out localBegin, out localEnd);
        // Nothing is widened while the exact range stays inside the previous one, so objects that
        // are already live are kept.
        if (localBegin < lastBegin || localEnd > lastEnd)
        {
            // NOTE: separatorExtents ignore
            int slice = 2 * itemExtents + itemMargin;
            // Example: WinExtents 300, itemExtents 50 and itemMargin 10 give slice 110, so cli is
            // 600 / 110 = 5.
            int cli = slice > 0 ? WinExtents * 2 / slice : 0; // item count per clip
            if (localBegin < lastBegin && localEnd > lastEnd)
            {
                begin = localBegin - cli;
                end = localEnd + cli;
            }
            else
            {
                if (localBegin < lastBegin)
                {
                    begin = localBegin - cli;
                    end = localEnd;
                }
                if (localEnd > lastEnd)
                {
                    begin = localBegin;
                    end = localEnd + cli;
                }
            }
        }
        if (begin < 0)
        {
            begin = 0;
        }
        if (end < 0)
        {
            end = 0;
        }
        if (begin > count)
        {
            begin = count;
        }
        if (end > count)
        {
            end = count;
        }
    }
}
