// Stand-in for the CAD host's data-model API: Plane.
namespace Autodesk.Revit.DB
{
    public class Plane : APIObject
    {
        public XYZ Origin { get; set; } = XYZ.Zero;

        public XYZ Normal { get; set; } = XYZ.BasisZ;
    }
}
