/// <summary>
/// Does the same batching as the separator variant, but over the plain layout. When the exact
/// visible range grows past the previous range, the growing side is padded by cli extra items so
/// objects are allocated in chunks, and the range is then clamped to 0..count.
/// </summary>
public class ScrollBucketLayout : ScrollLayout
{
    public ScrollBucketLayout(int winExtents, int winCenter, int itemExtents, int itemCenter, Direction dir, int padding0, int padding1, int itemMargin)
        :
        base(winExtents, winCenter, itemExtents, itemCenter, dir, padding0, padding1, itemMargin)
    {
    }
    // NOTE: via: calculate local data instead of caching all near

    public override void VisibleItems(int scroll, int count, int lastBegin, int lastEnd, out int begin, out int end)
    {
        begin = lastBegin;
        end = lastEnd;
        int localBegin;
        int localEnd;
        base.VisibleItems(scroll, count, lastBegin, lastEnd, out localBegin, out localEnd);
        // First-call example: the previous range is 0..0 and the base range is 2..8, so only the
        // end grew. Begin becomes 2 and end becomes 8 + cli, and items before 2 fall out of the
        // range.
        if (localBegin < lastBegin || localEnd > lastEnd)
        {
            int slice = 2 * itemExtents + itemMargin;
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
        // Padding by cli can push begin below zero or end past count; these clamps pull both back
        // into range.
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
