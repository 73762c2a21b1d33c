// Stand-in for the CAD host's data-model API: DesignOption, one option of a design option set.
namespace Autodesk.Revit.DB
{
    public class DesignOption : Element
    {
        /// <summary>Whether this is its option set's primary option.</summary>
        public bool IsPrimary { get; set; }

        /// <summary>The option being edited in the document, or the invalid id when the main model is.</summary>
        public static ElementId GetActiveDesignOptionId(Document document) => document?.ActiveDesignOptionId ?? ElementId.InvalidElementId;
    }
}
