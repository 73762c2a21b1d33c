// Stand-in for the CAD host's data-model API: ComputationDataFor3DPathSet, what the host hands a 3D-path rebar server.
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class ComputationDataFor3DPathSet : APIObject
    {
        internal XYZ PointToDeterminePositionFromPath { get; set; }

        public XYZ GetPointToDeterminePositionFromPath() => PointToDeterminePositionFromPath;

        /// <summary>The set's path, as the user drew it.</summary>
        internal System.Collections.Generic.List<Curve> Curves { get; } = new System.Collections.Generic.List<Curve>();

        internal XYZ[] TerminationPlaneNormals { get; } = { XYZ.Zero, XYZ.Zero };

        public System.Collections.Generic.IList<Curve> GetCurves() => Curves.ToList();

        public XYZ GetTerminationPlaneNormal(int end) => TerminationPlaneNormals[end];

        public RebarTerminationOrientation TerminationOrientationAtStart { get; set; } = RebarTerminationOrientation.Left;
        public RebarTerminationOrientation TerminationOrientationAtEnd { get; set; } = RebarTerminationOrientation.Left;
        public double TerminationRotationAngleAtStart { get; set; }
        public double TerminationRotationAngleAtEnd { get; set; }
    }
}
