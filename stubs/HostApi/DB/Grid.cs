// Stand-in for the CAD host's data-model API: Grid, a datum line placed along its curve.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Grid : Element
    {
        public Curve Curve => (Location as LocationCurve)?.Curve;

        /// <summary>Makes a grid along the line, named with the next number; needs an open transaction.</summary>
        public static Grid Create(Document document, Line line)
        {
            var grid = new Grid { Location = new LocationCurve(line) };
            document.CreateElement(grid);
            grid.Name = document.Elements.OfType<Grid>().Count().ToString();
            return grid;
        }
    }
}
