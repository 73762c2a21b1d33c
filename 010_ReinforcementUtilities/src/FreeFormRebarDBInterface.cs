/*
 * Declares one contract that gives a default interior direction for a single segment of one bar in
 * a Rebar.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ReinforcementUtilities
{
    public interface FreeFormRebarDBInterface
    {
        XYZ GetDefaultInteriorDirForSegment(Rebar rebarTarget, int barIndex, int segmentIndex);
    }
}
