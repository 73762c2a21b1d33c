// Stand-in for the CAD host's data-model API: ElementCreationModeForImport, what an import makes.
namespace Autodesk.Revit.DB
{
    public enum ElementCreationModeForImport
    {
        CreateNewElement,
        UpdateExistingElement
    }
}
