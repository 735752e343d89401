/*
 * Orders ranges given as [start, end] arrays by end point, and then by width (end minus start),
 * narrower first. Only elements 0 and 1 are read. Example: [0,3] sorts before [5,10], which sorts
 * before [2,10].
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles
{
    internal class RangeComparator : IComparer<long[]>
    {
        public int Compare(long[] ra, long[] rb)
        {
            long rangeEndPoint1 = ra[1];
            long rangeEndPoint2 = rb[1];
            long rangeWidth1 = ra[1] - ra[0];
            long rangeWidth2 = rb[1] - rb[0];

            if (rangeEndPoint1 < rangeEndPoint2)
            {
                return -1;
            }
            else if (rangeEndPoint1 > rangeEndPoint2)
            {
                return 1;
            }
            else if (rangeWidth1 < rangeWidth2)
            {
                return -1;
            }
            else if (rangeWidth1 > rangeWidth2)
            {
                return 1;
            }
            return 0;
        }
    }
}
