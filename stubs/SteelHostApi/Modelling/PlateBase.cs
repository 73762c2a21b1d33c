// Stand-in for the steel host's modelling API: PlateBase.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class PlateBase : AtomicElement
    {
        public virtual double Thickness { get; set; } = 10;

        /// <summary>Which side of its plane the plate's thickness lies (0 above, 1 below, 0.5 centred).</summary>
        public double Portioning { get; set; }

        public bool TopIsZPositive { get; set; } = true;

        /// <summary>The plate's normal (z of its coordinate system).</summary>
        public Geometry.Vector3d PlateNormal
        {
            get
            {
                CS.GetCoordSystem(out Geometry.Point3d o, out Geometry.Vector3d x, out Geometry.Vector3d y, out Geometry.Vector3d z);
                return z;
            }
        }

        /// <summary>The outline in the given coordinate system; the flags and context are not used.</summary>
        public virtual Geometry.Polyline3d GetOuterContour(Geometry.Matrix3d cs, bool asExpandedBoundary, bool asBoundaryConnected, Modeler.BodyContext.eBodyContext contextId)
        {
            return new Geometry.Polyline3d();
        }
    }
}
