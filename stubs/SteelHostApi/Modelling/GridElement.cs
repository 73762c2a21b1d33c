// Stand-in for the steel host's modelling API: GridElement.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class GridElement
    {
        public enum eLocation
        {
            kStart,
            kEnd
        }

        public GridElement(Geometry.Point3d start, Geometry.Point3d end, string text)
        {
            Start = new Geometry.Point3d(start);
            End = new Geometry.Point3d(end);
            Text = text;
        }

        public Geometry.Point3d Start { get; }
        public Geometry.Point3d End { get; }
        public string Text { get; }

        /// <summary>The axis line, transformed by the matrix.</summary>
        public void GetCurve(ref Geometry.Curve3d curve, Geometry.Matrix3d transform)
        {
            var poly = new Geometry.Polyline3d();
            poly.Append(new Geometry.Point3d(Start).TransformBy(transform));
            poly.Append(new Geometry.Point3d(End).TransformBy(transform));
            curve = poly;
        }

        /// <summary>The axis label (the same at either end).</summary>
        public string GetTextAt(eLocation location) => Text;
    }
}
