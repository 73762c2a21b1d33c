/*
 * Groups one bar's plane frame, intersection segments, ordered curve loop and hook normal into a
 * single value.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace FreeFormRebar
{
    public struct BarData
    {
        public XYZ planeOrigin;
        public XYZ planeNormal;
        public XYZ planeXaxis;
        public XYZ planeYaxis;
        public List<IntersectionInfo> barSegments;
        public CurveLoop orderedLoop;
        public XYZ hookNormal;
    }
}
