/*
 * Computes overlap and subtraction of inclusive ranges. RangeDifference calls RangesCollide first:
 * with no overlap it returns fullRange unchanged, when range covers fullRange it returns an empty
 * list, and otherwise it returns the pieces of fullRange that lie before and after range.
 */
using System.Collections.Generic;
using Calnevel.Downloader.Business.Contract;

namespace Calnevel.Downloader.Business.Utils
{
    public class DownloadRangeHelper
    {
        public bool RangesCollide(DownloadRange range1, DownloadRange range2)
        {
            // Both ends are inclusive, so ranges that only touch, such as 0..10 and 10..20, count
            // as colliding.
            return (range1.Start <= range2.End) && !(range2.Start > range1.End);
        }

        public List<DownloadRange> RangeDifference(DownloadRange fullRange, DownloadRange range)
        {
            List<DownloadRange> resultRanges = new List<DownloadRange>();
            if (!RangesCollide(fullRange, range))
            {
                resultRanges.Add(fullRange);
                return resultRanges;
            }

            if ((fullRange.Start >= range.Start) && (fullRange.End <= range.End))
            {
                return resultRanges;
            }

            if (fullRange.Start < range.Start)
            {
                // Each piece is built from its first position and the count of positions it spans.
                // For full 0..99 minus 20..49 this gives (0, 20) here and (50, 50) below.
                resultRanges.Add(new DownloadRange(fullRange.Start, (range.Start - fullRange.Start) ));
            }

            if (fullRange.End > range.End)
            {
                resultRanges.Add(new DownloadRange((range.End + 1), (fullRange.End - range.End)));
            }

            return resultRanges;
        }
    }
}
