// Stand-in for the CAD host's data-model API: Surface, the base of the analytic surfaces.
namespace Autodesk.Revit.DB
{
    public abstract class Surface : APIObject
    {
        /// <summary>The point's coordinates on the surface and its distance from it.</summary>
        public abstract void Project(XYZ point, out UV uv, out double distance);

        /// <summary>True for the same surface.</summary>
        public virtual bool IsCoincidentWith(Surface other) => ReferenceEquals(this, other);
    }
}
