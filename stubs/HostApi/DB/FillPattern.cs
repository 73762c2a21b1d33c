// Stand-in for the CAD host's data-model API: FillPattern, the lines a surface is filled with.
namespace Autodesk.Revit.DB
{
    public class FillPattern : APIObject
    {
        public string Name { get; set; } = "";

        public bool IsSolidFill { get; set; }
    }
}
