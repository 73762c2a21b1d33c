namespace FreeFormRebar;
using Autodesk.Revit.DB;
using System.Collections.Generic;

/// <summary>
/// Represents final Stirrup Bar (separate source curves Loop)
/// </summary>
public class SelfIntersectStirrup
{
    /// <summary>
    /// List of Bar Curve segments with Start, End and Middle parameters
    /// </summary>
    public List<IntersectionInfo> Bar;
    bool bIsValid;

    /// <summary>
    /// constructor for Shape Editor work, for Stirrup Bars.
    /// </summary>
    /// <param name="inputBar"></param>
    /// <param name="iEnd"></param>
    /// <param name="ray"></param>
    /// <param name="barDiam"></param>
    public SelfIntersectStirrup(IList<IntersectionInfo> inputBar, int iEnd, Curve ray, double barDiam)
    {
        // copy original, we will modify it
        Bar = new List<IntersectionInfo>( inputBar );
        // The opposite end is trimmed back to the self-intersection after iEnd has been extended
        // to it.
        int nEnd = (iEnd == 0 ) ? 1 : 0;

        // find intersection
        if (!BarGeomUtil.FindSelfIntersection(Bar, iEnd, ray, true, out XYZ pointSelfInt, out int idxSelfIntersect)) return;

        // iEnd 0 extends the first segment; any other value extends the last.
        int extIdx = (iEnd == 0) ? 0 : Bar.Count - 1;
        if (!BarGeomUtil.DoExtend(Bar, Bar[extIdx].CurveTrf, pointSelfInt, iEnd, barDiam, ref idxSelfIntersect)) return;

        // Removal may change Bar.Count, so the trim index must be computed afterwards.
        BarGeomUtil.RemoveToIdx(Bar, idxSelfIntersect, nEnd);

        extIdx = (nEnd == 0) ? 0 : Bar.Count - 1;
        if (!BarGeomUtil.DoTrim(Bar, Bar[extIdx].CurveTrf, pointSelfInt, nEnd, barDiam)) return;

        // Stays false whenever any earlier step returns early, so callers must check isValid
        // before using Bar.
        bIsValid = BarGeomUtil.IsStirrupConvex(Bar);

    }

    public bool isValid()
    {
        return bIsValid;
    }
}
