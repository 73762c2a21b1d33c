// Stand-in for the CAD host's data-model API: TextNoteOptions, how a new text note is made.
namespace Autodesk.Revit.DB
{
    public class TextNoteOptions : APIObject
    {
        public HorizontalTextAlignment HorizontalAlignment { get; set; }

        public ElementId TypeId { get; set; }
    }
}
