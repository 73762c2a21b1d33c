// Stand-in for the visual-programming host's CAD-host node library: Level, a graph's wrapper of a host level.
namespace Revit.Elements
{
    public class Level : Element
    {
        private readonly Autodesk.Revit.DB.Level _level;
        internal Level(Autodesk.Revit.DB.Level level) => _level = level;
        public override Autodesk.Revit.DB.Element InternalElement => _level;

        /// <summary>The level's elevation above the project origin, in graph units.</summary>
        public double ProjectElevation => _level.ProjectElevation * GeometryConversion.GeometryPrimitiveConverter.MetresPerFoot;

        public double Elevation => _level.Elevation * GeometryConversion.GeometryPrimitiveConverter.MetresPerFoot;
    }
}
