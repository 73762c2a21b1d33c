// Stand-in for the CAD host's data-model API: ElementTypeGroup, the groups of element types with a document default (the members the parts name).
namespace Autodesk.Revit.DB
{
    public enum ElementTypeGroup
    {
        TextNoteType
    }
}
