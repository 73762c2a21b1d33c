// Stand-in for the CAD host's data-model API: TextNote, a text annotation placed in a view.
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A text note. Its location point is the top-left corner of its outline; its "Width" and "Height" parameters give the
    /// outline's size (AnnotationMultipleAlignmentUtils).
    /// </summary>
    public class TextNote : Element
    {
        public string Text { get; set; } = "";

        public XYZ BaseDirection => XYZ.BasisX;

        public HorizontalTextAlignment HorizontalAlignment { get; set; }

        public VerticalTextAlignment VerticalAlignment { get; set; }

        private readonly System.Collections.Generic.List<Leader> m_leaders = new System.Collections.Generic.List<Leader>();

        public int LeaderCount => m_leaders.Count;

        public System.Collections.Generic.IList<Leader> GetLeaders() => m_leaders.ToList();

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            if (!(document.GetElement(viewId) is View))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The view does not exist.", "viewId");
            var note = new TextNote { Text = text, OwnerViewId = viewId, TypeId = options.TypeId ?? ElementId.InvalidElementId, Location = new LocationPoint(position) };
            return document.CreateElement(note);
        }
    }
}
