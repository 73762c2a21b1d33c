// Stand-in for the CAD host's data-model API: RouteAnalysisSettings, a document's path-of-travel settings.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB.Analysis
{
    public class RouteAnalysisSettings : Element
    {
        private static readonly ConditionalWeakTable<Document, RouteAnalysisSettings> s_settings = new ConditionalWeakTable<Document, RouteAnalysisSettings>();
        private bool m_enableIgnored, m_ignoreImports;
        private double m_bottom, m_top = 7.0;
        private List<ElementId> m_ignored = new List<ElementId>();

        /// <summary>The document's settings element (one per document, added on first use).</summary>
        public static RouteAnalysisSettings GetRouteAnalysisSettings(Document document) =>
            s_settings.GetValue(document, d => (RouteAnalysisSettings)d.GetElement(d.AddElement(new RouteAnalysisSettings())));

        public bool EnableIgnoredCategoryIds { get => m_enableIgnored; set { bool old = m_enableIgnored; Modify(() => m_enableIgnored = old); m_enableIgnored = value; } }

        public bool IgnoreImports { get => m_ignoreImports; set { bool old = m_ignoreImports; Modify(() => m_ignoreImports = old); m_ignoreImports = value; } }

        public double AnalysisZoneBottomOffset { get => m_bottom; set { double old = m_bottom; Modify(() => m_bottom = old); m_bottom = value; } }

        public double AnalysisZoneTopOffset { get => m_top; set { double old = m_top; Modify(() => m_top = old); m_top = value; } }

        public ICollection<ElementId> GetIgnoredCategoryIds() => m_ignored.ToList();

        public void SetIgnoredCategoryIds(ICollection<ElementId> categoryIds)
        {
            List<ElementId> old = m_ignored;
            Modify(() => m_ignored = old);
            m_ignored = categoryIds.ToList();
        }

        /// <summary>Categories path of travel never considers: the stand-in's annotation ones.</summary>
        public ICollection<ElementId> GetExcludedCategoryIds() =>
            new[] { BuiltInCategory.OST_TextNotes, BuiltInCategory.OST_DoorTags, BuiltInCategory.OST_Views }.Select(c => new ElementId(c)).ToList();
    }
}
