// Stand-in for the CAD host's data-model API: EnergyAnalysisDetailModel, the energy analytical model of a document.
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisDetailModel : Element
    {
        /// <summary>The document's main energy model, or null when it has none.</summary>
        public static EnergyAnalysisDetailModel GetMainEnergyAnalysisDetailModel(Document document) =>
            document.Elements.OfType<EnergyAnalysisDetailModel>().FirstOrDefault();

        /// <summary>The model's spaces, surfaces and openings: the elements of those kinds in its document.</summary>
        public System.Collections.Generic.IList<EnergyAnalysisSpace> GetAnalyticalSpaces() => Document.Elements.OfType<EnergyAnalysisSpace>().ToList();

        public System.Collections.Generic.IList<EnergyAnalysisSurface> GetAnalyticalSurfaces() => Document.Elements.OfType<EnergyAnalysisSurface>().ToList();

        public System.Collections.Generic.IList<EnergyAnalysisOpening> GetAnalyticalOpenings() => Document.Elements.OfType<EnergyAnalysisOpening>().ToList();

        /// <summary>Creates the document's energy model, replacing the one it had.</summary>
        public static EnergyAnalysisDetailModel Create(Document document)
        {
            document.RequireTransaction();
            if (GetMainEnergyAnalysisDetailModel(document) is EnergyAnalysisDetailModel old)
            {
                document.Delete(old.Id);
            }

            return document.CreateElement(new EnergyAnalysisDetailModel { Name = "Energy Analysis Model" });
        }
    }
}
