// Stand-in for the CAD host's data-model API: Level, a named height.
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        public double Elevation { get; set; }
    }
}
