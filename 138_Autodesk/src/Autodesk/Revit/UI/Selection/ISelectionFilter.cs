namespace Autodesk.Revit.UI.Selection
{
    /// <summary>An add-in's rule for what the user may pick.</summary>
    public interface ISelectionFilter
    {
        /// <summary>Whether the element under the cursor may be picked.</summary>
        bool AllowElement(Element elem);

        /// <summary>Whether a part of an element (a face, an edge, a point on it) may be picked, with the point picked.</summary>
        bool AllowReference(Reference reference, XYZ position);
    }
}
