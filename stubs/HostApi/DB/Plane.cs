// Stand-in for the CAD host's data-model API: Plane.
namespace Autodesk.Revit.DB
{
    public class Plane : Surface
    {
        public XYZ Origin { get; set; } = XYZ.Zero;

        public XYZ Normal { get; set; } = XYZ.BasisZ;

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) => normal.IsZeroLength()
            ? throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The normal is zero.", "normal")
            : new Plane { Normal = normal.Normalize(), Origin = origin };
    }
}
