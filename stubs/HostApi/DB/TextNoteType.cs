// Stand-in for the CAD host's data-model API: TextNoteType, the type of a text note.
namespace Autodesk.Revit.DB
{
    public class TextNoteType : ElementType
    {
    }
}
