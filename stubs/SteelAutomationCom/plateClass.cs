// Stand-in for the steel automation COM library: a plate of the in-memory model (a polygon in the plane of its CS, and a thickness).
using System.Collections.Generic;
using System.Linq;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class plateClass : AstObject, plate
    {
        public plateClass(AugPolygon3d contour, double thickness) : base(eClassType.kPlateClass)
        {
            Contour = contour;
            Thickness = thickness;
        }

        public AugPolygon3d Contour { get; }
        public double Thickness { get; }
        public List<AstObject> Features { get; } = new List<AstObject>();

        public PlateContourNotch addPlateContourNotch(Role role, int side, AugPolygon3d contour)
        {
            var copy = new AugPolygon3dClass();
            foreach (var v in contour.Vertices) copy.AppendVertex(v);
            return AddFeature(new PlateContourNotch(copy, 0) { Role = role });
        }

        public PlateContourNotch addPlateCircularContourNotch(Role role, int side, IVector3d normal, IPoint3d centre, double radius)
        {
            var c = new AugPolygon3dClass();
            c.AppendVertex((Point3d)centre);
            return AddFeature(new PlateContourNotch(c, radius) { Role = role });
        }

        public PlateFillet addFillet(double radius, eFilletTypes kind, int corner) => AddFeature(new PlateFillet(radius, kind, corner));

        private T AddFeature<T>(T feature) where T : AstObject
        {
            feature.Owner = this;
            Features.Add(feature);
            return Model != null ? Model.Add(feature) : feature;
        }

        public override string Describe() =>
            $"plate t={Thickness} ({Role?.Name}) corners {string.Join(" ", Contour.Vertices.Select(v => v.ToString()))}";
    }
}
