// Stand-in for the CAD host's data-model API: SATImportOptions, how a SAT file is imported.
namespace Autodesk.Revit.DB
{
    public class SATImportOptions : APIObject
    {
        public bool AutoCorrectAlmostVHLines { get; set; }
    }
}
