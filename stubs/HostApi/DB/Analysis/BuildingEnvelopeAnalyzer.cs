// Stand-in for the CAD host's data-model API: BuildingEnvelopeAnalyzer, the elements that bound a building's outside.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class BuildingEnvelopeAnalyzer
    {
        // No visibility analysis here: every element of the enclosing categories counts as bounding.
        private static readonly BuiltInCategory[] s_boundingCategories =
        {
            BuiltInCategory.OST_Walls, BuiltInCategory.OST_Roofs, BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Windows, BuiltInCategory.OST_Doors, BuiltInCategory.OST_CurtainWallPanels
        };

        private readonly Document m_document;

        private BuildingEnvelopeAnalyzer(Document document) => m_document = document;

        public static BuildingEnvelopeAnalyzer Create(Document document, BuildingEnvelopeAnalyzerOptions options)
        {
            if (document == null)
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(document));
            return new BuildingEnvelopeAnalyzer(document);
        }

        public IList<LinkElementId> GetBoundingElements() =>
            new FilteredElementCollector(m_document)
                .WherePasses(new ElementMulticategoryFilter(s_boundingCategories))
                .WhereElementIsNotElementType()
                .Select(element => new LinkElementId(element.Id))
                .ToList();
    }
}
