// Stand-in for the CAD host's data-model API: AnalyticalOpening, an opening in an analytical panel.
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalOpening : Element
    {
        private CurveLoop m_outerContour;

        /// <summary>The panel the opening is cut in.</summary>
        public ElementId PanelId { get; private set; } = ElementId.InvalidElementId;

        public CurveLoop GetOuterContour() => m_outerContour;

        public static AnalyticalOpening Create(Document document, CurveLoop profile, ElementId panelId)
        {
            var opening = new AnalyticalOpening { m_outerContour = profile, PanelId = panelId };
            return document.CreateElement(opening);
        }
    }
}
