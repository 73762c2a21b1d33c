// Stand-in for the CAD host's data-model API: Level, a named height.
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        public double Elevation { get; set; }

        /// <summary>The elevation above the project's origin (the stand-in's project base point is at 0).</summary>
        public double ProjectElevation => Elevation;
    }
}
