// Stand-in for the CAD host's data-model API: TextNote, a text annotation placed in a view.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A text note. Its location point is the top-left corner of its outline; its "Width" and "Height" parameters give the
    /// outline's size (AnnotationMultipleAlignmentUtils).
    /// </summary>
    public class TextNote : Element
    {
        public string Text { get; set; } = "";

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            if (!(document.GetElement(viewId) is View))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The view does not exist.", "viewId");
            var note = new TextNote { Text = text, OwnerViewId = viewId, TypeId = options.TypeId ?? ElementId.InvalidElementId, Location = new LocationPoint(position) };
            return document.CreateElement(note);
        }
    }
}
