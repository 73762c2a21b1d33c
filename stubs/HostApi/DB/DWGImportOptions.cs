// Stand-in for the CAD host's data-model API: DWGImportOptions, how a DWG file is imported.
namespace Autodesk.Revit.DB
{
    public class DWGImportOptions : APIObject
    {
        public bool AutoCorrectAlmostVHLines { get; set; }

        public bool ThisViewOnly { get; set; }
    }
}
