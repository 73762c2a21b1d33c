// Stand-in for the visual-programming host's geometry library: PolySurface, surfaces joined into one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public class PolySurface : Surface
    {
        private readonly Surface[] _surfaces;

        private PolySurface(Surface[] surfaces)
        {
            _surfaces = surfaces;
        }

        public static PolySurface ByJoinedSurfaces(IEnumerable<Surface> surfaces) => new PolySurface(surfaces.SelectMany(s => s.Parts).ToArray());

        public Surface[] Surfaces() => _surfaces.ToArray();

        internal override Surface[] Parts => _surfaces;

        public override Face[] Faces => _surfaces.SelectMany(s => s.Faces).ToArray();

        internal override Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector) => new PolySurface(_surfaces.Select(s => (Surface)s.Transform(point, vector)).ToArray());

        public override string ToString() => $"PolySurface(NumberOfSurfaces = {_surfaces.Length})";
    }
}
