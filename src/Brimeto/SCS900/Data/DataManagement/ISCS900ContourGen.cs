/*
 * Describes contour generation over a TIN: a tin file is opened, contours are generated either by
 * a distance interval or by an interval count, each with a bold increment, and the contours and
 * edge lines are filled into caller-supplied lists. The minimum and maximum elevation can be read,
 * HasValidElev reports whether they are valid, and Reset is available.
 */
using System.Collections.Generic;
using Brimeto.SCS900.Framework.Map;


namespace Brimeto.SCS900.Data.DataManagement
{   
    public interface ISCS900ContourGen
    {
        void OpenTTM(SCS900TinFile tinFile);
        void GetContours(List<IMapPolyLine> contours);
        void GetEdgeLines(List<IMapPolyLine> edges);
        void Reset();
        double GetMinElev();
        double GetMaxElev();

        bool HasValidElev();
        bool GenerateContoursByDistance(double dDistInterval, byte cBoldInc);
        bool GenerateContoursByCount(byte nIntervalCount, byte cBoldInc);
    }
}
