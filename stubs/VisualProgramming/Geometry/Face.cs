// Stand-in for the visual-programming host's geometry library: Face, a surface's topology with its loops.
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public class Face
    {
        private readonly Surface _surface;

        internal Face(Surface surface, Curve[][] loops)
        {
            _surface = surface;
            Loops = loops.Select((l, i) => new Loop(l, i == 0)).ToArray();
        }

        /// <summary>The outer loop first.</summary>
        public Loop[] Loops { get; }

        public Surface SurfaceGeometry() => _surface;
    }
}
