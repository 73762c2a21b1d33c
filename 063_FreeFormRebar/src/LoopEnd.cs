namespace FreeFormRebar;
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

/// <summary>
/// Represents end of Single Loop (Arc or Line) for Angular SegmentMode
/// </summary>
public class LoopEnd
{
    /// <summary>
    /// Angle from reference point in Layout plane. 
    /// Used for calculations of continuous Plane Segmentation.
    /// </summary>
    public double Angle;
    /// <summary>
    /// Anchor Point of RebarConstraint. 
    /// Used for calculations of continuous Plane Segmentation.
    /// </summary>
    public XYZ Point;
    /// <summary>
    /// Set only by FlipEnd, so it tells whether endIdx still holds the index the loop end was
    /// created with.
    /// </summary>
    public bool WasFlipped;
    /// <summary>
    /// Stays -1 only if a constructor is given -1; both constructors overwrite it.
    /// </summary>
    public int LoopIdx = -1;
    public int endIdx = -1;

    /// <summary>
    /// constructor for CreateByAngleLoopEnds.
    /// Angular SegmentMode Constructor.
    /// </summary>
    /// <param name="lIdx"></param>
    /// <param name="iEnd"></param>
    /// <param name="angl"></param>
    public LoopEnd(int lIdx, int iEnd, double angl)
    {
        // This constructor leaves Point null, so Angle is the only position data for an angular
        // loop end.
        LoopIdx = lIdx;
        endIdx = iEnd;
        Angle = angl;
    }
    /// <summary>
    /// constructor for CreateByIntersectionLoopEnds.
    /// Intersection SegmentMode Constructor.
    /// </summary>
    /// <param name="lIdx"></param>
    /// <param name="iEnd"></param>
    /// <param name="point"></param>
    public LoopEnd(int lIdx, int iEnd, XYZ point)
    {
        // This constructor leaves Angle at zero, so only Point carries position for an
        // intersection loop end.
        LoopIdx = lIdx;
        endIdx = iEnd;
        Point = point;
    }

    /// <summary>
    /// Change end-index of FreeFormConstraint (i.e. from 1 to 2 and vice versa).
    /// </summary>
    public void FlipEnd()
    {
        // Any value other than 0, including the initial -1, becomes 0, so flipping twice does not
        // always restore the old index.
        endIdx = endIdx == 0 ? 1 : 0;
        WasFlipped = true;
    }

    /// <summary>
    /// Used in sorting loop ends, we want to put first that one that is ahead in list
    /// that represent main free form constraint.
    /// </summary>
    /// <param name="mainLoop">index of free form constraint where rebar is created</param>
    /// <returns></returns>
    public bool ShouldBeFirst(int mainLoop)
    {
        // True only for ends of the main constraint loop; every other loop gives false, so it
        // cannot order two non-main ends.
        if (LoopIdx == mainLoop) return true;
        return false;
    }
}
