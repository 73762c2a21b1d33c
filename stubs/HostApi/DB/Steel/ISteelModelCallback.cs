// Stand-in for the CAD host's data-model API: ISteelModelCallback, what the host asks of the steel fabrication model link (the members it calls).
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Steel
{
    public interface ISteelModelCallback
    {
        /// <summary>The cutting planes of the features that shorten the fabrication beam of the element.</summary>
        void GetBeamModifiersGeometry(Document doc, ElementId id, out IList<Plane> planes);

        /// <summary>The beam's frame (in feet) and the intervals its contour notches and holes remove, in that frame.</summary>
        void GetBeamContourCutVoidIntervals(Document doc, ElementId id, out XYZ beamStartOut, out XYZ beamDirOut,
            out XYZ beamYAxisOut, out XYZ beamZAxisOut, out IList<SteelBeamVoidInterval> voidIntervals);
    }
}
