// Stand-in for the CAD host's data-model API: Opening, a cut through a host: a rectangle (two corners) or a loop of curves.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Opening : Element
    {
        public bool IsRectBoundary => BoundaryRect != null;

        /// <summary>The rectangle's corners, when it is a rectangle.</summary>
        public IList<XYZ> BoundaryRect { get; set; }

        public CurveArray BoundaryCurves { get; set; } = new CurveArray();

        /// <summary>The element the opening is cut in.</summary>
        public Element Host { get; set; }
    }
}
