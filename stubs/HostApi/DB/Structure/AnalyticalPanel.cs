// Stand-in for the CAD host's data-model API: AnalyticalPanel, a planar analytical element (slab or wall).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalPanel : AnalyticalElement
    {
        private CurveLoop m_outerContour = new CurveLoop();

        public double Thickness { get; set; }

        public CurveLoop GetOuterContour() => m_outerContour;

        public void SetOuterContour(CurveLoop profile) => m_outerContour = profile;

        /// <summary>The openings cut in this panel.</summary>
        public ISet<ElementId> GetAnalyticalOpeningsIds() => new FilteredElementCollector(Document).OfClass(typeof(AnalyticalOpening))
            .Cast<AnalyticalOpening>().Where(o => o.PanelId == Id).Select(o => o.Id).ToHashSet();

        /// <summary>The highest level at or below the panel's lowest point (else the lowest level); invalid without levels.</summary>
        public ElementId GetLowestAssociatedLevel()
        {
            var levels = Levels();
            double z = m_outerContour.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).Select(p => p.Z).DefaultIfEmpty(0).Min();
            return (levels.LastOrDefault(l => l.ProjectElevation <= z + 1.0e-6) ?? levels.FirstOrDefault())?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>The lowest level at or above the panel's highest point (else the highest level); invalid without levels.</summary>
        public ElementId GetHighestAssociatedLevel()
        {
            var levels = Levels();
            double z = m_outerContour.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).Select(p => p.Z).DefaultIfEmpty(0).Max();
            return (levels.FirstOrDefault(l => l.ProjectElevation >= z - 1.0e-6) ?? levels.LastOrDefault())?.Id ?? ElementId.InvalidElementId;
        }

        private List<Level> Levels() => new FilteredElementCollector(Document).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.ProjectElevation).ToList();

        public static AnalyticalPanel Create(Document document, CurveLoop profile)
        {
            var panel = new AnalyticalPanel { Category = AnalyticalCategory(BuiltInCategory.OST_AnalyticalPanel), m_outerContour = profile };
            return document.CreateElement(panel);
        }
    }
}
