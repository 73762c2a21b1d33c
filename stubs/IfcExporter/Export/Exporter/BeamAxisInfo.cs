// Stand-in for the IFC exporter library: BeamAxisInfo, a beam's axis and its local coordinate system.
using Autodesk.Revit.DB;

namespace Revit.IFC.Export.Exporter
{
    public class BeamAxisInfo
    {
        public Curve Axis { get; set; }

        public XYZ AxisDirection { get; set; }

        public Transform LCSAsTransform { get; set; }
    }
}
