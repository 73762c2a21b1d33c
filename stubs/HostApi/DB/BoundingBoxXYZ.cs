// Stand-in for the CAD host's data-model API: BoundingBoxXYZ.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ : APIObject
    {
        public bool Enabled { get; set; }

        public XYZ Min { get; set; } = XYZ.Zero;

        public XYZ Max { get; set; } = XYZ.Zero;

        public Transform Transform { get; set; } = Transform.Identity;
    }
}
