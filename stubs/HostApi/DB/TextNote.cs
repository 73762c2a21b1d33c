// Stand-in for the CAD host's data-model API: TextNote, a text annotation placed in a view.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A text note. Its location point is the top-left corner of its outline; its "Width" and "Height" parameters give the
    /// outline's size (AnnotationMultipleAlignmentUtils).
    /// </summary>
    public class TextNote : Element
    {
    }
}
